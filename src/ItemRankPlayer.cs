/*
 * Renders one entry of a ranking list. The constructor binds the row's child labels, sprites and
 * frame by object name. SetItemData then fills them from a RankUserInfo, highlights the viewer's
 * own entry, and shows either a medal sprite or a plain rank number.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemRankPlayer : WindowItem
    {
        /// <summary>
        /// The avatar sprite name is this prefix plus the icon index, so iconindex 5 gives
        /// "ui_zp_tx_5".
        /// </summary>
        const string iconPrefix = "ui_zp_tx_";
        const string rankMedalPrefix = "ui_ph_no.";
        UILabel mName;
        UILabel mFight;
        UILabel mScore;
        UILabel mRank;
        UISprite mIcon;
        UISprite mRankMedal;
        UIWidget mLightFrame;

        public ItemRankPlayer(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mName = Label("Label_Name");
            mFight = Label("Label_Fight");
            mScore = Label("Label_Score");
            mRank = Label("Label_Rank");
            mIcon = Sprite("Sprite_Icon");
            mRankMedal = Sprite("Sprite_RankMedal");
            mLightFrame = UWidget("Widget_LightFrame");
        }

        public override string PrefabName
        {
            get { return "ItemRankPlayer"; }
        }

        public void SetItemData(RankUserInfo info)
        {
            mName.text = info.username;
            mFight.text = info.fight.ToString();
            mScore.text = info.score.ToString();
            mIcon.spriteName = iconPrefix + info.iconindex;

            // Both branches set the frame's state, so a row filled earlier for the viewer loses
            // its highlight when refilled with someone else.
            if (info.isSelf)
            {
                mLightFrame.gameObject.SetActive(true);
            }
            else
            {
                mLightFrame.gameObject.SetActive(false);
            }

            // Ranks 1 to 3 hide the number label and show a medal sprite named by prefix plus
            // rank, so rank 2 gives "ui_ph_no.2". Any other value, including 0 or a negative rank,
            // shows the number as text. Each branch sets both objects, so no visibility from a
            // previous call is left behind.
            switch (info.rank)
            {
                case 1:
                case 2:
                case 3:
                    mRank.gameObject.SetActive(false);
                    mRankMedal.gameObject.SetActive(true);
                    mRankMedal.spriteName = rankMedalPrefix + info.rank;
                    break;

                default:
                    mRank.gameObject.SetActive(true);
                    mRankMedal.gameObject.SetActive(false);
                    mRank.text = info.rank.ToString();
                    break;
            }
        }
    }
}
