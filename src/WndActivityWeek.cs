/*
 * Runs the weekly challenge window with six difficulties, indexed 0 to 5 in the career manager's
 * weekly records. Opening shows the name of record 0, fills every PConsume label, selects normal
 * and shows a model keyed by the prefab name, which OnClose hides. A difficulty button only moves
 * the highlight and stored level, and Start launches that level.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public sealed class WndActivityWeek : Window<WndActivityWeek>
	{
		private UILabel mLabelName;

		private UISprite mCurSprite;
		private UISprite mSpriteNormal;
		private UISprite mSpriteHard;
		private UISprite mSpriteExpert;
		private UISprite mSpriteHell;
		private UISprite mSpriteEpic;
		private UISprite mSpriteLegend;

		private UILabel mLabelNormal;
		private UILabel mLabelHard;
		private UILabel mLabelExpert;
		private UILabel mLabelHell;
		private UILabel mLabelEpic;
		private UILabel mLabelLegend;

		/// <summary>
		/// Level name of the selected difficulty, which StartFight passes through Global.LevelName.
		/// </summary>
		private string mCurLevel;

		public WndActivityWeek()
		{

		}

		public override string PrefabName
		{
			get
			{
				return "WndActivityWeek";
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

			mSpriteNormal = Sprite("Sprite_Normal");
			mSpriteHard = Sprite("Sprite_Hard");
			mSpriteExpert = Sprite("Sprite_Expert");
			mSpriteHell = Sprite("Sprite_Hell");
			mSpriteEpic = Sprite("Sprite_Epic");
			mSpriteLegend = Sprite("Sprite_Legend");

			mLabelNormal = Label("Label_StrengthNormal");
			mLabelHard = Label("Label_StrengthHard");
			mLabelExpert = Label("Label_StrengthExpert");
			mLabelHell = Label("Label_StrengthHell");
			mLabelEpic = Label("Label_StrengthEpic");
			mLabelLegend = Label("Label_StrengthLegend");

			// The name always comes from the first weekly record, whichever difficulty is
			// selected.
			mLabelName.text = CareerManager.Instance.ChallengeWeekRecords[0].DeployData.Name;

			// Reads indexes 0 to 5, so at least six weekly records are needed.
			SetActivityNendPowerInfo(CareerManager.Instance.ChallengeWeekRecords);

			SwicthDifficulty(mSpriteNormal, CareerManager.Instance.ChallengeWeekRecords[0].level);
			
			// ModelViewer Show and Hide both use PrefabName as the key, so this open pairs with
			// the hide in OnClose.
			ModelViewer.Instance.ShowMonster(this.PrefabName);

			return true;
		}

		protected override bool OnClose()
		{	
			ModelViewer.Instance.Hide(this.PrefabName);
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Button_Start":
				StartFight();
				break;
			case "Button_Normal":
				SwicthDifficulty(mSpriteNormal, CareerManager.Instance.ChallengeWeekRecords[0].level);
				break;
			case "Button_Hard":
				SwicthDifficulty(mSpriteHard, CareerManager.Instance.ChallengeWeekRecords[1].level);
				break;
			case "Button_Expert":
				SwicthDifficulty(mSpriteExpert, CareerManager.Instance.ChallengeWeekRecords[2].level);
				break;
			case "Button_Hell":
				SwicthDifficulty(mSpriteHell, CareerManager.Instance.ChallengeWeekRecords[3].level);
				break;
			case "Button_Epic":
				SwicthDifficulty(mSpriteEpic, CareerManager.Instance.ChallengeWeekRecords[4].level);
				break;
			case "Button_Legend":
				SwicthDifficulty(mSpriteLegend, CareerManager.Instance.ChallengeWeekRecords[5].level);
				break;
			}
		}

		private void SetActivityNendPowerInfo(List<LevelRecord> levelRecords)
		{
			mLabelNormal.text = levelRecords[0].DeployData.PConsume.ToString();
			mLabelHard.text = levelRecords[1].DeployData.PConsume.ToString();
			mLabelExpert.text = levelRecords[2].DeployData.PConsume.ToString();
			mLabelHell.text = levelRecords[3].DeployData.PConsume.ToString();
			mLabelEpic.text = levelRecords[4].DeployData.PConsume.ToString();
			mLabelLegend.text = levelRecords[5].DeployData.PConsume.ToString();
		}

		private void SwicthDifficulty(UISprite sprite, string level)
		{
			// A repeat click on the current difficulty returns early; otherwise the previous
			// sprite is reset to the unselected name before the new one is marked.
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
