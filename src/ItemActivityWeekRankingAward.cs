/*
 * Binds the widgets of one weekly ranking-award row: the constructor finds a background sprite and
 * a ranking label, then builds three award slots from child widgets it finds by name.
 */
using UnityEngine;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class ItemActivityWeekRankingAward : WindowItem
	{
		private UISprite mSpriteBg;
		private UILabel mLabelRanking;

		private WeekRankingAwardGrid[] mWeekRankAwardGrids = new WeekRankingAwardGrid[3];

		public ItemActivityWeekRankingAward(WindowBase owner, GameObject parent, string rename)
			: base(owner, parent, rename)
		{
			mSpriteBg = Sprite("Sprite_Bg");
			mLabelRanking = Label("Label_Ranking");

			// Slot i takes the widgets whose names end in "#" plus i, so the prefab needs children
			// suffixed #0 to #2 to fill the fixed array of three.
			for (int i = 0; i < 3; i++)
			{
				mWeekRankAwardGrids[i] = new WeekRankingAwardGrid(
					Sprite("Sprite_AwardIcon#" + i), Sprite("Sprite_AwardBg#" + i), Label("Label_AwardNum#" + i));
			}
		}

		public override string PrefabName
		{
			get
			{
				return "ItemActivityWeekRankingAward";
			}
		}

		public class WeekRankingAwardGrid
		{
			private UISprite mSpriteAwardIcon;
			private UISprite mSpriteAwardBg;
			private UILabel mLabelAwardNum;

			public WeekRankingAwardGrid(UISprite awardIcon, UISprite awardBg, UILabel awardNum)
			{
				mSpriteAwardIcon = awardIcon;
				mSpriteAwardBg = awardBg;
				mLabelAwardNum = awardNum;
			}
		}
	}
}
