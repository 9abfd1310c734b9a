/*
 * Runs a tabbed bag window that lists the player's roles, primary and secondary weapons, strategic
 * props or materials in a four-column scrolling grid, and shows a detail panel for one chosen
 * item. Opening and showing the window looks up the widgets and builds the primary-weapon tab; a
 * tab click destroys the current rows and rebuilds them from the matching bag list.
 * SetDetailsWidget stores the chosen item in mBagItemData and decides which panel and action
 * buttons appear. The level-up and star-up buttons pass that item to another window, and
 * ReturnWndBag later restores this window, refreshing stats when the success flags are set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
	/// <summary>
	/// 背包
	/// </summary>
    public class WndBag : Window<WndBag>
    {
        #region Widget
        /// <summary>背包栏位数量</summary>
        private UILabel mLabelBagNum;
        /// <summary>装备、材料、碎片Item_Grid_7</summary>
        private UILoopDrag mLoopDragGrid;
        /// <summary>当前展示Item的数据</summary>
        private IBagItem mBagItemData;
        /// <summary>当前背包按钮名字</summary>
        private string mCurBagButton;

        /// <summary>
        /// Row items built by CreateItemsOnData and handed to the loop drag; DestroyItemList
        /// destroys and clears them before any rebuild, so rows from a previous tab never stay
        /// behind.
        /// </summary>
        private List<WindowItem> mBagItemList = new List<WindowItem>();

		//UI刷新所需数据
		public bool UpLvSucceedMark { get; set; }//升级成功标记
		/// <summary>
		/// Both flags are reset to false in OnShow and at the end of ReturnWndBag; when either is
		/// true, ReturnWndBag redraws the role or weapon stat labels.
		/// </summary>
		public bool UpStarSucceedMark { get; set; }//升星成功标记

		/// <summary>
		/// The item shown in the detail panel, which the level-up and star-up buttons hand to their
		/// windows; SetDetailsWidget writes it, and OnShow, OnHide and OnClose set it back to null.
		/// </summary>
		public IBagItem BagItemData
		{
			get { return mBagItemData; }
			set { mBagItemData = value; }
		}

		/// <summary>
		/// Records the type of the item last passed to SetDetailsWidget; that method switches on it
		/// to pick the detail panel.
		/// </summary>
		private DataType mDetailsWidgetType;

		#region 角色、武器详细信息面板需要的控件
		/// <summary>名字字体的背景图</summary>
		private UISprite mSpriteNameBg;
		/// <summary>星级图</summary>
		private UISprite mSpriteStar;
		/// <summary>角色、武器、道具名字</summary>
		private UILabel mLabelName;
		/// <summary>当前战斗力</summary>
		private UILabel mLabelCurFightPoint;
		/// <summary>等级数</summary>
		private UILabel mLabelLv;

		/*武器属性*/
		/// <summary>武器等级</summary>
		private UILabel mLabelSWLevel;
		/// <summary>武器属性</summary>
		private UILabel mLabelSWProperty;
		/// <summary>武器攻击力</summary>
		private UILabel mLabelSWAttack;
		/// <summary>射速</summary>
		private UILabel mLabelSWShtSpd;
		/// <summary>射程</summary>
		private UILabel mLabelSWShtDis;
		/// <summary>弹夹</summary>
		private UILabel mLabelSWButtel;
		/*角色属性*/
		/// <summary>角色等级信息</summary>
		private UILabel mLabelSRLevel;
		/// <summary>Hp</summary>
		private UILabel mLabelSRHp;
		/// <summary>移速</summary>
		private UILabel mLabelSRSpeed;
		/// <summary>闪避</summary>
		private UILabel mLabelSREvade;
		/// <summary>击中</summary>
		private UILabel mLabelSRHit;
		/// <summary>韧性</summary>
		private UILabel mLabelSRTenacity;

		/*战略道具信息*/
		/// <summary>使用次数</summary>
		private UILabel mLabelPUseNum;
		/// <summary>使用有效时间</summary>
		private UILabel LabelPPeriod;
		private UILabel LabelPDescribe;

		/*材料、碎片信息*/
		/// <summary>材料、碎片堆叠数量</summary>
		private UILabel mLabelStackNumber;
		private UILabel mLabelOtherDescribe;
		private UISprite mSpriteOtherIcon;

		/*武器、角色星阶技能信息*/
		private UIGrid mGridStarSkill;
		/// <summary>
		/// Five star-skill rows, each paired by index with its description and activation labels;
		/// SetWeaponOrRoleStarSkills fills at most these five.
		/// </summary>
		private GameObject[] mStarSkills = new GameObject[5];
		private UILabel[] mLabelDescribes = new UILabel[5];
		private UILabel[] mLabelActives = new UILabel[5];

		/// <summary>
		/// The level-up and star-up buttons are kept both as UIButton and as BoxCollider, because
		/// ActionButton must change the look and the click area together.
		/// </summary>
		private UIButton mButtonUpLv;
		private UIButton mButtonUpStar;
		private UIButton mButtonBuy;
		private UIButton mButtonSell;
		private UIButton mButtonUse;

		BoxCollider mColliderUpLv;
		BoxCollider mColliderUpStar;
		#endregion

		#endregion


		#region Unity函数
		public override string PrefabName
        {
            get { return "WndBag"; }
        }

        protected override bool OnOpen()
        {
            // Widgets are looked up by their names in the prefab, so renaming a widget there means
            // changing the matching string here.
            mLoopDragGrid = LoopDrag("LoopDrag_Bag");
            mBagItemData = null;
            mCurBagButton = null;

            mLabelBagNum = Label("Label_BagNum");

            #region 数据面板Widget
            mSpriteNameBg = Sprite("Sprite_NameBg");
            mSpriteStar = Sprite("Sprite_Star");
            mLabelName = Label("Label_Name");
            mLabelCurFightPoint = Label("Label_CurFightPoint");
            mLabelLv = Label("Label_Lv");

            mLabelSWLevel = Label("Label_SWLevel");
            mLabelSWProperty = Label("Label_SWProperty");
            mLabelSWAttack = Label("Label_SWAttack");
            mLabelSWShtSpd = Label("Label_SWShtSpd");
            mLabelSWShtDis = Label("Label_SWShtDis");
            mLabelSWButtel = Label("Label_SWButtel");

            mLabelSRLevel = Label("Label_SRLevel");
            mLabelSRHp = Label("Label_SRHp");
            mLabelSRSpeed = Label("Label_SRSpeed");
            mLabelSREvade = Label("Label_SREvade");
            mLabelSRHit = Label("Label_SRHit");
            mLabelSRTenacity = Label("Label_SRTenacity");

            mLabelPUseNum = Label("Label_PUseNum");
            LabelPPeriod = Label("Label_PPeriod");
            LabelPDescribe = Label("Label_PropDescribe");

            mLabelStackNumber = Label("Label_StackNumber");
            mLabelOtherDescribe = Label("Label_OtherDescribe");
            mSpriteOtherIcon = Sprite("Sprite_OtherIcon");

            mGridStarSkill = Grid("Grid_StarSkill");
            // Star-skill rows are found under the window transform as "StarSkill#0" to
            // "StarSkill#4", and their labels use the same index suffix.
            for(int i = 0; i< mStarSkills.Length; i++)
            {
                mStarSkills[i] = Helper.Find(WndObject.transform, "StarSkill#" + i, false).gameObject;
                mLabelDescribes[i] = Label("Label_Describe#" + i);
                mLabelActives[i] = Label("Label_Active#" + i);
            }
            
            mButtonUpLv = UButton("Button_UpLv");
            mButtonUpStar = UButton("Button_UpStar");
            mButtonBuy = UButton("Button_Buy");
            mButtonSell = UButton("Button_Sell");
            mButtonUse = UButton("Button_Use");

            // The same two button names are looked up again as colliders so that ActionButton can
            // turn clicks off apart from the visual state.
            mColliderUpLv = Button("Button_UpLv");
            mColliderUpStar = Button("Button_UpStar");

            #endregion

            return true;
        }

        protected override bool OnClose()
        {
            // Destroying the rows and dropping the shown item means a later open starts with no
            // stale detail data.
            DestroyItemList();
            mBagItemData = null;
            return true;
        }

        protected override bool OnHide()
        {
            // The model preview is keyed by PrefabName, so it is hidden under the same key
            // SetDetailsWidget uses to show it.
            Singleton<ModelViewer>.Instance.Hide(PrefabName);

            DestroyItemList();
            mLoopDragGrid.Destroy();
            // Sets the selected tab back to its unselected look; mCurBagButton is left set here,
            // and OnShow clears it.
            ChangeButtonState(mCurBagButton, false);
            mBagItemData = null;

            return true;
        }
        #endregion


        #region Action函数
        protected override bool OnShow()
        {
            // mCurBagButton is cleared before PageInit, so ChangeButtonState(null, false) there
            // returns at once and the primary-weapon tab is selected on every show.
            mBagItemData = null;
            mCurBagButton = null;
            PageInit("Button_Pri");

            // Shows used slots over maximum slots, for example 12 used of 50 gives "12/50".
            mLabelBagNum.text = BeldeVia.Data.Global.Bag.CurGridNum + "/" + BeldeVia.Data.Global.Bag.CurMaxGridNum;
            UpLvSucceedMark = false;
            UpStarSucceedMark = false;

            if (mBagItemData != null)
                SetDetailsWidget(mBagItemData);

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Use":
                    break;
                case "Button_Sell":
                    break;
                case "Button_Buy":
                    break;
                case "Button_UpLv":
                    // The model preview is hidden before the other window opens; the item and the
                    // caller name "WndBag" go with the open message.
                    Singleton<ModelViewer>.Instance.Hide(PrefabName);
                    UIHelper.SendUIMsgOpenWnd("WndUpLevel", mBagItemData, "WndBag");//发送消息打开wndUpLv并且传递出参数
                    break;
                case "Button_UpStar":
                    Singleton<ModelViewer>.Instance.Hide(PrefabName);
                    UIHelper.SendUIMsgOpenWnd("WndUpStar", mBagItemData, "WndBag");
                    break;
                case "Button_Role":
                case "Button_Pri":
                case "Button_Sec":
                case "Button_Pro":// 战略道具
                case "Button_Other":// 材料，碎片
                    // The five tab buttons share one path, which is told apart by the button name.
                    PageSwitching(go.name);
                    break;
            }
        }


        //显示
        private UIWidget ShowWidget(string str)
        {
            UIWidget widget = UWidget(str);
            // Changes the active state only when it differs, and the null check lets a missing
            // widget pass without an exception.
            if(widget != null && widget.gameObject.activeSelf == false)
                widget.gameObject.SetActive(true);
            return widget;
        }

        //隐藏
        private UIWidget HideWidget(string str)
        {
            UIWidget widget = UWidget(str);
            // Same guard as ShowWidget, in the opposite direction.
            if (widget != null && widget.gameObject.activeSelf == true)
                widget.gameObject.SetActive(false);
            return widget;
        }

        /// <summary>
        /// 页面切换
        /// </summary>
        /// <param name="str"></param>
        private void PageSwitching(string str)
        {
            // A null or empty tab name leaves the current tab and its rows unchanged.
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            //常规改变
            ChangeButtonState(mCurBagButton, false);
            // The current tab is recorded only when the new button and its collider were found, so
            // a missing tab leaves mCurBagButton on its old value.
            if(ChangeButtonState(str, true))
                mCurBagButton = str;

            // Unlike PageInit, this first destroys the rows and the loop-drag content, because a
            // tab already holds rows when it is switched.
            UpdateItemList(str);
        }

        /// <summary>
        /// 页面初始化，只有第一次才调用此函数
        /// </summary>
        /// <param name="str"></param>
        private void PageInit(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            // PageInit builds rows without destroying, so it relies on the list being empty, as it
            // is after OnHide, OnClose or first open.
            ChangeButtonState(mCurBagButton, false);
            if (ChangeButtonState(str, true))
                mCurBagButton = str;

            // An unknown tab name creates no rows.
            InitBagItemList(str);
        }

        /// <summary>
        /// 背包按钮状态更改
        /// </summary>
        /// <param name="buttonStr"></param>
        /// <param name="isClicked">被点击？否则普通</param>
        private bool ChangeButtonState(string buttonStr, bool isClicked)
        {
            // Returns false for a null or empty name or for a missing widget, so that callers know
            // whether to record the tab as current.
            if (string.IsNullOrEmpty(buttonStr))
            {
                return false;
            }

            UIButton uButton = UButton(buttonStr);
            BoxCollider bCollider = Button(buttonStr);
            if (uButton == null || bCollider == null)
                return false;

            if (isClicked)
            {
                // A selected tab gets sprite "ui_bb_qy_2" in all four button states, so hover and
                // press cannot change its look.
                uButton.normalSprite = uButton.hoverSprite = uButton.pressedSprite = uButton.disabledSprite = "ui_bb_qy_2"; //Radio按钮说明：1为flase，2为ture

                uButton.WIdegt.height = 53;
                // Turning off the collider of the selected tab stops it from being clicked again,
                // which would otherwise rebuild the same list; the selected height is 53 and the
                // normal height is 49.
                bCollider.enabled = false;
            }
            else
            {
                uButton.normalSprite = uButton.hoverSprite = uButton.pressedSprite = uButton.disabledSprite = "ui_bb_qy_1"; //Radio按钮说明：1为flase，2为ture

                uButton.WIdegt.height = 49;
                bCollider.enabled = true;
            }

            return true;
        }

        /// <summary>
        /// 初始化展示Item
        /// </summary>
        /// <param name="str"></param>
        private void InitBagItemList(string str)
        {
            // Each tab maps to one bag list, always laid out in four columns.
            switch (str)
            {
                case "Button_Role":
                    //加载Item，参数：列数
                    CreateItemsOnData(4, Data.Global.Bag.Roles);
                    break;
                case "Button_Pri":
                    CreateItemsOnData(4, Data.Global.Bag.PriWeapons);
                    break;
                case "Button_Sec":
                    CreateItemsOnData(4, Data.Global.Bag.SecWeapons);
                    break;
                case "Button_Pro":
                    CreateItemsOnData(4, Data.Global.Bag.StrategicProps);
                    break;
                case "Button_Other":
                    CreateItemsOnData(4, Data.Global.Bag.Materials);
                    break;
            }
        }

        /// <summary>
        /// 销毁装备、材料、碎片item列表
        /// </summary>
        private void DestroyItemList()
        {
            // Each row is destroyed and then the list is cleared, so CreateItemsOnData can refill
            // it from index zero.
            for (int i = 0; i < mBagItemList.Count; i++)
            {
                mBagItemList[i].Destroy();
            }

            mBagItemList.Clear();
        }

        /// <summary>
        /// 刷新装备、材料、碎片item列表
        /// </summary>
        private void UpdateItemList(string str)
        {
            // Both the rows and the loop drag are emptied before rebuilding; this is the order
            // PageSwitching and ReturnWndBag rely on.
            DestroyItemList();
            mLoopDragGrid.Destroy();

            InitBagItemList(str);
        }

        /// <summary>
        /// 根据背包数据创建并显示列表item
        /// </summary>
        /// <param name="gridNum"></param>
        /// <param name="dataSource"></param>
        private void CreateItemsOnData(int gridNum, List<IBagItem> dataSource)
        {
            // Row count is the item count divided by the column count, rounded up: 10 items in 4
            // columns give 2 + 1 = 3 rows, 8 items give 2 rows, and 0 items give no rows.
            var curCrow = (dataSource.Count / gridNum) + (dataSource.Count % gridNum == 0 ? 0 : 1);
            for (int i = 0; i < curCrow; i++)
            {
                // At most mDisplayCount + 1 row objects are created; the rest of the rows are
                // reached through onItemDragChange, which points an existing row at another data
                // index.
                if (i >= (mLoopDragGrid.mDisplayCount + 1))
                {
                    break;
                }

                // Each row receives the whole data list, the column count and its row index, so it
                // can pick its own items from the list.
                var item = new ItemBag(this, mLoopDragGrid.gameObject, null, gridNum, dataSource, i);
                mBagItemList.Add(item);
            }

            // The loop drag receives the created rows and the full row count, which can be larger
            // than the number of rows created.
            mLoopDragGrid.Init(mBagItemList, curCrow);

            // This is assigned again on every rebuild with the same handler, so BagItemDragChange
            // is the single callback.
            mLoopDragGrid.onItemDragChange = BagItemDragChange;
        }        

		/// <summary>
		/// 显示和隐藏背包按钮--根据Item的数据来显示
		/// </summary>
		/// <param name="type"></param>
		private void ShowOrHideButtons(DataType type)
		{
			// Roles and both weapon kinds get sell, level-up and star-up; strategic props get only
			// buy; every other type, for example materials, gets only use.
			if (type == DataType.Role || type == DataType.WeaponPri || type == DataType.WeaponSec )
			{
				mButtonSell.gameObject.SetActive(true);
				mButtonUpLv.gameObject.SetActive(true);
				mButtonUpStar.gameObject.SetActive(true);
				mButtonBuy.gameObject.SetActive(false);
				mButtonUse.gameObject.SetActive(false);
			}
			else if (type == DataType.StrategicProp)
			{
				mButtonSell.gameObject.SetActive(false);
				mButtonUpLv.gameObject.SetActive(false);
				mButtonUpStar.gameObject.SetActive(false);
				mButtonBuy.gameObject.SetActive(true);
				mButtonUse.gameObject.SetActive(false);
			}
			else
			{
				mButtonSell.gameObject.SetActive(false);
				mButtonUpLv.gameObject.SetActive(false);
				mButtonUpStar.gameObject.SetActive(false);
				mButtonBuy.gameObject.SetActive(false);
				mButtonUse.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 根据目前等级限制、最大等级、目前星级、最大星级
		/// 确定升级升星是否显示
		/// </summary>
		/// <param name="curLv">当前等级</param>
		/// <param name="maxLv">当前等级最大限制</param>
		/// <param name="curStar">当前星级</param>
		/// <param name="maxStar">当前星级最大限制</param>
		private void ActionButtonBasedOnLevel(uint curLv, uint maxLv, uint curStar, uint maxStar)
		{
			//升级功能和升星功能的开闭
			if (curLv < maxLv)
			{
				//本身可升级
				ActionButton(mButtonUpLv, mColliderUpLv, true);
				// Star-up is disabled while the level is below its limit and is checked only once
				// the level is capped: level 20 of 20 with star 1 of 5 disables level-up and
				// enables star-up, and 20 of 20 with star 5 of 5 disables both.
				ActionButton(mButtonUpStar, mColliderUpStar, false);
			}
			else
			{
				//等级无法继续按钮
				ActionButton(mButtonUpLv, mColliderUpLv, false);

				//查看星级
				if (curStar < maxStar)
				{
					//可升级星级
					ActionButton(mButtonUpStar, mColliderUpStar, true);
				}
				else
				{
					//无法升星阶
					ActionButton(mButtonUpStar, mColliderUpStar, false);
				}
			}
		}

		/// <summary>
		/// 控制按钮是否可用
		/// </summary>
		/// <param name="uButton"></param>
		/// <param name="bCollider"></param>
		/// <param name="active"></param>
		private void ActionButton(UIButton uButton, BoxCollider bCollider, bool active)
		{
			// The component, its visual state and the collider are set together, so a disabled
			// button both looks disabled and takes no clicks.
			uButton.enabled = active;
			// The second argument applies the state at once.
			uButton.SetState(active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			bCollider.enabled = active;
		}

		/// <summary>
		/// 一个Item的按钮
		/// </summary>
		/// <param name="item"></param>
		private void SetDetailsWidgetButton(IBagItem item)
		{
			// Visibility is set from the item type before the level checks, which then only enable
			// or disable buttons that are already visible.
			ShowOrHideButtons(item.ItemType);

			switch (item.ItemType)
			{
				case DataType.Role:
					RoleDataEntity roleData = item as RoleDataEntity;
					if (roleData == null)
					{
						return;
					}

					// Roles and weapons use the shown level and its limit together with star level
					// and its limit to pick the single action that is available.
					ActionButtonBasedOnLevel(roleData.CurrentShowLevel, roleData.CurrentShowLevelLimit, roleData.CurrentStarLevel, roleData.CurrentStarLevelLimit);
					break;
				case DataType.WeaponPri:
				case DataType.WeaponSec:
					WeaponDataEntity weaponData = item as WeaponDataEntity;
					if (weaponData == null)
					{
						return;
					}

					ActionButtonBasedOnLevel(weaponData.CurrentShowLevel, weaponData.CurrentShowLevelLimit, weaponData.CurrentStarLevel, weaponData.CurrentStarLevelLimit);
					break;
				// Strategic props only have their cast checked; their buy button was already set
				// by ShowOrHideButtons.
				case DataType.StrategicProp:
					StrategicPropDataEntity strategicPropData = item as StrategicPropDataEntity;
					if (strategicPropData == null)
					{
						return;
					}
					break;
			}
		}
		#endregion



		#region 右侧Item展示
		/// <summary>
		/// 当前星级信息+最大星级信息
		/// </summary>
		/// <param name="curStarLv"></param>
		/// <param name="buffList"></param>
		private void SetWeaponOrRoleStarSkills(uint curStarLv, List<string> buffList)
		{
			// The five slots match the length of mStarSkills, mLabelDescribes and mLabelActives.
			for (int i = 0; i < 5; i++)
			{
				// Slots past the end of the buff list are hidden, so three buffs leave slots 3 and
				// 4 hidden.
				if (i > buffList.Count - 1) //超出列表长度
				{
					mStarSkills[i].SetActive(false);
					continue;
				}
				else
				{
					mStarSkills[i].SetActive(true);
				}

				mLabelDescribes[i].text = buffList[i];

				// A buff is shown as active when its 1-based position is at most the current star
				// level; with star level 2 and three buffs, slots 0 and 1 are active and slot 2 is
				// not.
				if (i + 1 <= curStarLv)
				{
					mLabelActives[i].text = "(已激活)";
				}
				else
				{
					mLabelActives[i].text = "(未激活)";
				}
			}
		}

		/// <summary>
		/// 武器详细
		/// </summary>
		/// <param name="entity"></param>
		private void SetWeaponInfo(WeaponDataEntity entity)
		{
			mLabelName.text = entity.Name;
			mLabelCurFightPoint.text = "战力." + entity.FightPoint;
			mLabelLv.text = "Lv." + entity.CurrentShowLevel;

			// The name background is chosen by quality plus one, so a quality of 0 gives
			// "ui_zp_name_1".
			mSpriteNameBg.spriteName = "ui_zp_name_" + ((byte)entity.Quality + 1);

			mSpriteStar.gameObject.SetActive(true);
			// The star sprite is named after the star level, and MakePixelPerfect resizes the
			// widget to the new sprite.
			mSpriteStar.spriteName = "ui_zp_wq_xj_" + entity.StarLevel;
			mSpriteStar.MakePixelPerfect();

			mLabelSWLevel.text = entity.CurrentShowLevel + "/" + entity.CurrentShowLevelLimit;
			mLabelSWAttack.text = entity.PhysicalAttack.ToString();
			mLabelSWShtSpd.text = entity.ShootSpeed.ToString();
			mLabelSWShtDis.text = entity.ShootDist.ToString();
			mLabelSWButtel.text = entity.MaxMagazineNum.ToString();

			// Physical always appears first, and each element with attack above zero is added in
			// order, so fire 10, ice 0 and thunder 5 give "物火电".
			string text = "物";
			if (entity.FireAttack > 0)
			{
				text += "火";
			}

			if (entity.IceAttack > 0)
			{
				text += "冰";
			}

			if (entity.ThunderAttack > 0)
			{
				text += "电";
			}

			mLabelSWProperty.text = text;

			// The buffs for the highest star level are listed, and the current star level decides
			// which of them show as active.
			SetWeaponOrRoleStarSkills(entity.StarLevel, entity.BuffInfoOfMaxStarLevel);
			
		}

		/// <summary>
		/// 武器详细显示
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private void OpenWeaponInfoWidget(IBagItem item)
		{
			// A failed cast returns before any panel is changed, so the widgets from the previous
			// item stay visible.
			WeaponDataEntity weaponData = item as WeaponDataEntity;
			if (weaponData == null)
			{
				return;
			}

			// All six detail sub-widgets are set on every call, so the panels of the previous item
			// are hidden whatever its type was.
			ShowWidget("Widget_WInfo");
			HideWidget("Widget_RInfo");
			HideWidget("Widget_PInfo");
			ShowWidget("Widget_StarSkills");
			HideWidget("Widget_OtherDescribe");
			HideWidget("Widget_PropDescribe");

			SetWeaponInfo(weaponData);
		}

        /// <summary>
        /// 角色详细
        /// </summary>
        /// <param name="entity"></param>
        private void SetRoleInfo(RoleDataEntity entity)
        {
            // Fills the shared header in the same way as SetWeaponInfo, so both panels look alike
            // at the top.
            mLabelName.text = entity.Name;
            mLabelCurFightPoint.text = "战力." + entity.FightPoint;
            mLabelLv.text = "Lv." + entity.CurrentShowLevel;

            mSpriteNameBg.spriteName = "ui_zp_name_" + ((byte)entity.Quality + 1);

            mSpriteStar.gameObject.SetActive(true);
            mSpriteStar.spriteName = "ui_zp_wq_xj_" + entity.StarLevel;
            mSpriteStar.MakePixelPerfect();

            // Shown as current level over level limit, for example "15/30".
            mLabelSRLevel.text = entity.CurrentShowLevel + "/" + entity.CurrentShowLevelLimit;
            mLabelSRHp.text = entity.MaxHp.ToString();
            mLabelSRSpeed.text = entity.MoveSpeed.ToString();
            mLabelSREvade.text = entity.Evade.ToString();
            mLabelSRHit.text = entity.Hit.ToString();
            mLabelSRTenacity.text = entity.Tenacity.ToString();

            SetWeaponOrRoleStarSkills(entity.StarLevel, entity.BuffInfoOfMaxStarLevel);
        }

		/// <summary>
		/// 角色详细显示
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private void OpenRoleInfoWidget(IBagItem item)
		{
			// Like the weapon panel, a failed cast leaves all widgets unchanged.
			RoleDataEntity roleData = item as RoleDataEntity;

			if (roleData == null)
			{
				return;
			}

			// The role panel and the star skills are shown; the weapon, prop and description
			// widgets are hidden.
			ShowWidget("Widget_RInfo");
			HideWidget("Widget_WInfo");
			HideWidget("Widget_PInfo");
			ShowWidget("Widget_StarSkills");
			HideWidget("Widget_PropDescribe");
			HideWidget("Widget_OtherDescribe");

			SetRoleInfo(roleData);
		}

        /// <summary>
        /// 战术道具详细
        /// </summary>
        private void SetStrategicPropInfo(StrategicPropDataEntity entity)
        {
            mLabelName.text = entity.Name;
            // Fight point and level are set to a single space, which blanks the shared header
            // labels that roles and weapons fill.
            mLabelCurFightPoint.text = " ";
            mLabelLv.text = " ";

            // Props use the same quality-plus-one name background as roles and weapons.
            mSpriteNameBg.spriteName = "ui_zp_name_" + ((byte)entity.Quality + 1);

            mSpriteStar.gameObject.SetActive(false);

            // Use count, valid time and description fill the prop panel; the star skills widget is
            // hidden by OpenStrategicPropInfoWidget.
            mLabelPUseNum.text = entity.NumberOfUse.ToString();
            LabelPPeriod.text = entity.ValidTime.ToString();
            LabelPDescribe.text = entity.Description;
        }

		/// <summary>
		/// 战术道具详细显示
		/// </summary>
		private void OpenStrategicPropInfoWidget(IBagItem item)
		{
			// A failed cast leaves the panels unchanged.
			StrategicPropDataEntity propData = item as StrategicPropDataEntity;
			if (propData == null)
			{
				return;
			}
			
			// Only the prop panel and the prop description are shown, and the star skills widget
			// is hidden.
			ShowWidget("Widget_PInfo");
			HideWidget("Widget_WInfo");
			HideWidget("Widget_RInfo");
			ShowWidget("Widget_PropDescribe");
			HideWidget("Widget_OtherDescribe");
			HideWidget("Widget_StarSkills");

			SetStrategicPropInfo(propData);
		}

        /// <summary>
        /// 材料、碎片详细
        /// </summary>
        private void SetOtherInfo(IBagItem item)
        {
            // Reads only IBagItem members, so it works for any item type that reaches the default
            // branch of SetDetailsWidget.
            mLabelName.text = item.Name;
            mLabelCurFightPoint.text = " ";
            mLabelLv.text = " ";

            mSpriteNameBg.spriteName = "ui_zp_name_" + ((byte)item.Quality + 1);

            mSpriteStar.gameObject.SetActive(false);

            // Shows how many of the item are stacked, together with its description and its bag
            // icon.
            mLabelStackNumber.text = item.CurrentNumber.ToString();
            mLabelOtherDescribe.text = item.Description;

            mSpriteOtherIcon.spriteName = item.BagIcon;
        }

		/// <summary>
		/// 显示其它Item详细data
		/// </summary>
		/// <param name="item"></param>
		private void OpenOtherInfo(IBagItem item)
		{
			// The role, weapon and prop panels are all hidden, and only the shared description
			// block with the item icon stays visible.
			HideWidget("Widget_WInfo");
			HideWidget("Widget_RInfo");
			HideWidget("Widget_PInfo");
			HideWidget("Widget_PropDescribe");
			ShowWidget("Widget_OtherDescribe");
			HideWidget("Widget_StarSkills");

			SetOtherInfo(item);
		}

		/// <summary>
		/// 刷新背包Items
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="item"></param>
		/// <param name="dataIndex"></param>
		public void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
		{
			// Loop-drag callback: a reused row is pointed at a new data index, and rows that are
			// not ItemBag are ignored.
			ItemBag bagItem = item as ItemBag;

			if (bagItem == null)
			{
				return;
			}

			// The row reloads its items from the data list for the given row index.
			bagItem.ResetItemBag(dataIndex);
		}

		/// <summary>
		/// 传入IBagItem类型，根据它在背包中显示详细的数据
		/// </summary>
		/// <param name="item"></param>
		public void SetDetailsWidget(IBagItem item)
		{
			// A null item leaves the panel, the buttons and mBagItemData unchanged.
			if (item == null)
			{
				return;
			}

			//设置背包按钮和星阶升级
			SetDetailsWidgetButton(item);

			// The item is stored after the buttons are set, so the level-up and star-up buttons
			// send this item.
			mDetailsWidgetType = item.ItemType;
			mBagItemData = item;

			// Roles, the two weapon kinds and strategic props each have their own panel, and every
			// other type uses the generic panel.
			switch (mDetailsWidgetType)
			{
				case DataType.Role:
					OpenRoleInfoWidget(item);
					break;
				case DataType.WeaponPri:
				case DataType.WeaponSec:
					OpenWeaponInfoWidget(item);
					break;
				case DataType.StrategicProp:
					OpenStrategicPropInfoWidget(item);
					break;
				// Any type not listed above, such as materials, gets the generic panel.
				default:
					OpenOtherInfo(item);
					break;
			}
			
			// The preview is shown under PrefabName, and OnHide and the level buttons hide it
			// under the same key.
			Singleton<ModelViewer>.Instance.Show(PrefabName, item);
		}

		/// <summary>
		/// 返回背包底包
		/// </summary>
		public void ReturnWndBag()
		{
			// Reactivates the window object and shows the stored item in the preview again when
			// coming back from the level-up or star-up window.
			mWndObject.gameObject.SetActive(true);
			Singleton<ModelViewer>.Instance.Show(PrefabName, mBagItemData);

			//传入的转为角色类型，打开角色信息
			if (mBagItemData.ItemType == DataType.Role)
			{
				// When the cast fails the method returns early, so the list rebuild, the button
				// refresh and the flag reset below are skipped.
				RoleDataEntity roleData = mBagItemData as RoleDataEntity;

				if (roleData == null)
				{
					return;
				}

				if (UpLvSucceedMark || UpStarSucceedMark)
					SetRoleInfo(roleData);
			}
			//传入的转为枪械类型
			else if(mBagItemData.ItemType == DataType.WeaponPri || mBagItemData.ItemType == DataType.WeaponSec)
			{
				// Weapons are redrawn like roles, and only when a level-up or star-up succeeded.
				WeaponDataEntity weaponData = mBagItemData as WeaponDataEntity;

				if (weaponData == null)
				{
					return;
				}

				if (UpLvSucceedMark || UpStarSucceedMark)
					SetWeaponInfo(weaponData);
			}
            // The current tab's rows are rebuilt so that changed levels or stars also show in the
            // grid.
            UpdateItemList(mCurBagButton);
            SetDetailsWidgetButton(mBagItemData);
            // Clearing the flags here keeps a later return without any upgrade from redrawing the
            // stats.
            UpLvSucceedMark = false;
            UpStarSucceedMark = false;
        }
        #endregion
    }
}
