/*
 * Shows a popup listing the items the player just got, laid out in a grid, and stashes the 3D view
 * cameras of the role and weapon windows and the combat prop effect while it is up. The caller
 * opens the window and then calls SetShowInfo. That call positions the grid, plays a sound, builds
 * one ItemGetSpoils per entry and hides the mask that OnOpen turned on. HandlePause and OnClose
 * share mPause: once HandlePause has frozen time, OnClose sets Time.timeScale back to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndLevelGetSpoils : Window<WndLevelGetSpoils>
    {
        /// <summary>
        /// Assigned only in OnOpen, so SetShowInfo and UpdateGridField need the window to have been
        /// opened first.
        /// </summary>
        private UIGrid mGridItems;
        private List<ItemGetSpoils> mItems = new List<ItemGetSpoils>();
        private Transform mMask;

        /// <summary>
        /// Set by HandlePause so OnClose knows the timer callback left Time.timeScale at 0.
        /// </summary>
        private bool mPause = false;
        /// <summary>
        /// False for the 0.6 s after HandlePause, during which Button_Black does nothing.
        /// </summary>
        private bool mCanClick = true;

        public Transform Mask
        {
            get
            {
                // The lookup runs once and is then cached; it needs mWndObject to exist, so it
                // must not run before the window is loaded.
                if (mMask == null)
                {
                    mMask = mWndObject.transform.Find("Anchor/Mask");
                }

                return mMask;
            }
        }

        public override string PrefabName { get { return "WndLevelGetSpoils"; } }

        protected override bool OnOpen()
        {
            mGridItems = Grid("Grid_Items");

            if (Window<WndRole>.Exist)
                Window<WndRole>.Instance.ViewCamera.SetActive(false);
            if (Window<WndWeapon>.Exist)
                Window<WndWeapon>.Instance.ViewCamera.SetActive(false);

            if (Window<WndCombat>.Exist)
            {
                // The effect is hidden only if it is currently active, but OnClose reactivates it
                // whenever WndCombat exists.
                if (Window<WndCombat>.Instance.PropEffect.Active)
                    Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(false);
            }

            // 开启遮罩
            EnableMask();

            return true;
        }

        protected override bool OnClose()
        {
            // The cameras come back only when none of WndUpLv, WndBuyGold or WndGold exists.
            if (Window<WndRole>.Exist && !Window<WndUpLv>.Exist && !Window<WndBuyGold>.Exist && !Window<WndGold>.Exist)
                Window<WndRole>.Instance.ViewCamera.SetActive(true);
            if (Window<WndWeapon>.Exist && !Window<WndUpLv>.Exist && !Window<WndBuyGold>.Exist && !Window<WndGold>.Exist)
                Window<WndWeapon>.Instance.ViewCamera.SetActive(true);

            // Disposes every item SetShowInfo created, then empties the list so a later
            // SetShowInfo starts from an empty grid.
            foreach (var item in mItems)
            {
                item.Dispose();
            }

            mItems.Clear();

            if (mPause)
                Time.timeScale = 1.0f;
            mPause = false;

            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(true);
            }

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Black":
                    {
                        if (mCanClick == true)
                        {
                            // With the recommend-weapon window open, dismissing this popup also
                            // abandons the level: close that window, go back to the main city,
                            // then close this one.
                            if (Window<WndRecommendWeapon>.Exist == true)
                            {
                                Window<WndRecommendWeapon>.Instance.Close();
                                BackMainCity();
                                Close();
                            }
                            else
                            {
                                Close();
                            }
                        }
                    }
                    break;
            }
        }

        private void BackMainCity()
        {
            // GiveUp is flagged before the main-city command is sent, and the mission is recorded
            // as ended with reason "dead".
            Data.Global.GiveUp = true;
            Message msg = new Message("CMD_ENTERMAINCITY");
            MsgManager.Instance.SendMessage(msg);
            DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), true, "dead");
        }

        /// <summary>
        /// The four arrays are parallel and indexed by position in icons, so each must have at
        /// least icons.Length entries. WndLevelReady passes single-entry arrays with the defaults:
        /// 260x200 cells, columnLimit 0, at the origin.
        /// </summary>
        public void SetShowInfo(string[] icons, string[] qualitys, string[] names, uint[] nums, int cellWidth = 260, int cellHeigeht = 200, int columnLimit = 0, int posX = 0, int posY = 0, int posZ = 0)
        {
            UpdateGridField(cellWidth, cellHeigeht, columnLimit, new Vector3(posX, posY, posZ));

            AudioManager.Instance.Play("Audio_ShowBox_GetGoods", AudioManager.EAudioType.EAT_UI);

            for (int i = 0; i < icons.Length; i++)
            {
                // Each item is kept in mItems so OnClose can dispose it.
                var item = new ItemGetSpoils(this, mGridItems.gameObject, null, icons[i], qualitys[i], names[i], nums[i]);
                mItems.Add(item);
            }

            // The mask from OnOpen is lifted only after all items have been built.
            EnableMask(false);
        }

        public void HandlePause()
        {
            mPause = true;
            mCanClick = false;

            // Time runs normally for the timer's 0.6 s. Then the callback lifts the mask,
            // re-enables clicks and freezes time at 0, which OnClose undoes because mPause is set.
            Time.timeScale = 1.0f;

            TimerManager.Instance.AddTimer(0.6f, false, 0, delegate(object[] obj)
            {
                EnableMask(false);
                mCanClick = true;
                Time.timeScale = 0.0f;
            });
        }

        public void UpdateGridField(int cellWidth,int cellHeigeht,int columnLimit,Vector3 pos)
        {
            mGridItems.transform.localPosition = pos;
            mGridItems.cellWidth = cellWidth;
            mGridItems.cellHeight = cellHeigeht;
            // NGUI's UIGrid treats maxPerLine 0 as no limit, so the default puts all items on one
            // line.
            mGridItems.maxPerLine = columnLimit;
        }
           
        private void EnableMask(bool enable = true)
        {
            Mask.gameObject.SetActive(enable);
        }
    }
}
