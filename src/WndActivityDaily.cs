/*
 * Runs the daily challenge window with four difficulties, each tied by index to the career
 * manager's daily records: 0 normal, 1 hard, 2 expert, 3 hell. Opening selects normal, fills the
 * PConsume labels and builds the drop icons. A difficulty button highlights its sprite, stores its
 * level name, and refreshes the name, description, score, gold and drops. Start launches the
 * stored level.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public sealed class WndActivityDaily : Window<WndActivityDaily>
	{
		private UILabel mLabelName;
		private UILabel mLabelDescription;
		private UILabel mLabelExp;
		private UILabel mLabelGold;
		private UIGrid mGridsDrops;
		private UISprite mSpriteNormal;
		private UISprite mSpriteHard;
		private UISprite mSpriteExpert;
		private UISprite mSpriteHell;

		private UILabel mLabelNormal;
		private UILabel mLabelHard;
		private UILabel mLabelExpert;
		private UILabel mLabelHell;

		/// <summary>
		/// mCurSprite is the highlighted difficulty and mCurLevel the level that Start launches;
		/// only SwicthDifficulty changes them.
		/// </summary>
		private UISprite mCurSprite;
		private string mCurLevel;

		/// <summary>
		/// The drop icon items are created in OnOpen and destroyed in OnClose.
		/// </summary>
		private List<ItemDropShow> mShowDrops = new List<ItemDropShow>();

		public WndActivityDaily()
		{

		}

		public override string PrefabName
		{
			get
			{
				return "WndActivityDaily";
			}
		}


		protected override void OnDispose()
		{
			mLabelName = null;
			base.OnDispose();
		}

		protected override bool OnOpen()
		{
			mLabelName = Label("Label_Name");
			mLabelDescription = Label("Label_Description");
			mLabelExp = Label("Label_Exp");
			mLabelGold = Label("Label_Gold");

			mSpriteNormal = Sprite("Sprite_Normal");
			mSpriteHard = Sprite("Sprite_Hard");
			mSpriteExpert = Sprite("Sprite_Expert");
			mSpriteHell = Sprite("Sprite_Hell");

			mLabelNormal = Label("Label_StrengthNormal");
			mLabelHard = Label("Label_StrengthHard");
			mLabelExpert = Label("Label_StrengthExpert");
			mLabelHell = Label("Label_StrengthHell");

			SwicthDifficulty(mSpriteNormal, CareerManager.Instance.ChallengeDailyRecords[0].level);

			mGridsDrops = Grid("Grid_Drop");
		    // The drop items are created here, before SetActivityInfo fills them below.
		    UIHelper.CreateShowDropItem("ItemDropShow_2", mShowDrops, this, mGridsDrops);

			// The cost labels read indexes 0 to 3, so at least four daily records are needed.
			SetActivityNendPowerInfo(CareerManager.Instance.ChallengeDailyRecords);
			SetActivityInfo(CareerManager.Instance.ChallengeDailyRecords[0]);

			return true;
		}

		protected override bool OnClose()
		{
			UIHelper.DestroyShowDropItem(mShowDrops); 
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Button_Detail":
				break;

			case "Button_Start":
				StartFight();
				break;
			case "Button_Normal":
				SwicthDifficulty(mSpriteNormal, CareerManager.Instance.ChallengeDailyRecords[0].level);
				SetActivityInfo(CareerManager.Instance.ChallengeDailyRecords[0]);
				break;
			case "Button_Hard":
				SwicthDifficulty(mSpriteHard, CareerManager.Instance.ChallengeDailyRecords[1].level);
				SetActivityInfo(CareerManager.Instance.ChallengeDailyRecords[1]);
				break;
			case "Button_Expert":
				SwicthDifficulty(mSpriteExpert, CareerManager.Instance.ChallengeDailyRecords[2].level);
				SetActivityInfo(CareerManager.Instance.ChallengeDailyRecords[2]);
				break;
			case "Button_Hell":
				SwicthDifficulty(mSpriteHell, CareerManager.Instance.ChallengeDailyRecords[3].level);
				SetActivityInfo(CareerManager.Instance.ChallengeDailyRecords[3]);
				break;
			}
		}

		private void SetActivityNendPowerInfo(List<LevelRecord> levelRecords)
		{
			mLabelNormal.text = levelRecords[0].DeployData.PConsume.ToString();
			mLabelHard.text = levelRecords[1].DeployData.PConsume.ToString();
			mLabelExpert.text = levelRecords[2].DeployData.PConsume.ToString();
			mLabelHell.text = levelRecords[3].DeployData.PConsume.ToString();
		}

		private void SetActivityDropsInfo(LevelRecord levelRecord)
		{
			List<LevelHelper.UIIcons> iconsList =  LevelHelper.GetLevelDropsUI(levelRecord.level);
			UIHelper.SetShowDropItem(mShowDrops, iconsList, mGridsDrops);
		}

		private void SetActivityTextInfo(LevelRecord levelRecord)
		{
			mLabelName.text = levelRecord.DeployData.Name;
			mLabelDescription.text = levelRecord.DeployData.Description;
			mLabelExp.text = levelRecord.score.ToString();
			mLabelGold.text = levelRecord.DeployData.GoldStack.ToString();
		}

		private void SetActivityInfo(LevelRecord levelRecord)
		{
			SetActivityTextInfo(levelRecord);
			SetActivityDropsInfo(levelRecord);
		}

		private void SwicthDifficulty(UISprite sprite, string level)
		{
			// Clicking the selected difficulty again keeps its highlight and level, though the
			// caller still refreshes the info. Otherwise the old sprite gets the unselected name
			// before the new one is marked.
			if (mCurSprite == sprite)
			{
				return;
			}
			if (mCurSprite != null)
			{
				mCurSprite.spriteName = "ui_hdb_ndxz_7_1";
			}
			sprite.spriteName = "ui_hdb_ndxz_7";
			mCurSprite = sprite;
			mCurLevel = level;
		}

		private void StartFight()
		{
			Global.LevelName = mCurLevel;
			SettleAccountManager.Instance.StartLevel(Global.LevelName, Global.StartFightCallback);
		}
	}
}
