/*
 * A list row that shows one player's endless-mode ranking entry. The constructor looks up its
 * child widgets by name and then fills them from an optional snapshot. SetPlayerRankingInfo can
 * also be called later to refill the same row with another entry, and a null snapshot hides the
 * row. Ranks of 3 or less show a sprite instead of a number, and even ranks switch on the
 * background sprite so alternate rows are striped.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemEndlessRanking : WindowItem
    {
        private UISprite mSpriteBg;
        private UISprite mSpriteRanking;
        private UILabel  mLabelRanking;
        private UISprite mSpritePHead;
        private UILabel  mLabelPlayerName;
        private UILabel  mLabelPlayerWave;
        private UILabel  mLabelPlayerFightPoint;
        private UILabel  mLabelIntegral;

        /// <summary>
        /// The child lookups must come before SetPlayerRankingInfo, because it writes to these
        /// fields. With the default null snapshot the row starts hidden.
        /// </summary>
        public ItemEndlessRanking( WindowBase owner, GameObject parent,string rename, PlayerSnapshot playerss = null) :
            base( owner, parent, rename )
		{
            mSpriteBg = Sprite("Sprite_bg");
            mSpriteRanking = Sprite("Sprite_Ranking");
            mLabelRanking = Label("Label_Ranking");
            mSpritePHead = Sprite("Sprite_PHead");
            mLabelPlayerName = Label("Label_PlayerName");
            mLabelPlayerWave = Label("Label_PlayerWave");
            mLabelPlayerFightPoint = Label("Label_FightPoint");
            mLabelIntegral = Label("Label_Integral");

            SetPlayerRankingInfo ( playerss );
		}

        public override string PrefabName
        {
            get { return "ItemEndlessRanking"; }
        }

        /// <summary>
        /// 设置玩家的无尽模式排行信息
        /// </summary>
        /// <param name="playerss"></param>
        public void SetPlayerRankingInfo( PlayerSnapshot playerss )
        {
            // A null snapshot hides the whole row and leaves its labels as they were. The row
            // shows again on the next non-null call.
            if(playerss  == null)
            {
                mWndObject.SetActive(false);
            }
                
            else
            {
                mWndObject.SetActive( true );
                mSpritePHead.spriteName = playerss.avatarIcon;
                mLabelPlayerName.text = playerss.name;
                mLabelPlayerWave.text = playerss.maxWave.ToString();
                mLabelPlayerFightPoint.text = playerss.fightPoint.ToString();
                mLabelIntegral.text = playerss.score.ToString();
                // Any rank of 3 or less takes this branch and builds the sprite name from the
                // number. For example, rank 2 selects "ui_wj_ph_2".
                if(playerss.ranking <= 3)
                {
                    mLabelRanking.gameObject.SetActive(false);
                    mSpriteRanking.gameObject.SetActive(true);
                    mSpriteRanking.spriteName = "ui_wj_ph_" + playerss.ranking;
                }
                else
                {
                    // Ranks above 3 hide the sprite and show the number as formatted by
                    // UIHelper.SetStaticFigure.
                    mLabelRanking.gameObject.SetActive(true);
                    mSpriteRanking.gameObject.SetActive(false);

					mLabelRanking.text =UIHelper.SetStaticFigure(playerss.ranking, "MN");
                }

                // Even ranks show the background and odd ranks hide it, so rank 4 is striped and
                // rank 5 is not.
                if(playerss.ranking%2 == 0)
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
