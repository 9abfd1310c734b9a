/*
 * Drives a leaderboard panel that switches between a list around the player and a top list, each
 * shown in its own scroll view backed by a recycling UILoopDrag. When RankManager has no cached
 * data, Init uploads the player's data, then the callbacks fetch the around-self list and then the
 * top list in turn, and the around-self list is shown only after all three steps succeed. A
 * missing connection or any failed step shows a red tip with a retry button that reruns Init. Each
 * region's rows are created once, on first display, and destroyed in OnDestroy.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class ItemRankList : WindowItem
    {
        public ItemRankList(WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
        {
            mChangeRegion = UButton("Button_ChangeRegion");
            mRegionText = Label("Label_RegionText");
            mTips = Label("Label_Tips");
            mRetry = UButton("Button_Retry");
            mContentScrollViewSelfRegion = ScrollView("ScrollView_ContentScrollView1");
            mContentNodeSelfRegion = LoopDrag("LoopDrag_ContentNode1");
            mContentScrollViewTopRegion = ScrollView("ScrollView_ContentScrollView2");
            mContentNodeTopRegion = LoopDrag("LoopDrag_ContentNode2");

            Init();
        }
        public override string PrefabName
        {
            get { return "ItemRankList"; }
        }
        protected override void OnClicked(UnityEngine.GameObject go)
        {
            // The region button toggles between the two lists, depending on which one is currently
            // shown.
            if (string.Compare(go.name, "Button_ChangeRegion") == 0)
            {
                if (selfRegion)
                {
                    ShowTopRegionRank();
                }
                else
                {
                    ShowSelfRegionRank();
                }
            }
            else if (string.Compare(go.name, "Button_Retry") == 0)
            {
                Init();
            }
        }
        protected override void OnDestroy()
        {
            // Rows created in InitLoopDrag belong to this item, so both pools are destroyed here
            // and the lists are emptied.
            for (int i = 0; i < selfRegionItems.Count; i++)
            {
                selfRegionItems[i].Destroy();
            }
            selfRegionItems.Clear();

            for (int i = 0; i < topRegionItems.Count; i++)
            {
                topRegionItems[i].Destroy();
            }
            topRegionItems.Clear();
        }

        public void Init()
        {
            // Cached data is reused only when both lists are non-empty; if either is empty, the
            // whole upload-and-fetch chain runs again.
            if (RankManager.Instance.selfRegion.Count != 0 && RankManager.Instance.topRegion.Count != 0)
            {
                ShowSelfRegionRank();
            }
            else
            {
                if (RankManager.Instance.InternetReachability)
                {
                    ShowConnecting();
                    RankManager.Instance.UploadSelfData(Singleton<GameDataManager>.Instance.PlayerName,
                                                        (int)Singleton<GameDataManager>.Instance.IntegralTask.CurrentDegree,
                                                        (int)Singleton<GameDataManager>.Instance.PlayerFightPoint,
                                                        Singleton<GameDataManager>.Instance.CurRole.ResID,
                                                        SelfUploadCallback);
                }
                else
                {
                    ShowDisconnected();
                }
            }
        }
        /// <summary>
        /// First step of the chain started in Init: on success it requests the around-self list,
        /// whose callback then requests the top list.
        /// </summary>
        private void SelfUploadCallback(bool ret)
        {
            if (ret)
            {
                RankManager.Instance.GetRankDataAroundSelf(SelfRegionLoadCallback);
            }
            else
            {
                ShowFailed();
            }
        }
        private void SelfRegionLoadCallback(bool ret)
        {
            if (ret)
            {
                // The top list is fetched with the bounds 0 and 29, and the panel is shown only
                // after this second fetch succeeds.
                RankManager.Instance.GetRankData(0, 29, TopRegionLoadCallback);
            }
            else
            {
                ShowFailed();
            }
        }
        private void TopRegionLoadCallback(bool ret)
        {
            if (ret)
            {
                ShowSelfRegionRank();
            }
            else
            {
                ShowFailed();
            }
        }
        public void ShowSelfRegionRank()
        {
            selfRegion = true;
            mTips.text = string.Empty;
            mRetry.gameObject.SetActive(false);
            mRegionText.text = Localization.Get("1150002");
            mContentScrollViewSelfRegion.gameObject.SetActive(true);
            mContentScrollViewTopRegion.gameObject.SetActive(false);
            // The selfRegionInited flag keeps rows from being built twice when the user toggles
            // back or retries; later calls only swap which scroll view is active.
            if (!selfRegionInited)
            {
                selfRegionInited = true;
                InitLoopDrag(mContentNodeSelfRegion, 5, OnSelfRegionItemDragChange, selfRegionItems);
            }
        }
        public void ShowTopRegionRank()
        {
            selfRegion = false;
            mTips.text = string.Empty;
            mRetry.gameObject.SetActive(false);
            mRegionText.text = Localization.Get("1150003");
            mContentScrollViewSelfRegion.gameObject.SetActive(false);
            mContentScrollViewTopRegion.gameObject.SetActive(true);
            if (!topRegionInited)
            {
                topRegionInited = true;
                InitLoopDrag(mContentNodeTopRegion, 5, OnTopRegionItemDragChange, topRegionItems);
            }
        }
        /// <summary>
        /// Picks its data list from selfRegion, so callers must set that flag first, as both Show
        /// methods do. It builds mDisplayCount + 1 rows and hides those past the end of the data:
        /// with a display count of 5 and 3 entries, rows 0 to 2 get data and rows 3 to 5 are
        /// hidden. The full entry count goes to loopDrag.Init, and the change callback refills
        /// recycled rows by data index.
        /// </summary>
        private void InitLoopDrag(UILoopDrag loopDrag, int gridNumber, UILoopDrag.OnItemDragChange onItemChange, List<WindowItem> itemList)
        {
            List<RankUserInfo> arr = selfRegion ? RankManager.Instance.selfRegion : RankManager.Instance.topRegion;

            for (int i = 0; i < loopDrag.mDisplayCount + 1; i++)
            {
                ItemRankPlayer item = new ItemRankPlayer(mParentWindow, loopDrag.gameObject, i.ToString());
                if (i >= arr.Count)
                {
                    item.WndObject.gameObject.SetActive(false);
                }
                else
                {
                    item.SetItemData(arr[i]);
                }
                itemList.Add(item);
            }
            loopDrag.Init(itemList, arr.Count);
            loopDrag.onItemDragChange = onItemChange;
        }
        /// <summary>
        /// Called as rows are recycled while scrolling; dataIndex goes straight into the
        /// around-self list, so it relies on the loop drag staying within the count it was given.
        /// </summary>
        public void OnSelfRegionItemDragChange(UnityEngine.GameObject parent, WindowItem item, int dataIndex)
        {
            ItemRankPlayer rankPlayer = item as ItemRankPlayer;
            rankPlayer.SetItemData(RankManager.Instance.selfRegion[dataIndex]);
        }
        public void OnTopRegionItemDragChange(UnityEngine.GameObject parent, WindowItem item, int dataIndex)
        {
            ItemRankPlayer rankPlayer = item as ItemRankPlayer;
            rankPlayer.SetItemData(RankManager.Instance.topRegion[dataIndex]);
        }
        /// <summary>
        /// Hides both lists and shows a red NGUI-coloured tip with retry; ShowFailed differs only
        /// in its message, and ShowConnecting hides retry because a request is in flight.
        /// </summary>
        public void ShowDisconnected()
        {
            mContentScrollViewSelfRegion.gameObject.SetActive(false);
            mContentScrollViewTopRegion.gameObject.SetActive(false);
            mTips.text = "[ff0000]" + Localization.Get("1000019") + "[-]";
            mRetry.gameObject.SetActive(true);
        }
        public void ShowConnecting()
        {
            mContentScrollViewSelfRegion.gameObject.SetActive(false);
            mContentScrollViewTopRegion.gameObject.SetActive(false);
            mTips.text = "[ff0000]" + Localization.Get("1000020") + "[-]";
            mRetry.gameObject.SetActive(false);
        }
        public void ShowFailed()
        {
            mContentScrollViewSelfRegion.gameObject.SetActive(false);
            mContentScrollViewTopRegion.gameObject.SetActive(false);
            mTips.text = "[ff0000]" + Localization.Get("1000021") + "[-]";
            mRetry.gameObject.SetActive(true);
        }
        /// <summary>
        /// True while the around-self list is shown; read by the region button and by InitLoopDrag.
        /// </summary>
        private bool selfRegion = true;

        private List<WindowItem> selfRegionItems = new List<WindowItem>();
        private List<WindowItem> topRegionItems = new List<WindowItem>();

        UIButton mChangeRegion;
        UILabel mRegionText;
        UILabel mTips;
        UIButton mRetry;
        UIScrollView mContentScrollViewSelfRegion;
        UILoopDrag mContentNodeSelfRegion;
        UIScrollView mContentScrollViewTopRegion;
        UILoopDrag mContentNodeTopRegion;

        /// <summary>
        /// Set the first time a region's rows are built, and never reset.
        /// </summary>
        bool topRegionInited = false;
        bool selfRegionInited = false;
        const string poolName = "ItemRankPlayer";
    }
}
