/*
 * Runs a tabbed shop window with recommended, prop and mysterious-weapon pages. Each page fills a
 * UILoopDrag with WindowItem objects built from the goods lists in Data.Global.Shop. A tab click
 * goes through PageSwitch, which restores the previous tab, hides its widget, clears every page's
 * items through ClearShopInfo and then builds only the chosen page. Loop drags keep only a few
 * item objects and call BagItemDragChange to rebind them as the user scrolls, while clip movement
 * on the recommended panel decides which index dot is highlighted. The weapon page also shows the
 * goods' weapon models in the ModelViewer under one key, which is hidden on every click and on
 * hide.
 */
using VALLANIA;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndShop : Window<WndShop>
    {
        //当前界面widget
        private UIWidget mCurWidget;

        //当前按钮
        private UIButton mCurButton;

        //当前按钮碰撞器
        private BoxCollider mCurCollider;

        /// <summary>
        /// Item objects built for each page; their count is capped by the loop drag's display
        /// count, not by the number of goods.
        /// </summary>
        private List<WindowItem> mPropItemList = new List<WindowItem>();
        private List<WindowItem> mRecItemList = new List<WindowItem>();
        /// <summary>
        /// Index dots for the recommended page, one per recommended good up to the same cap;
        /// PanelClippingMove highlights one of them.
        /// </summary>
        private List<WindowItem> mRecIndexItemList = new List<WindowItem>();
        private List<WindowItem> mWeaponList = new List<WindowItem>();

        private UIWidget mWidgetRec;
        private UIWidget mWidgetProp;
        private UIWidget mWidgetWeapon;

        private UIButton mButtonRec;
        private UIButton mButtonProp;
        private UIButton mButtonWeapon;

        private BoxCollider mColliderRec;
        private BoxCollider mColliderProp;
        private BoxCollider mColliderWeapon;

        //瓶子拖拽组件
        private UILoopDrag mPropLoopDrag;
        //推荐信息拖拽组件
        private UILoopDrag mRecLoopDrag;
        //当前推荐信息块拖拽组件
        private UILoopDrag mRecIndexLoopDrag;
        //武器拖拽组件
        private UILoopDrag mWeaponLoopDrag;


        //推荐面板
        private UIPanel mRecPanel;

        //推荐信息块进度条
        private UIProgressBar mRecProgressBar;

        /// <summary>
        /// Shows the current price of the quick mysterious refresh; it is written only when the
        /// weapon page is built.
        /// </summary>
        private UILabel mRefreshWeaponConsume;

        /// <summary>
        /// Looked up in OnOpen, but no method in this class writes to it.
        /// </summary>
        private UILabel mRefreshTime;

        protected override bool OnOpen()
        {
            // Every page widget starts hidden; PageSwitch later activates one of them and records
            // it as mCurWidget.
            mWidgetRec = UWidget("Widget_Rec");
            mWidgetRec.gameObject.SetActive(false);

            mWidgetProp = UWidget("Widget_Prop");
            mWidgetProp.gameObject.SetActive(false);

            mWidgetWeapon = UWidget("Widget_Weapon");
            mWidgetWeapon.gameObject.SetActive(false);


            mButtonRec = UButton("Button_Rec");
            mButtonProp = UButton("Button_Prop");
            mButtonWeapon = UButton("Button_Weapon");


            // Button returns the BoxCollider of the same tab objects, giving each tab the UIButton
            // and collider pair that ChangeButtonState needs.
            mColliderRec = Button("Button_Rec");
            mColliderProp = Button("Button_Prop");
            mColliderWeapon = Button("Button_Weapon");




            mPropLoopDrag = LoopDrag("LoopDrag_Prop");
            mRecLoopDrag = LoopDrag("LoopDrag_Rec");
            mRecIndexLoopDrag = LoopDrag("LoopDrag_RecIndex");
            mWeaponLoopDrag = LoopDrag("LoopDrag_Weapon");


            mRecProgressBar = Progressbar("ProgressBar_CurIndex");

            mRecPanel = Panel("Panel_Rec");
            // Called as the recommended panel's clipping moves, so the highlighted index dot
            // follows the drag.
            mRecPanel.onClipMove = PanelClippingMove;

            mRefreshWeaponConsume= Label("Label_RefreshConsumeNum");
            mRefreshTime = Label("Label_RefreshTime");

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The weapon models are hidden on any click; the weapon branch of PageSwitch shows
            // them again.
            Singleton<ModelViewer>.Instance.Hide("WndShopWeapon");

            switch (go.name)
            {
                case "Button_RefreshWeapon":
                    // The result arrives in RefreshWeaponSuccess, which rebuilds the weapon page
                    // either directly or when the message box is dismissed.
                    Singleton<ShopManager>.Instance.BuyRefresh(RefreshWeaponSuccess);
                    break;
            }



            // Every clicked name reaches PageSwitch. Names without a matching case, such as the
            // refresh button, hide the current page and clear all items without opening another
            // one.
            PageSwitch(go.name);
        }

        protected override bool OnShow()
        {
            PageSwitch("Button_Rec");

            //初始化按钮为最初界面样式
            if (mCurButton != null && mCurCollider != null)
            {
                // After PageSwitch, mCurButton is already the recommended tab, so this resets it
                // and the next line selects it again, leaving it selected with its collider
                // disabled.
                ChangeButtonState(mCurButton, mCurCollider, false); ;
            }

            ChangeButtonState(mButtonRec, mColliderRec, true);

            return true;
        }

        protected override bool OnHide()
        {

            // Clears the models and every page's items so that nothing stays alive while the
            // window is hidden.
            Singleton<ModelViewer>.Instance.Hide("WndShopWeapon");

            ClearShopInfo();

            return true;
        }

        protected override bool OnClose()
        {
            ClearShopInfo();

            // These fields are nulled only after ClearShopInfo has run, because ClearShopInfo
            // dereferences them; it must not be called after this point.
            mPropLoopDrag = null;
            mRecIndexLoopDrag = null;
            mRecProgressBar = null;
            mRecLoopDrag = null;
            mWeaponLoopDrag = null;
            mRecPanel = null;

            return true;
        }

        /// <summary>
        /// Rebuilds the prop or weapon items in place without changing widget visibility or tab
        /// state. Any other name leaves every page empty, because ClearShopInfo runs first.
        /// </summary>
        public void UpdateData(string str)
        {
            ClearShopInfo();

            switch (str)
            {
                case "Button_Prop":
                    //道具
                    CreateItemOnData(3, mPropLoopDrag, mPropItemList, Data.Global.Shop.PropGoods, ELoopDragType.ELDT_Prop);
                    break;
                
                case "Button_Weapon":
                    Singleton<ModelViewer>.Instance.Hide("WndShopWeapon");
                    //神秘商店
                    CreateItemOnData(1, mWeaponLoopDrag, mWeaponList, Data.Global.Shop.MysteriousGoods, ELoopDragType.ELDT_Weapon);

                    // The weapon array keeps the same order as MysteriousGoods, one entity per
                    // shop item.
                    List<IBagItem> weapons = new List<IBagItem>();
                    foreach (var shopItem in Data.Global.Shop.MysteriousGoods)
                    {
                        weapons.Add(shopItem.weaponEntity);
                    }
                    Singleton<ModelViewer>.Instance.Show("WndShopWeapon", weapons.ToArray());
                    break;
            }
        }

        /// <summary>
        /// 界面切换
        /// </summary>
        /// <param name="str"></param>
        public void PageSwitch(string str)
        {
            //前一功能按钮状态还原
            if (mCurButton != null && mCurCollider != null)
            {
                // Returns the previous tab to its unselected look and re-enables its collider so
                // it can be clicked again.
                ChangeButtonState(mCurButton, mCurCollider, false);
            }

            //前一界面关闭
            if (mCurWidget != null)
            {
                mCurWidget.gameObject.SetActive(false);
            }

            // All pages are cleared, not just the one being left, so each switch starts from empty
            // item lists.
            ClearShopInfo();

            //开启现在所需界面功能
            switch (str)
            {
                case "Button_Rec":
                    //推荐
                    mWidgetRec.gameObject.SetActive(true);
                    mCurWidget = mWidgetRec;
                    ChangeButtonState(mButtonRec, mColliderRec, true);
                    CreateItemOnData(1, mRecLoopDrag, mRecItemList, Data.Global.Shop.RecommendedGoods, ELoopDragType.ELDT_Rec);
                    CreateItemOnData(1, mRecIndexLoopDrag, mRecIndexItemList, Data.Global.Shop.RecommendedGoods, ELoopDragType.ELDT_RecIndex);
                    // Called once after building because ClearShopInfo reset the progress bar to
                    // 0, which highlights the first dot before any drag happens.
                    PanelClippingMove(mRecPanel);
                    break;
                case "Button_Topup":
                    break;
                case "Button_Prop":
                    //道具
                    mWidgetProp.gameObject.SetActive(true);
                    mCurWidget = mWidgetProp;
                    ChangeButtonState(mButtonProp, mColliderProp, true);
                    CreateItemOnData(3, mPropLoopDrag, mPropItemList, Data.Global.Shop.PropGoods, ELoopDragType.ELDT_Prop);
                    break;
                case "Button_Weapon":
                    //神秘商店
                    mWidgetWeapon.gameObject.SetActive(true);
                    mCurWidget = mWidgetWeapon;
                    ChangeButtonState(mButtonWeapon, mColliderWeapon, true);
                    CreateItemOnData(1, mWeaponLoopDrag, mWeaponList, Data.Global.Shop.MysteriousGoods, ELoopDragType.ELDT_Weapon);

                    List<IBagItem> weapons = new List<IBagItem>();
                    foreach (var shopItem in Data.Global.Shop.MysteriousGoods)
                    {
                        weapons.Add(shopItem.weaponEntity);
                    }
                    Singleton<ModelViewer>.Instance.Show("WndShopWeapon", weapons.ToArray());
                    // Shows the quick refresh price each time the weapon page is rebuilt, so a
                    // completed refresh also updates the displayed cost.
                    mRefreshWeaponConsume.text = Singleton<ShopManager>.Instance.QuickRefreshMysterious.CurrentPrice.ToString();
                    break;

            }
        }

        /// <summary>
        /// 改变按钮状态
        /// </summary>
        /// <param name="button">按钮</param>
        /// <param name="collider">按钮碰撞器</param>
        /// <param name="click">是否为选中状态</param>
        private void ChangeButtonState(UIButton button, BoxCollider collider, bool click)
        {
            // The selected look disables the collider so the active tab cannot be clicked again;
            // the unselected look re-enables it.
            if (click)
            {
                button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = "ui_bb_qy_2";
                collider.enabled = false;
            }
            else
            {
                button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = "ui_bb_qy_1";
                collider.enabled = true;
            }

            // The button is recorded as current even when it is being deselected.
            mCurButton = button;
            mCurCollider = collider;
        }

        /// <summary>
        /// 生成item
        /// </summary>
        /// <param name="gridNum">一个grid格子生成几个item</param>
        /// <param name="loopDrag">生成单位</param>
        /// <param name="list"></param>
        /// <param name="goods">数据</param>
        private void CreateItemOnData(int gridNum, UILoopDrag loopDrag, List<WindowItem> list, List<ShopItem> goods, ELoopDragType type)
        {
            // Rounds up to whole grids; for example, 7 goods with gridNum 3 gives 7/3 = 2 plus 1
            // for the remainder, so 3 grids. gridNum must be positive.
            int _gridNum = goods.Count / gridNum + (goods.Count % gridNum == 0 ? 0 : 1);
            for (int i = 0; i < _gridNum; i++)
            {
                // At most mDisplayCount + 1 item objects are created; the loop drag reuses them
                // for the remaining grids.
                if (i >= loopDrag.mDisplayCount + 1)
                    break;

                WindowItem item = null;
                switch (type)
                {
                    case ELoopDragType.ELDT_Prop:
                        // Prop items receive the whole goods list and a grid index. Rec and weapon
                        // items receive goods[i], which is valid because they are built with
                        // gridNum 1, keeping i below goods.Count.
                        item = new ItemShopProp(this, loopDrag.gameObject, null, gridNum, goods, i);
                        break;
                    case ELoopDragType.ELDT_Rec:
                        item = new ItemShopRec(this, loopDrag.gameObject, null, gridNum, goods[i], i);
                        break;
                    case ELoopDragType.ELDT_RecIndex:
                        item = new ItemShopRecIndex(this, loopDrag.gameObject, null, gridNum, i);
                        break;
                    case ELoopDragType.ELDT_Weapon:
                        item = new ItemShopWeapon(this, loopDrag.gameObject, null, gridNum, goods[i], i);
                        break;
                }
                if (item != null)
                    list.Add(item);
            }

            // Init receives the total grid count, not the number of objects, and later rebinds
            // objects through BagItemDragChange.
            loopDrag.Init(list, _gridNum);
            loopDrag.onItemDragChange = BagItemDragChange;

        }

        /// <summary>
        /// 推荐信息块裁剪事件
        /// </summary>
        /// <param name="panel"></param>
        private void PanelClippingMove(UIPanel panel)
        {
            if (mRecIndexItemList.Count == 0)
            {
                return;
            }

            // Maps the progress value to a dot index in integer thousandths. With 4 dots each dot
            // covers 250; a value of 0.6 gives 600 / 250 = 2, which highlights the third dot.
            int _curProgressValue = (int)(mRecProgressBar.value * 1000);
            int _gridValue = 1000 / mRecIndexItemList.Count;
            int _gridNum = _curProgressValue / _gridValue;
            // A value of 1.0 gives 1000 / 250 = 4 in the example, so the index is clamped to the
            // last dot.
            if (_gridNum >= mRecIndexItemList.Count)
            {
                _gridNum = mRecIndexItemList.Count - 1;
            }

            for (int i = 0; i < mRecIndexItemList.Count; i++)
            {
                ItemShopRecIndex _item = mRecIndexItemList[i] as ItemShopRecIndex;
                if (i == _gridNum)
                {
                    _item.InitGrid(true);
                }
                else
                {
                    _item.InitGrid(false);
                }
            }
        }

        /// <summary>
        /// 物品拖拽变化事件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        /// <param name="dataIndex"></param>
        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            // Called by the loop drag with the reused object and the grid or goods index it should
            // now display.
            if (item == null)
            {
                return;
            }
            // The recommended index dots are not bound to goods, so they keep what they were built
            // with.
            if (mCurWidget == mWidgetProp)
            {
                // The prop case is chosen by the visible page rather than by the item type, and
                // dataIndex is used as a grid index. The other cases index directly into the goods
                // lists.
                ItemShopProp _item = item as ItemShopProp;
                _item.ResetItemGrid(dataIndex);
            }
            else if (item is ItemShopRec)
            {
                (item as ItemShopRec).ResetGoods(Data.Global.Shop.RecommendedGoods[dataIndex]);
            }
            else if (item is ItemShopWeapon)
            {
                (item as ItemShopWeapon).ResetGoods(Data.Global.Shop.MysteriousGoods[dataIndex]);
            }
        }

        /// <summary>
        /// 销毁物品列表
        /// </summary>
        private void DestroyItemList(List<WindowItem> list)
        {
            // Destroys each item before clearing the list, so a reused list never holds destroyed
            // objects.
            foreach (var item in list)
            {
                item.Destroy();
            }

            list.Clear();
        }


        /// <summary>
        /// 清理商店界面
        /// </summary>
        private void ClearShopInfo()
        {
            // Tears down every page whatever the current page is, so each loop drag and its list
            // must have been set up by OnOpen.
            DestroyItemList(mPropItemList);
            mPropLoopDrag.Destroy();

            DestroyItemList(mRecIndexItemList);
            mRecIndexLoopDrag.Destroy();

            DestroyItemList(mRecItemList);
            mRecLoopDrag.Destroy();
            // Puts the recommended strip and its progress bar back at the start, so a rebuilt page
            // begins at the first block.
            mRecLoopDrag.transform.localPosition = Vector3.zero;
            mRecProgressBar.value = 0f;

            DestroyItemList(mWeaponList);
            mWeaponLoopDrag.Destroy();
        }

        private void RefreshWeaponSuccess(RETURN_CODE code)
        {
            // Non-negative codes count as success; negative codes are errors.
            if (code >= 0)
            {
                if (Window<WndMenu>.Exist)
                    Window<WndMenu>.Instance.SetAccountDataShow();

                if (!Window<WndMsgBox>.Exist)
                    Window<WndMsgBox>.Instance.Open(true);
                Window<WndMsgBox>.Instance.SetMsg("刷新成功。", false);
                // Both buttons rebuild the weapon page so the refreshed goods, models and price
                // are shown once the message is dismissed.
                Window<WndMsgBox>.Instance.Ok = (obj) =>
                {
                    Window<WndShop>.Instance.PageSwitch("Button_Weapon");
                };
                Window<WndMsgBox>.Instance.Cancel = (obj) =>
                {
                    Window<WndShop>.Instance.PageSwitch("Button_Weapon");
                };
                Window<WndMsgBox>.Instance.Show();
            }
            else
            {
                // Missing diamonds opens the missing-diamonds prompt instead of a message box, over
                // the weapon page rebuilt.
                if (code == RETURN_CODE.ERR_NOT_ENOUGH_DIAMOND)
                {
                    PageSwitch("Button_Weapon");
                    Window<WndLackDiamond>.Instance.Open(true);
                }
                else
                {
                    if (!Window<WndMsgBox>.Exist)
                        Window<WndMsgBox>.Instance.Open(true);
                    Window<WndMsgBox>.Instance.SetMsg("刷新失败。", false);
                    // Like the success path, dismissing the failure message rebuilds the weapon
                    // page.
                    Window<WndMsgBox>.Instance.Ok = (obj) =>
                    {
                        Window<WndShop>.Instance.PageSwitch("Button_Weapon");
                    };
                    Window<WndMsgBox>.Instance.Cancel = (obj) =>
                    {
                        Window<WndShop>.Instance.PageSwitch("Button_Weapon");
                    };
                    Window<WndMsgBox>.Instance.Show();
                }
            }
        }

        /// <summary>
        /// Name of the prefab loaded for this window.
        /// </summary>
        public override string PrefabName
        {
            get { return "WndShop"; }
        }

        /// <summary>
        /// LoopDrag类型
        /// </summary>
        private enum ELoopDragType
        {
            /// <summary>
            /// 推荐
            /// </summary>
            ELDT_Rec,
            /// <summary>
            /// 当前推荐位置
            /// </summary>            
            ELDT_RecIndex,
            /// <summary>
            /// 道具
            /// </summary>
            ELDT_Prop,
            /// <summary>
            /// 武器
            /// </summary>
            ELDT_Weapon,
        }
    }
}
