/*
 * A window for choosing up to four bag items to feed into the item being upgraded in WndUpLevel.
 * InitWndGoodsSelect copies the preselected items, fills the detail panel and recomputes the exp
 * and money totals. It then builds the data source, preselected items first and then the bag's exp
 * items, and creates rows of four grids in a UILoopDrag. AddSelect and ReduceSelect keep the
 * chosen data list, grid list and running totals in step. ConfirmSelect hands the list and totals
 * to WndUpLevel and hides the window; CancelSelect clears the selection. Closing or hiding clears
 * all lists and destroys the rows, so each showing must go through InitWndGoodsSelect.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Data;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 物品选择界面
    /// </summary>
    public class WndGoodsSelect : Window<WndGoodsSelect>
    {

        #region 成员变量或公共变量
        private GameObject mInfoObj;                        // 左侧详细信息框
        private UISprite mSpriteGoodsQuality;               // 物品品质
        private UISprite mSpriteGoodsStar;                  // 物品星级
        private UISprite mSpriteGoodsIcon;                  // 物品图标
        private UISprite mSpriteGoodsUp;                    // 加号
        private UILabel mLabelGoodsName;                    // 物品昵称
        private UILabel mLabelGoodsNum;                     // 物品数量
        private UILabel mLabelGoodsDescribe;                // 物品描述

        private UILabel mLabelGetExp;                       // 精华获得
        private UILabel mLabelSpend;                        // 金钱消耗

        private UIWidget mWidgetPrompt;                     // 提示信息
        private UILoopDrag mLoopDrag;                       // LoopDrag

        /// <summary>
        /// Holds only the rows actually instantiated, at most mDisplayCount + 1. The loop drag
        /// recycles them over the full row count.
        /// </summary>
        private List<WindowItem> mAllWndItemList = new List<WindowItem>();  // 总容器
        /// <summary>
        /// Capped at four entries by AddSelect. The same list object is passed to every row and to
        /// WndUpLevel on confirm.
        /// </summary>
        private List<IBagItem> mSelectedDataItemList = new List<IBagItem>();    // 选中的数据项
        private List<ItemGoodsSelectGrid> mSelectedGridItemList = new List<ItemGoodsSelectGrid>(); // 选中的格子UI
        /// <summary>
        /// Appended to, never cleared, by BuildDataSource; OnClose and OnHide empty it between
        /// showings.
        /// </summary>
        private List<IBagItem> mDataSource = new List<IBagItem>();    // 数据项
        /// <summary>
        /// Sum of GetExpOfProvide over the chosen items, for the upgrade target's item type.
        /// </summary>
        private uint mAllGainExp = 0;                       // 提示升级获得的总经验
        /// <summary>
        /// UpLevelItemSpend times the number of chosen items.
        /// </summary>
        private uint mSpeedMoney = 0;                       // 一次升级消费的金钱
        private uint mCurUpLvItemSpend = 0;                 //当前一次升级选择的精华消费金钱

        #endregion
     
        #region 属性
        public override string PrefabName
        {
            get
            {
                return "WndGoodsSelect";
            }
        }

        public List<ItemGoodsSelectGrid> SelectedGridItemList
        {
            get { return mSelectedGridItemList; }
        }

        #endregion

        #region 公共方法

        protected override bool OnOpen()
        {
            // 控件
            mInfoObj = Helper.Find(mWndObject.transform, "Infomation", false).gameObject;
            mSpriteGoodsQuality = Sprite("Sprite_Quality");
            mSpriteGoodsStar = Sprite("Sprite_Star");
            mSpriteGoodsIcon = Sprite("Sprite_Icon");
            mSpriteGoodsUp = Sprite("Sprite_Up");
            mLabelGoodsName = Label("Label_Name");
            mLabelGoodsNum = Label("Label_GoodsNum");
            mLabelGoodsDescribe = Label("Label_GoodsDescribe");
            mLabelGetExp = Label("Label_GetExp");
            mLabelSpend = Label("Label_Spend");
            mWidgetPrompt = UWidget("Widget_Prompt");
            mWidgetPrompt.gameObject.SetActive(false);
            mLoopDrag = LoopDrag("LoopDrag_List");
            return true;
        }

        protected override bool OnClose()
        {
            // Clearing the data and selection lists here and in OnHide keeps BuildDataSource from
            // appending onto a previous showing's items.
            mDataSource.Clear();
            mSelectedDataItemList.Clear();
            mSelectedGridItemList.Clear();
            DestroyItemList();
            return true;
        }

        protected override bool OnHide()
        {
            mDataSource.Clear();
            mSelectedDataItemList.Clear();
            mSelectedGridItemList.Clear();
            DestroyItemList();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Cancel":
                    CancelSelect();
                    break;
                case "Button_Select":
                    ConfirmSelect();
                    break;
                case "Button_Prompt":
                    // Dismisses the prompt that AddSelect shows when a fifth item is picked.
                    mWidgetPrompt.gameObject.SetActive(false);
                    break;
            }
        }

        // 初始化界面
        public void InitWndGoodsSelect(List<IBagItem> selectedItems)
        {
            Show();
            // 已选择的列表
            mSelectedDataItemList.Clear();
            // The selection is filled before InitGainExpAndSpend and BuildDataSource, because both
            // read it.
            mSelectedDataItemList.AddRange(selectedItems);

            // 详细信息控制
            if (mSelectedDataItemList.Count == 0)
            {
                SetDetailedInfo(null);
            }
            else
            {
                // With items preselected, the detail panel opens on the first of them.
                SetDetailedInfo(mSelectedDataItemList[0]);
            }

            // 精华获得和金钱消耗
            InitGainExpAndSpend();

            // 生成数据
            BuildDataSource();

            // 创建物品UI
            BuildItems(4, mDataSource);
        }

        // 物品选择拖拽
        public void GoodsSelectItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            // The loop drag calls this when a recycled row must show another row of data.
            // dataIndex is the row index passed to ResetItemBag.
            ItemGoodsSelect itemGoodsSelect = item as ItemGoodsSelect;
            if (itemGoodsSelect == null)
            {
                return;
            }

            itemGoodsSelect.ResetItemBag(dataIndex);
        }

        // 添加选择
        public void AddSelect(IBagItem bagItem, ItemGoodsSelectGrid grid, GameObject selectIcon)
        {
            // A fifth pick leaves lists, icon and totals unchanged and only shows the prompt.
            if (mSelectedDataItemList.Count < 4)
            {
                mSelectedDataItemList.Add(bagItem);
                mSelectedGridItemList.Add(grid);
                selectIcon.SetActive(true);
                AddGainExpAndSpend(bagItem);
            }
            else
            {
                mWidgetPrompt.gameObject.SetActive(true);
            }
        }

        // 减少选择
        public void ReduceSelect(IBagItem bagItem, ItemGoodsSelectGrid grid, GameObject selectIcon)
        {
            if (mSelectedDataItemList.Count > 0)
            {
                // List.Remove drops the first matching entry, and does nothing when the item is
                // not in the list.
                mSelectedDataItemList.Remove(bagItem);
                mSelectedGridItemList.Remove(grid);
                selectIcon.SetActive(false);
                ReduceGainExpAndSpend(bagItem);
            }
        }

        // 设置详细信息
        public void SetDetailedInfo(IBagItem data)
        {
            if (data == null)
            {
                // A null item hides the whole detail panel, which is the case when nothing is
                // preselected.
                mInfoObj.SetActive(false);
            }
            else
            {
                if (!mInfoObj.activeSelf)
                {
                    mInfoObj.SetActive(true);
                }

                mLabelGoodsName.text = data.Name;
                mLabelGoodsNum.text = data.CurrentNumber.ToString();
                mLabelGoodsDescribe.text = data.Description;
                // Quality is zero-based and the sprite names are one-based, so quality 0 gives
                // "ui_zp_icon_1".
                mSpriteGoodsQuality.spriteName = "ui_zp_icon_" + ((int)data.Quality + 1);
                mSpriteGoodsIcon.spriteName = data.BagIcon;

                // 角色
                if (data.ItemType == DataType.Role)
                {
                    RoleDataEntity roleData = data as RoleDataEntity;

                    mSpriteGoodsStar.gameObject.SetActive(true);
                    // The star sprite is named by star level, for example level 3 gives
                    // "ui_zp_wq_xj_3". MakePixelPerfect then sizes the sprite to the new image.
                    mSpriteGoodsStar.spriteName = "ui_zp_wq_xj_" + roleData.StarLevel;
                    mSpriteGoodsStar.MakePixelPerfect();
                    mSpriteGoodsUp.gameObject.SetActive(true);
                }
                // 武器
                else if (data.ItemType == DataType.WeaponPri || data.ItemType == DataType.WeaponSec)
                {
                    WeaponDataEntity weaponData  = data as WeaponDataEntity;

                    mSpriteGoodsStar.gameObject.SetActive(true);
                    mSpriteGoodsStar.spriteName = "ui_zp_wq_xj_" + weaponData.StarLevel;
                    mSpriteGoodsStar.MakePixelPerfect();
                    mSpriteGoodsUp.gameObject.SetActive(true);
                }

                else
                {
                    // Items that are neither roles nor weapons have no star level, so the star and
                    // plus sprites are hidden.
                    mSpriteGoodsStar.gameObject.SetActive(false);
                    mSpriteGoodsUp.gameObject.SetActive(false);
                }
            }
        }

        #endregion

        #region 私有方法

        // 构建物品ITEM
        void BuildItems(int gridNum, List<IBagItem> dataSource)
        {
            // Ceiling division of items by grids per row. For example, 10 items at 4 per row gives
            // 2 + 1 = 3 rows, while 8 items gives 2.
            int wndItemCount = dataSource.Count / gridNum + (dataSource.Count % gridNum == 0 ? 0 : 1);

            for (int i = 0; i < wndItemCount; ++i)
            {
                // 不需要全部实例化
                if (i >= mLoopDrag.mDisplayCount + 1)
                {
                    break;
                }

                ItemGoodsSelect wndItem = new ItemGoodsSelect(this, mLoopDrag.gameObject, null, gridNum, dataSource, i, mSelectedDataItemList);
                mAllWndItemList.Add(wndItem);
            }

            // Init receives the full row count, not the number created. The drag callback is
            // attached after Init.
            mLoopDrag.Init(mAllWndItemList, wndItemCount);
            mLoopDrag.onItemDragChange = GoodsSelectItemDragChange;
        }

        // 销毁已加载的物品项
        void DestroyItemList()
        {
            for (int i = 0; i < mAllWndItemList.Count; ++i)
            {
                mAllWndItemList[i].Destroy();
            }
            mAllWndItemList.Clear();
        }

        // 物品选择确定
        void ConfirmSelect()
        {
            // The selected list is passed as is, together with the totals computed while
            // selecting.
            Window<WndUpLevel>.Instance.UpdateMaterialOrUptake(mSelectedDataItemList, mAllGainExp, mSpeedMoney);
            Hide();
        }

        // 物品选择取消
        void CancelSelect()
        {
            for (int i = 0; i < mSelectedGridItemList.Count; ++i)
            {
                // Preselected grids were added to this list when their rows were built
                // (ItemGoodsSelect), so their icons are cleared with the ones picked here.
                mSelectedGridItemList[i].SelectIcon.gameObject.SetActive(false);
            }

            mSelectedGridItemList.Clear();
            mSelectedDataItemList.Clear();
            // Totals and labels go back to zero to match the now empty selection.
            mAllGainExp = 0;
            mSpeedMoney = 0;
            mLabelGetExp.text = mAllGainExp.ToString();
            mLabelSpend.text = mSpeedMoney.ToString();
        }

        #region 初始化物品数据
        /// <summary>
        /// 物品构建
        /// </summary>
        private void BuildDataSource()
        {
            // The upgrade target always goes into passItems. Each equipped item goes in only when
            // it is not the target, so the target is not added twice.
            List<IBagItem> passItems = new List<IBagItem>();
            passItems.Add(Window<WndUpLevel>.Instance.UpLevelItem);
            if (Global.Player != Window<WndUpLevel>.Instance.UpLevelItem)
            {
                passItems.Add(Global.Player);
            }
            if (Global.PriWeapon != Window<WndUpLevel>.Instance.UpLevelItem)
            {
                passItems.Add(Global.PriWeapon);
            }
            if (Global.SecWeapon != Window<WndUpLevel>.Instance.UpLevelItem)
            {
                passItems.Add(Global.SecWeapon);
            }
            // The preselected list is passed alongside passItems, and the result is kept separate
            // from the preselected items.
            List<IBagItem> noPassSelectItems = Global.Bag.GetExpItems(Window<WndUpLevel>.Instance.UpLevelItem.ItemType, passItems,
                mSelectedDataItemList);
            // Preselected items come first, so they fill the top rows before the other exp items.
            mDataSource.AddRange(mSelectedDataItemList);
            mDataSource.AddRange(noPassSelectItems);
        }
        #endregion

        #region 精华获得和金钱消耗控制
        // 初始化精华获得和金钱消耗
        private void InitGainExpAndSpend()
        {
            mAllGainExp = 0;
            for (int i = 0; i < mSelectedDataItemList.Count; ++i)
            {
                // Each item's exp depends on the upgrade target's item type.
                mAllGainExp += mSelectedDataItemList[i].GetExpOfProvide(Window<WndUpLevel>.Instance.UpLevelItem.ItemType);
            }
            mLabelGetExp.text = mAllGainExp.ToString();

            // The spend is per-item cost times count; for example, a cost of 100 and 3 items gives
            // 300.
            mSpeedMoney = Window<WndUpLevel>.Instance.UpLevelItemSpend * (uint)mSelectedDataItemList.Count;
            mLabelSpend.text = mSpeedMoney.ToString();
        }

        // 精华获得和金钱消耗增加
        private void AddGainExpAndSpend(IBagItem bagItem)
        {
            // Incremental form of InitGainExpAndSpend for one added item, and its mirror in
            // ReduceGainExpAndSpend keeps the totals equal to a full recomputation.
            mAllGainExp += bagItem.GetExpOfProvide(Window<WndUpLevel>.Instance.UpLevelItem.ItemType);
            mLabelGetExp.text = mAllGainExp.ToString();

            mSpeedMoney += Window<WndUpLevel>.Instance.UpLevelItemSpend;
            mLabelSpend.text = mSpeedMoney.ToString();
        }

        // 精华获得和金钱消耗减少
        private void ReduceGainExpAndSpend(IBagItem bagItem)
        {
            mAllGainExp -= bagItem.GetExpOfProvide(Window<WndUpLevel>.Instance.UpLevelItem.ItemType);
            mLabelGetExp.text = mAllGainExp.ToString();

            mSpeedMoney -= Window<WndUpLevel>.Instance.UpLevelItemSpend;
            mLabelSpend.text = mSpeedMoney.ToString();
        }
        #endregion
        #endregion
        
    }
}
