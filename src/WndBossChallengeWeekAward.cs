/*
 * Lists the weekly boss challenge awards in a scrolling grid. ChallengeData must be set before
 * Open: OnOpen builds one item per award for the current week index, OnShow fills those items
 * again from the same list, and OnClose destroys and disposes them before disposing the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndBossChallengeWeekAward : Window<WndBossChallengeWeekAward>
    {
        private UIScrollView weekAwardScrollView;
        private UIGrid weekAwardGrid;

        private List<ItemBossChallengeAward> awardItems = new List<ItemBossChallengeAward>();

        public override string PrefabName
        {
            get
            {
                return "WndBossChallengeWeekAward";
            }
        }

        /// <summary>
        /// Source of the week's award list; when null at open, no items are created.
        /// </summary>
        public DailyequipmentDataEntity ChallengeData
        {
            get;
            set;
        }

        protected override bool OnOpen()
        {
            weekAwardScrollView = ScrollView("ScrollView_WeekAward");
            weekAwardGrid = Grid("Grid_WeekAward");

            CreateAwardItems();
            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            // Reuses the items CreateAwardItems built, pairing them by index with the current
            // week's awards, so this list must not be longer than the item list.
            List<Deploy.DAILYEQUIPMENT_DATA> items = ChallengeData.GetWeekAwardItems(BossChallengeNativeData.CurrentWeekAwardIndex);
            for (int i = 0; i < items.Count; i++)
            {
                awardItems[i].AwardItemData = items[i];
                awardItems[i].RefreshPanel();
            }
            return base.OnShow();
        }

        protected override bool OnClose()
        {
            awardItems.ForEach((item)=> 
            {
                // Destroys each item's GameObject and disposes it, so a later open builds a fresh
                // set.
                UnityEngine.Object.Destroy(item.WndObject);
                item.Dispose();
            });
            awardItems.Clear();
            Dispose();
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);

            switch (go.name)
            {
                case "Button_Return":
                    Singleton<BeldeVia.AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);  
                    // Returns to the boss challenge window, opening it first when it does not
                    // exist.
                    Hide();

                    if (!Window<WndBossChallenge>.Exist)
                    {
                        Window<WndBossChallenge>.Instance.Open();
                    }
                    Window<WndBossChallenge>.Instance.Show();
                    break;
            }
        }

        private void CreateAwardItems()
        {
            if (ChallengeData == null)
            {
                return;
            }

            List<Deploy.DAILYEQUIPMENT_DATA> items = ChallengeData.GetWeekAwardItems(BossChallengeNativeData.CurrentWeekAwardIndex);
            for (int i = 0; i < items.Count; i++)
            {
                ItemBossChallengeAward item = new ItemBossChallengeAward(this, weekAwardGrid.gameObject, "AwardItem_" + i, items[i]);
                awardItems.Add(item);
            }
            // Lays out the new items, then resets the scroll view to its start position.
            weekAwardGrid.Reposition();
            weekAwardScrollView.ResetPosition();
        }
    }
}
