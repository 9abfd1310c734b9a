/*
 * A list row for one boss challenge task: it binds its widgets, loads the current week's award
 * tiers for the task, and shows the title, stars, score progress toward the next tier, lock state
 * and that tier's award item. The constructor must run InitWeight, then InitPanelData, then
 * RefreshPanel, because RefreshPanel reads the widgets and willAwardItemDataEntity. Claiming an
 * award grants the item, takes the tier's integral off the stored score, then either advances the
 * stored claim index or marks the final award claimed, and redraws. The score and the claim
 * position are kept in BossChallengeNativeData, keyed by the task's LevelID.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;
/// <summary>
/// 挑战任务中的每一项
/// </summary>
namespace BeldeVia
{
	public class ItemChallenge:WindowItem
	{
		//部件
		UILabel titleLabel;
		UIGrid titleStarsGrid;
		UISprite mSpriteIcon;                 
		UISprite qualitySprite;
		UILabel awardItemAmountLabel;
		
		UIProgressBar integralProgress;
		UILabel integralLabel;
		
		UISprite lockSprite;
		UILabel lockInfoLabel;

        UISprite backgroundSprite;
	    UILabel descriptionLabel;

        UISprite recieveAwardMask;
        //================================================
		DailyequipmentDataEntity challengeData;
		/// <summary>
		/// Item definition for the tier at the stored claim index; InitPanelData sets it again
		/// after a claim moves the index.
		/// </summary>
		ITEM_MAP willAwardItemDataEntity;  //本级将应该要领取的奖励
        /// <summary>
        /// The current week's tier list, in claim order; the stored claim index is used directly as
        /// a position in it.
        /// </summary>
        List<DAILYEQUIPMENT_DATA>  awardItemsData;
        UISprite detailButtonSprite;

		public ItemChallenge(WindowBase owner,GameObject parent,string rename,DailyequipmentDataEntity challengeData)
			:base(owner, parent, rename)
		{
			this.challengeData = challengeData;
			InitWeight();
			InitPanelData();
			RefreshPanel();
			
		}
		public override string PrefabName
		{
			get
			{
				return "ItemChallenge";
			}
		}
		public DailyequipmentDataEntity ChallengeData
		{
			get
			{
				return challengeData;
			}
		}


		protected override void OnClicked(GameObject go)
		{
			base.OnClicked(go);
			
			// Buttons are told apart by the name of the clicked child object.
			switch(go.name)
			{
			case "Button_Check":
			{
				// The task data is assigned to the weekly award window before it is opened and
				// shown.
				Window<WndBossChallengeWeekAward>.Instance.ChallengeData = challengeData;

				if(!Window<WndBossChallengeWeekAward>.Exist)
				{
					Window<WndBossChallengeWeekAward>.Instance.Open(true);
				}
				Window<WndBossChallengeWeekAward>.Instance.Show();
				// The challenge list window, if it exists, is hidden while the weekly award window
				// is up.
				if(Window<WndBossChallenge>.Exist)
				{
					Window<WndBossChallenge>.Instance.Hide();
				}
			}
				break;
			case "Button_Recieve":
			{
				RecieveAward();
			}
				break;
			case "Button_detail":
			{
				Window<WndItemDetail>.Instance.ShowAtPosition(detailButtonSprite.transform.position, Vector2.zero, willAwardItemDataEntity); 
				// After the detail popup is shown, its amount label is overwritten with the
				// current tier's Number.
				Window<WndItemDetail>.Instance.AmountLabel.text = GetWeekAwardItemData().Number.ToString();
                }
				break;
			default:
				break;
			}
		}
		public void SetLockPanelEnabled(bool enabled)//设置锁的开与关
		{
			if(lockSprite!=null)
			{
				lockSprite.gameObject.SetActive(enabled);
			}
		}
		public void RefreshPanel()
		{
			titleLabel.text = Localization.Get(challengeData.TaskTitle);
			// level is parsed as uint, so a non-numeric or negative string throws FormatException;
			// ShowStars caps the value at 5.
			ShowStars(uint.Parse(challengeData.level));
            backgroundSprite.spriteName = challengeData.BgImage;
            descriptionLabel.text = Localization.Get(challengeData.TaskDesc);
            int curIntegral = BossChallengeNativeData.GetIntegral((int)challengeData.LevelID);
            int willAwardIntegral = GetWillAwardIntegral();
            // For example, a score of 30 against a tier needing 50 gives 0.6; the ratio can go
            // above 1 once the score passes the requirement.
            integralProgress.value = (float)curIntegral / (float)willAwardIntegral;
            // The claim mask stays on until the final award is unclaimed and the score reaches the
            // tier's requirement.
            if (BossChallengeNativeData.IsRecievedFinalAward((int)challengeData.LevelID)||curIntegral<willAwardIntegral)
            {
                SetRecieveAwardButtonEnabled(false);
            }
            else
            {
                SetRecieveAwardButtonEnabled(true);
            }
			integralLabel.text = string.Format("{0}/{1}",curIntegral,willAwardIntegral);
			// The lock is removed once WaitPassLevelIDIndex reaches UnLockCondition; otherwise the
			// lock sprite keeps its prefab state and the label states the requirement.
			if(Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= challengeData.UnLockCondition)
			{
				SetLockPanelEnabled(false);
			}
			else
			{
				lockInfoLabel.text = string.Format("{0}th mission complete required",challengeData.UnLockCondition);
			}
			mSpriteIcon.spriteName = willAwardItemDataEntity.IconValue;
			// Items with TypeValue 1 get a quality frame from WndLuckDraw; all other items use one
			// fixed frame.
			if(willAwardItemDataEntity.TypeValue==1)
			{
				qualitySprite.spriteName = WndLuckDraw.GetQualitySpriteName(willAwardItemDataEntity);
			}
			else
			{
				qualitySprite.spriteName = "ui_zb_kuang";
			}
			DAILYEQUIPMENT_DATA awardData = GetWeekAwardItemData();
			awardItemAmountLabel.text = awardData.Number.ToString();
			
		}
        void InitWeight()
		{
			titleLabel = Label("Label_Title");
			
			titleStarsGrid = Grid("Grid_TitleStarGroup");
			
			integralProgress = Progressbar("ProgressBar_IntergralProgress");
			integralLabel = Label("Label_Intergral");
			
			mSpriteIcon = Sprite("Sprite_icon");
			qualitySprite = Sprite("Sprite_Quality");
			awardItemAmountLabel = Label("Label_Amount");

			lockSprite = Sprite("Sprite_Lock");
			lockInfoLabel = Label("Label_Lock");

            backgroundSprite = Sprite("Sprite_BG");
            descriptionLabel = Label("Label_Description");

            recieveAwardMask = Sprite("Sprite_RecieveMask");

           // The detail button's sprite is kept so the detail popup can be placed at its position.
           detailButtonSprite = Button("Button_detail").GetComponent<UISprite>();
		}
		void ShowStars(uint count)
		{
            if(count > 5)
            {
                count = 5;
            }
			if(titleStarsGrid!=null)
			{
				for(int i=0;i<titleStarsGrid.transform.childCount;i++)
				{
					// With count 3 and five children, children 0 to 2 are shown and children 3 and
					// 4 are hidden.
					titleStarsGrid.transform.GetChild(i).gameObject.SetActive(i<count?true:false);
				}
			}

		}
		void InitPanelData()
		{
            int curWeekIndex = BossChallengeNativeData.CurrentWeekAwardIndex;
            // The week index is read each time this runs, so a later call uses the week current at
            // that moment.
            awardItemsData = challengeData.GetWeekAwardItems(curWeekIndex);//当前星期的奖励信息
            willAwardItemDataEntity =GetItemMap();            
		}
		void RecieveAward()
		{
			DAILYEQUIPMENT_DATA awardData = GetWeekAwardItemData();
			Window<WndLevelGetSpoils>.Instance.Open(true);
			// The spoils window takes parallel arrays, here each holding one entry for the single
			// award.
			string[] icons = new string[1];
			string[] qualitys = new string[1];
			string[] names = new string[1];
			uint[] nums = new uint[1];
			icons[0] = willAwardItemDataEntity.IconValue;
			qualitys[0] = WndLuckDraw.GetQualitySpriteName(willAwardItemDataEntity);
            names[0] = Localization.Get(willAwardItemDataEntity.Name);
			nums[0] = awardData.Number;
            Window<WndLevelGetSpoils>.Instance.SetShowInfo(icons, qualitys, 
			                                                names, nums, 
			                                                260, 200, 
			                                                0, 0, 0, 0);

            Singleton<GameDataManager>.Instance.AddItemMap(willAwardItemDataEntity.ID, awardData.Number);
			int curIntegral = BossChallengeNativeData.GetIntegral((int)challengeData.LevelID);

                // Only the tier's cost is subtracted, so any extra score carries over; for
                // example, 70 against a tier of 50 leaves 20.
                curIntegral -= (int)awardData.Integral;
                BossChallengeNativeData.SetIntegral((int)challengeData.LevelID, curIntegral);


                // Until the last tier, the index advances and the award item is reloaded; at the
                // last tier the index stays and the final award is flagged as claimed.
                if(BossChallengeNativeData.GetRecieveAwardsIndex( (int)challengeData.LevelID ) < awardItemsData.Count-1)
                {
                    BossChallengeNativeData.AddRecieveAwardsIndex( (int)challengeData.LevelID );

                    //刷新奖励数据
                    InitPanelData();
                }
                else
                {
                    BossChallengeNativeData.SetFinalAwardStatus((int)challengeData.LevelID, true);
                }
                
			
			RefreshPanel();
		}
        void SetRecieveAwardButtonEnabled(bool enabled)
        {
            
            // The mask is active exactly when claiming is disabled.
            recieveAwardMask.gameObject.SetActive(!enabled);
        }
        ITEM_MAP GetItemMap()
        {
            int curRecievedAwardIndex = BossChallengeNativeData.GetRecieveAwardsIndex( (int)challengeData.LevelID );
            // The claim index must lie inside the week's list; otherwise List indexing throws
            // ArgumentOutOfRangeException.
            DAILYEQUIPMENT_DATA data = awardItemsData[curRecievedAwardIndex];
            ITEM_MAP itemData = DataContainer<string, ITEM_MAP>.Instance[data.GoodsAward];
            return itemData;
        }
        int GetWillAwardIntegral()
        {
            int curWeekIndex = BossChallengeNativeData.CurrentWeekAwardIndex;
            // The week's list is fetched again here instead of reusing the field, so the
            // requirement follows the current week index.
            List<DAILYEQUIPMENT_DATA> awardItemsData = challengeData.GetWeekAwardItems(curWeekIndex);
            int curRecievedAwardIndex = BossChallengeNativeData.GetRecieveAwardsIndex( (int)challengeData.LevelID );
            int result = (int)awardItemsData[curRecievedAwardIndex].Integral;
            return result;
        }
        DAILYEQUIPMENT_DATA GetWeekAwardItemData()
        {
            int curRecievedAwardIndex = BossChallengeNativeData.GetRecieveAwardsIndex( (int)challengeData.LevelID );
            DAILYEQUIPMENT_DATA data = awardItemsData[curRecievedAwardIndex];
            return data;
        }
    }
}
