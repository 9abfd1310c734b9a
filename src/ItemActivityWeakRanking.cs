/*
 * Builds one row of the weekly activity ranking list: the constructor finds the row's sprites and
 * labels by child name, then fills them from a player snapshot. SetPlayerRankingInfo can be called
 * again to reuse the row, and a null snapshot hides the whole row instead of clearing its fields.
 * Ranks 1 to 3 show a medal sprite, higher ranks a number label, and even ranks show a background.
 */
using UnityEngine;


namespace BeldeVia
{
    /// <summary>
    /// 本周活动排行榜单个排名条目
    /// </summary>
    public class ItemActivityWeakRanking : WindowItem
    {
        private UISprite mSpriteBg;
        private UISprite mSpriteRanking;        // 排名背景
        private UILabel mLabelRanking;          // 排名
        private UISprite mSpritePHead;          // 玩家头像
        private UILabel mLabelPlayerName;       // 玩家名
        private UILabel mLabelPlayerFightPoint; // 玩家战力值
        private UILabel mLabelScore;            // 玩家分数

        /// <summary>
        /// playerss defaults to null, so a row built without a snapshot stays hidden until
        /// SetPlayerRankingInfo receives one.
        /// </summary>
        public ItemActivityWeakRanking(WindowBase owner, GameObject parent, string rename, PlayerSnapshot playerss = null)
            : base(owner, parent, rename)
        {
            mSpriteBg = Sprite("Sprite_bg");
            mSpriteRanking = Sprite("Sprite_Ranking");
            mLabelRanking = Label("Label_Ranking");
            mSpritePHead = Sprite("Sprite_PHead");
            mLabelPlayerName = Label("Label_PlayerName");
            mLabelPlayerFightPoint = Label("Label_FightPoint");
            mLabelScore = Label("Label_Score");

            SetPlayerRankingInfo(playerss);
        }

        public override string PrefabName
        {
            get
            {
                return "ItemActivityWeakRanking";
            }
        }

        public void SetPlayerRankingInfo(PlayerSnapshot playerss)
        {
            if (playerss == null)
            {
                mWndObject.SetActive(false);
            }
            else
            {
                mWndObject.SetActive(true);

                mSpritePHead.spriteName = playerss.avatarIcon;
                mLabelPlayerName.text = playerss.name;
                mLabelPlayerFightPoint.text = playerss.fightPoint.ToString();
                mLabelScore.text = playerss.score.ToString();
                // The medal sprite name is the prefix plus the rank, so rank 2 gives "ui_wj_ph_2";
                // a rank of zero or below also takes this branch.
                if (playerss.ranking <= 3)
                {
                    mLabelRanking.gameObject.SetActive(false);
                    mSpriteRanking.gameObject.SetActive(true);
                    mSpriteRanking.spriteName = "ui_wj_ph_" + playerss.ranking;
                }
                else
                { 
                    mLabelRanking.gameObject.SetActive(true);
                    mSpriteRanking.gameObject.SetActive(false);
                    mLabelRanking.text = UIHelper.SetStaticFigure(playerss.ranking, "MN");
                }

                // Even ranks show the background and odd ranks hide it, so rows alternate: ranks 1
                // and 3 are plain, ranks 2 and 4 are shaded.
                if (playerss.ranking % 2 == 0)
                {
                    mSpriteBg.gameObject.SetActive(true);
                }
                else
                {
                    mSpriteBg.gameObject.SetActive(false);
                }
            }
        }
    }

}
