/*
 * Builds one entry of the weekly points reward list: the constructor looks up a background, a
 * progress bar, a claimed marker, a points label and three reward slots by child name. Each slot's
 * icon, background and count label are bundled into an IntegralAwardGrid.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 本周活动积分奖励单个条目
    /// </summary>
    public class ItemActivityWeekIntegralAward : WindowItem
    {
        private UISprite mSpriteBg;
        private UIProgressBar mProgressBarIntegral; // 进度条
        private UISprite mSpriteAccept;             // 是否已领取标志
        private UILabel mLabelIntegral;             // 达成积分数量

        private IntegralAwardGrid[] mIntegralAwardGrids = new IntegralAwardGrid[3];

        public ItemActivityWeekIntegralAward(WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            mSpriteBg = Sprite("Sprite_Bg");
            mProgressBarIntegral = Progressbar("Sprite_Bg");
            mSpriteAccept = Sprite("Sprite_Accept");
            mLabelIntegral = Label("Label_Integral");
            // Child names end in "#" and the slot index, so slot 0 reads "Sprite_AwardIcon#0",
            // "Sprite_AwardBg#0" and "Label_AwardNum#0"; the array size of 3 sets how many slots
            // are looked up.
            for (int i = 0; i < mIntegralAwardGrids.Length; ++i)
            {
                mIntegralAwardGrids[i] = new IntegralAwardGrid(Sprite("Sprite_AwardIcon#" + i), Sprite("Sprite_AwardBg#" + i), Label("Label_AwardNum#" + i));
            }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemActivityWeekIntegralAward";
            }
        }
    }

    /// <summary>
    /// Holds the three widgets of one reward slot, which the owning entry has already found and
    /// passes in.
    /// </summary>
    public class IntegralAwardGrid
    {
        public IntegralAwardGrid(UISprite awardIcon, UISprite awardBg, UILabel awardNum)
        {
            mSpriteAwardIcon = awardIcon;
            mSpriteAwardBg = awardBg;
            mLabelAwardNum = awardNum;
        }

        private UISprite mSpriteAwardIcon;
        private UISprite mSpriteAwardBg;
        private UILabel mLabelAwardNum;
    }

}
