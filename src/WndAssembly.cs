/*
 * Drives an equipment screen with two panels: a player panel with four slot buttons (role, primary
 * weapon, secondary weapon, strategic prop), and a bag panel that lists the chosen slot's items in
 * a looping drag grid, plus a details panel for one item. OnOpen caches every widget by name, and
 * OnShow refills icons and stats from Data.Global and AccountDataManager. A slot click switches to
 * the bag panel, rebuilds the rows from the matching Data.Global.Bag list and moves one shared
 * selection effect onto that slot. SetDetailsWidget and OpenDetailsWidget show a single item, and
 * the Equip button sends an assembly message through UIHelper after recording the intent in
 * mEquipMark. EquipSuccess reads that mark together with mCurBagID/mPreBagID to update icons and
 * grid markers, and ReturnWndAssembly redraws after the upgrade windows opened from here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The Window base supplies the name-based lookups used throughout (Label, Sprite, UWidget,
    /// UButton, Grid, LoopDrag, and Button, which yields the BoxCollider of the named object).
    /// </summary>
    public class WndAssembly : Window<WndAssembly>
    {
        /// <summary>
        /// Also used as the key for every ModelViewer.Show/Hide call, so the preview model shown by
        /// this window is always addressed by this string.
        /// </summary>
        public override string PrefabName
        {
            get { return "WndAssembly"; }
        }

        /// <summary>
        /// Records what the last Equip press asked for, so that EquipSuccess knows whether to mark
        /// the current grid as equipped or clear it. OnShow resets it to EEM_DoNothing, and with
        /// that value EquipSuccess only refreshes the fight point and slot icon.
        /// </summary>
        enum EEquipMark
        {
            EEM_DoNothing = 0,
            EEM_IsEquipped,
            EEM_Discharge,
        };

        /// <summary>
        /// Which of the two main panels is up. WidgetSkip has no case for EWS_ToMainCity, so
        /// passing it changes nothing.
        /// </summary>
        enum EWidgetSkipType
        {
            EWS_ToMainCity = 0,
            EWS_ToPlayerMsg,
            EWS_ToBag,
        };
        /// <summary>
        /// ReturnHandle reads this to decide whether a back action is consumed by leaving the bag
        /// panel.
        /// </summary>
        EWidgetSkipType mCurWidget = EWidgetSkipType.EWS_ToPlayerMsg;

        /// <summary>
        /// Names of the pressed slot button pair: the player-panel button and its bag-panel twin.
        /// Null means none is pressed. ChangeButtonState uses these to release the previous pair,
        /// and ReturnWndAssembly uses mCurBagButton to rebuild the list for the same slot.
        /// </summary>
        string mCurShowButton = null;
        string mCurBagButton = null;

        /// <summary>
        /// Rows handed to the loop drag grid. At most mDisplayCount + 1 are created and then reused
        /// as the grid scrolls. An empty list means no rows are built yet, which makes a slot click
        /// call InitAssemblyItemList instead of UpdateItemList.
        /// </summary>
        List<WindowItem> mAssemblyItemList = new List<WindowItem>();
        UILoopDrag mLoopDragGrid = null;

        /// <summary>
        /// Item type of the item last passed to SetDetailsWidget. Assembly maps it to the avatar
        /// slot that the equip message targets.
        /// </summary>
        DataType mDetailsWidgetType = DataType.None;
        /// <summary>
        /// Root of the details panel. Its activeSelf is the only test used for "details are open",
        /// both in the slot handlers and in Open/CloseDetailsWidget.
        /// </summary>
        UIWidget mDetailsWidget = null;

        /// <summary>
        /// Bag ID and grid of the item shown in the details panel. Both are set together by
        /// SetDetailsWidget and compared in EquipSuccess.
        /// </summary>
        ulong mCurBagID;
        ItemAssemblyGrid mCurAGrid = null;

        /// <summary>
        /// Grid and bag ID that EquipSuccess last marked as equipped, kept so the next successful
        /// equip can un-mark it. Discharge resets them to null and 0.
        /// </summary>
        ulong mPreBagID;
        ItemAssemblyGrid mPreAGrid = null;

        /// <summary>
        /// Item shown in details. It is passed to the upgrade windows and redrawn by
        /// ReturnWndAssembly, which dereferences it, so it must be set before that call.
        /// </summary>
        IBagItem mBagItemData = null;

        //玩家信息界面的UI对象
        UILabel mLabelPlayerName;
        UILabel mLabelPlayerLevel;
        UILabel mLabelUpExp;
        UIProgressBar mProgressBarPlayerExp;

        /// <summary>
        /// Written by InitPlayerInfo and again by EquipSuccess, because equipping changes the fight
        /// point.
        /// </summary>
        UILabel mLabelFight;

        //英雄属性界面的UI对象
        UILabel mLabelCRHp;
        UILabel mLabelCRSpeed;
        UILabel mLabelCRTenacity;
        UILabel mLabelCRHitRate;
        UILabel mLabelCRDodge;
        UILabel mLabelCRRollNum;
        UILabel mLabelCRRollCD;

        //装备详细信息界面的UI对象
        UISprite mSpriteNameBg;
        UISprite mSpriteStar;
        UILabel mLabelName;
        UILabel mLabelCurFightPoint;
        UILabel mLabelLv;

        /// <summary>
        /// Filled by SetWeaponInfo.
        /// </summary>
        UILabel mLabelSWLevel;
        UILabel mLabelSWProperty;
        UILabel mLabelSWAttack;
        UILabel mLabelSWShtSpd;
        UILabel mLabelSWShtDis;
        UILabel mLabelSWButtel;

        /// <summary>
        /// Filled by SetRoleInfo.
        /// </summary>
        UILabel mLabelSRLevel;
        UILabel mLabelSRHp;
        UILabel mLabelSRSpeed;
        UILabel mLabelSREvade;
        UILabel mLabelSRHit;
        UILabel mLabelSRTenacity;

        /// <summary>
        /// Filled by SetStrategicPropInfo.
        /// </summary>
        UILabel mLabelPUseNum;
        UILabel LabelPPeriod;
        UILabel LabelPDescribe;

        /// <summary>
        /// Five slots each: index i matches the children "StarSkill#i", "Label_Describe#i" and
        /// "Label_Active#i". SetWeaponOrRoleStarSkills loops over exactly five, so any buff entries
        /// past the fifth are never shown.
        /// </summary>
        GameObject[] mStarSkills = new GameObject[5];
        UILabel[] mLabelDescribes = new UILabel[5];
        UILabel[] mLabelActives = new UILabel[5];
        UIGrid mGridStarSkill;

        /// <summary>
        /// Text on the Equip button, set per item type by SetDetailsWidgetButton.
        /// </summary>
        UILabel mLabelEquip;
        UIButton mButtonEquip;
        UIButton mButtonUpLv;
        UIButton mButtonUpStar;
        UIButton mButtonBuy;

        /// <summary>
        /// Each collider belongs to the button of the same name. ActionButton switches both, so a
        /// disabled-looking button also stops receiving clicks.
        /// </summary>
        BoxCollider mColliderEquip;
        BoxCollider mColliderUpLv;
        BoxCollider mColliderUpStar;

        /// <summary>
        /// One effect instance that is reparented between slot buttons. It is created on the first
        /// slot click, destroyed in OnClose, and destroyed and nulled in ReturnHandle.
        /// </summary>
        UEffect mSlotButtonSelEffect = null;

        EEquipMark mEquipMark = EEquipMark.EEM_DoNothing;

        //升级升星数据刷新的标志
        bool mUpLvSucceedMark = false;
        bool mUpStarSucceedMark = false;

        /// <summary>
        /// Role background textures keyed by child name, filled in OnOpen and cleared in OnClose.
        /// </summary>
        Dictionary<string, UITexture> mRolePictureHash = new Dictionary<string, UITexture>();

        //得到玩家以前装备的武器的BagID信息
        public ulong PreBagID
        {
            get { return mPreBagID; }
            set { mPreBagID = value; }
        }

        //得到玩家当前装备的武器的BagID信息
        public ulong CurBagID
        {
            get { return mCurBagID; }
            set { mCurBagID = value; }
        }

        //得到玩家以前装备的武器的Grid
        public ItemAssemblyGrid PreAGrid
        {
            get { return mPreAGrid; }
            set { mPreAGrid = value; }
        }

        //得到玩家升级数据刷新的标志
        public bool UpLvSucceedMark
        {
            // ReturnWndAssembly redraws item stats only when this or UpStarSucceedMark is true,
            // then clears both; OnShow clears them as well.
            get { return mUpLvSucceedMark; }
            set { mUpLvSucceedMark = value; }
        }

        //得到玩家升星数据刷新的标志
        public bool UpStarSucceedMark
        {
            get { return mUpStarSucceedMark; }
            set { mUpStarSucceedMark = value; }
        }

        /// <summary>
        /// Resets selection state and resolves every widget by its prefab child name, so renaming a
        /// child breaks the matching lookup. It then hides all role textures except "Background",
        /// shows the player's own texture, and finally hides the bag, prop and details panels.
        /// </summary>
        protected override bool OnOpen()
        {
            mCurShowButton = null;
            mCurBagButton = null;
            mCurAGrid = null;
            mPreAGrid = null;
            mBagItemData = null;

            //初始化控制UI交替变化的对象
            mLoopDragGrid = LoopDrag("LoopDrag_Bag");
            // Cached because its activeSelf decides many branches, whereas other panels are looked
            // up by name on each use.
            mDetailsWidget = UWidget("Widget_RWInfo");


            //初始化玩家信息界面的UI对象
            mLabelPlayerName = Label("Label_PlayerName");
            mLabelPlayerLevel = Label("Label_PlayerLevel");
            mLabelUpExp = Label("Label_UpExp");
            mProgressBarPlayerExp = Progressbar("ProgressBar_PlayerExp");

            mLabelFight = Label("Label_FightPoint");

            //初始化英雄属性界面的UI对象
            mLabelCRHp = Label("Label_CRHp");
            mLabelCRSpeed = Label("Label_CRSpeed");
            mLabelCRTenacity = Label("Label_CRTenacity");
            mLabelCRHitRate = Label("Label_CRHitRate");
            mLabelCRDodge = Label("Label_CRDodge");
            mLabelCRRollNum = Label("Label_CRRollNum");
            mLabelCRRollCD = Label("Label_CRRollCD");

            //初始化装备详细信息界面的UI对象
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
            mGridStarSkill = Grid("Grid_StarSkill");
            // Fills the five star skill slots; the loop index supplies the "#0" to "#4" suffixes.
            for (int i = 0; i < mStarSkills.Length; ++i)
            {
                mStarSkills[i] = Helper.Find(WndObject.transform, "StarSkill#" + i).gameObject;
                mLabelDescribes[i] = Label("Label_Describe#" + i);
                mLabelActives[i] = Label("Label_Active#" + i);
            }

            mLabelEquip = Label("Label_Equip");
            mButtonEquip = UButton("Button_Equip");
            mButtonUpLv = UButton("Button_UpLv");
            mButtonUpStar = UButton("Button_UpStar");
            mButtonBuy = UButton("Button_Buy");
            // The same names are looked up a second time to get their colliders, which
            // ActionButton needs alongside the UIButton.
            mColliderEquip = Button("Button_Equip");
            mColliderUpLv = Button("Button_UpLv");
            mColliderUpStar = Button("Button_UpStar");

            //初始化玩家角色的贴图
            Transform transform = Helper.Find(mWndObject.transform, "BackGroundRole");
            // Passing true includes inactive children, so textures hidden during a previous open
            // are found again.
            UITexture[] arrTexture = transform.GetComponentsInChildren<UITexture>(true);
            for (int i = 0; i < arrTexture.Length; ++i)
            {
                // The "Background" texture is left out of the dictionary, so SetBackGroundPicture
                // never hides it.
                if (arrTexture[i].name != "Background")
                {
                    // Keys are the child texture names; SetBackGroundPicture looks them up as
                    // "Texture_" + ResID, so a role texture must be named that way. Add throws on
                    // a duplicate name; OnClose clears the dictionary for the next open.
                    mRolePictureHash.Add(arrTexture[i].name, arrTexture[i]);
                    arrTexture[i].gameObject.SetActive(false);
                }
            }
            // Shows the role texture named "Texture_" plus the player's ResID.
            SetBackGroundPicture(Data.Global.Player.ResID, Data.Global.Player.BgPicture);

            // Runs last so the window always starts on the player panel with the bag and details
            // panels hidden.
            InitWidget();
            return true;
        }

        protected override bool OnClose()
        {
            // Clearing here lets the next OnOpen Add the same texture names again without a
            // duplicate-key exception.
            mRolePictureHash.Clear();
            DestroyItemList();
            if (mSlotButtonSelEffect != null)
            {
                UEffectManager.Instance.DestroyEffect(mSlotButtonSelEffect);
            }
            return true;
        }

        /// <summary>
        /// Hides the preview model and tears down every row and the drag grid. Because
        /// mAssemblyItemList ends up empty, the next slot click rebuilds through
        /// InitAssemblyItemList.
        /// </summary>
        protected override bool OnHide()
        {
            ModelViewer.Instance.Hide(PrefabName);
            DestroyItemList();
            mLoopDragGrid.Destroy();
            mCurShowButton = null;
            mCurBagButton = null;

            mCurAGrid = null;
            mPreAGrid = null;
            mBagItemData = null;
            return true;
        }

        /// <summary>
        /// Refreshes icons, player stats and role stats from global data each time the window is
        /// shown. It then drops any stale equip intent and upgrade flags so a later EquipSuccess or
        /// ReturnWndAssembly does not act on them.
        /// </summary>
        protected override bool OnShow()
        {
            InitIcon();
            InitPlayerInfo();
            InitCurRoleInfo();

            mEquipMark = EEquipMark.EEM_DoNothing;
            mUpLvSucceedMark = false;
            mUpStarSucceedMark = false;
            return true;
        }

        /// <summary>
        /// Each slot case accepts two names: the first is the player-panel button and the second
        /// its bag-panel twin, as ChangeButtonState treats the second as the bag button. Clicking
        /// either one switches to the bag panel, presses both, builds or rebuilds the rows for that
        /// slot, and moves the selection effect onto the player-panel button.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            AudioManager.Instance.Play("Audio_EquipmentCommon_Button");
            switch (go.name)
            {
                case "Button_Head":
                case "Button_Role":
                    {
                        WidgetSkip(EWidgetSkipType.EWS_ToBag);
                        ChangeButtonState("Button_Head", "Button_Role");

                        // Either way, the rows end up built from the clicked slot's bag list;
                        // UpdateItemList first destroys the rows of the previous slot.
                        if (mAssemblyItemList.Count <= 0)
                        {
                            InitAssemblyItemList(go.name);
                        }
                        else
                        {
                            UpdateItemList(go.name);
                        }

                        // After the first slot click the same effect object is only reparented, so
                        // it is never played twice at once.
                        if (mSlotButtonSelEffect != null)
                        {
                            AddUIEffect(mSlotButtonSelEffect, Button("Button_Head").gameObject);
                        }
                        else
                        {
                            mSlotButtonSelEffect = PlayUIEffect("fx_ui_wuqixuanzhongkuang", Button("Button_Head").gameObject);
                        }

                        break;
                    }
                case "Button_Primary":
                case "Button_Pri":
                    {
                        WidgetSkip(EWidgetSkipType.EWS_ToBag);
                        ChangeButtonState("Button_Primary", "Button_Pri");

                        if (mAssemblyItemList.Count <= 0)
                        {
                            InitAssemblyItemList(go.name);
                        }
                        else
                        {
                            UpdateItemList(go.name);
                        }
                        
                        if (mSlotButtonSelEffect != null)
                        {
                            AddUIEffect(mSlotButtonSelEffect, Button("Button_Primary").gameObject);
                        }
                        else
                        {
                            mSlotButtonSelEffect = PlayUIEffect("fx_ui_wuqixuanzhongkuang", Button("Button_Primary").gameObject);
                        }

                        // The first argument is false here and true in Assembly. The last argument
                        // is false when the details panel is already open and true otherwise. The
                        // role slot sends no such message.
                        if (mDetailsWidget.gameObject.activeSelf)
                        {
                            UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI, Data.Global.PriWeapon.BagID, false);
                        }
                        else
                        {
                            UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI, Data.Global.PriWeapon.BagID, true);
                        }
                        break;
                    }
                case "Button_Secondary":
                case "Button_Sec":
                    {
                        WidgetSkip(EWidgetSkipType.EWS_ToBag);
                        ChangeButtonState("Button_Secondary", "Button_Sec");
                        if (mAssemblyItemList.Count <= 0)
                        {
                            InitAssemblyItemList(go.name);
                        }
                        else
                        {
                            UpdateItemList(go.name);
                        }

                        if (mSlotButtonSelEffect != null)
                        {
                            AddUIEffect(mSlotButtonSelEffect, Button("Button_Secondary").gameObject);
                        }
                        else
                        {
                            mSlotButtonSelEffect = PlayUIEffect("fx_ui_wuqixuanzhongkuang", Button("Button_Secondary").gameObject);
                        }

                        if (mDetailsWidget.gameObject.activeSelf)
                        {
                            UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC, Data.Global.SecWeapon.BagID, false);
                        }
                        else
                        {
                            UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC, Data.Global.SecWeapon.BagID, true);
                        }
                        break;
                    }
                case "Button_Prop":
                case "Button_Pro":
                    {
                        WidgetSkip(EWidgetSkipType.EWS_ToBag);
                        ChangeButtonState("Button_Prop", "Button_Pro");
                        if (mAssemblyItemList.Count <= 0)
                        {
                            InitAssemblyItemList(go.name);
                        }
                        else
                        {
                            UpdateItemList(go.name);
                        }

                        if (mSlotButtonSelEffect != null)
                        {
                            AddUIEffect(mSlotButtonSelEffect, Button("Button_Prop").gameObject);
                        }
                        else
                        {
                            mSlotButtonSelEffect = PlayUIEffect("fx_ui_wuqixuanzhongkuang", Button("Button_Prop").gameObject);
                        }

                        // The prop slot can be empty, and then no message is sent because there is
                        // no bag ID to pass.
                        if (Data.Global.StrategicProp != null)
                        {
                            if (mDetailsWidget.gameObject.activeSelf)
                            {
                                UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP, Data.Global.StrategicProp.BagID, false);
                            }
                            else
                            {
                                UIHelper.SendUIMsgAssmbly(false, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP, Data.Global.StrategicProp.BagID, true);
                            }
                        }                        
                        break;
                    }
                case "Button_Close":
                    {
                        CloseDetailsWidget();
                        break;
                    }
                case "Button_Equip":
                    {
                        // Equip and unequip share one button: an equipped grid is discharged, any
                        // other is equipped. The details panel closes right after the message is
                        // sent.
                        Assembly(mCurAGrid.IsEquipped ? EEquipMark.EEM_Discharge : EEquipMark.EEM_IsEquipped);
                        CloseDetailsWidget();
                        break;
                    }
                case "Button_UpLv":
                    {
                        // The model is hidden before the upgrade window opens. The item and this
                        // window's name go with the open message, and ReturnWndAssembly later
                        // shows the model again.
                        ModelViewer.Instance.Hide(PrefabName);
                        UIHelper.SendUIMsgOpenWnd("WndUpLevel", mBagItemData, "WndAssembly");
                        break;
                    }
                case "Button_UpStar":
                    {
                        ModelViewer.Instance.Hide(PrefabName);
                        UIHelper.SendUIMsgOpenWnd("WndUpStar", mBagItemData, "WndAssembly");
                        break;
                    }
                // The Buy button has no action here.
                case "Button_Buy":
                    {
                        
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Only hides the three panels and sets the state. Widget_Player is not shown here, so its
        /// visibility is whatever the prefab gives it.
        /// </summary>
        void InitWidget()
        {
            mCurWidget = EWidgetSkipType.EWS_ToPlayerMsg;

            string[] str = { "Widget_Bag", "Widget_Prop", "Widget_RWInfo" };
            for (int i = 0; i < str.Length; i++ )
            {
                UIWidget uw = UWidget(str[i]);
                // A panel missing from the prefab is skipped.
                if (uw)
                {
                    uw.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Going back to the player panel also releases the pressed slot buttons and closes
        /// details, which hides the model. Going to the bag panel only swaps the panels; the caller
        /// sets the button state.
        /// </summary>
        void WidgetSkip(EWidgetSkipType ewst)
        {
            switch (ewst)
            {
                case EWidgetSkipType.EWS_ToPlayerMsg:
                    {
                        HideWidget("Widget_Bag");
                        ShowWidget("Widget_Player");

                        mCurWidget = EWidgetSkipType.EWS_ToPlayerMsg;

                        ChangeButtonState();
                        CloseDetailsWidget();
                        break;
                    }
                case EWidgetSkipType.EWS_ToBag:
                    {
                        HideWidget("Widget_Player");
                        ShowWidget("Widget_Bag");

                        mCurWidget = EWidgetSkipType.EWS_ToBag;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Changes the active state only when it differs and returns the widget, which may be null;
        /// the callers here ignore the result.
        /// </summary>
        UIWidget ShowWidget(string str)
        {
            UIWidget uw = UWidget(str);
            if (uw != null)
            {
                if (!uw.gameObject.activeSelf)
                {
                    uw.gameObject.SetActive(true);
                }
            }
            return uw;
        }

        UIWidget HideWidget(string str)
        {
            UIWidget uw = UWidget(str);
            if (uw != null)
            {
                if (uw.gameObject.activeSelf)
                {
                    uw.gameObject.SetActive(false);
                }
            }
            return uw;
        }

        /// <summary>
        /// Releases both remembered buttons and forgets them, so the next press releases nothing.
        /// </summary>
        void ChangeButtonState()
        {
            ChangeButtonState(mCurShowButton, false, false);
            ChangeButtonState(mCurBagButton, false, true);

            mCurShowButton = null;
            mCurBagButton = null;
        }

        /// <summary>
        /// Presses the new pair before releasing the remembered pair. If both pairs are the same,
        /// the buttons therefore end up released. Pressed buttons have their colliders off, which
        /// prevents clicking the same pair again through the UI.
        /// </summary>
        void ChangeButtonState(string showButton, string bagButton)
        {
            ChangeButtonState(showButton, true, false);
            ChangeButtonState(bagButton, true, true);

            ChangeButtonState(mCurShowButton, false, false);
            ChangeButtonState(mCurBagButton, false, true);

            mCurShowButton = showButton;
            mCurBagButton = bagButton;
        }

        /// <summary>
        /// A null or empty name, or a missing UIButton or collider, does nothing. Pressing turns
        /// the collider off; releasing turns it back on. Only bag buttons get a fixed sprite for
        /// all four states, so player-panel buttons keep their item icons.
        /// </summary>
        void ChangeButtonState(string buttonStr, bool isClicked, bool isBagButton)
        {
            if (string.IsNullOrEmpty(buttonStr))
            {
                return;
            }

            UIButton uButton = UButton(buttonStr);
            BoxCollider boxCollider = Button(buttonStr);

            if (uButton == null || boxCollider == null)
            {
                return;
            }

            if (isClicked)
            {
                boxCollider.enabled = false;

                if (isBagButton)
                {
                    uButton.pixelSnap = true;
                    uButton.normalSprite = uButton.hoverSprite = uButton.pressedSprite = uButton.disabledSprite = "ui_bb_qy_2";
                }
            }
            else
            {
                boxCollider.enabled = true;

                if(isBagButton)
                {
                    uButton.pixelSnap = true;
                    uButton.normalSprite = uButton.hoverSprite = uButton.pressedSprite = uButton.disabledSprite = "ui_bb_qy_1";
                }
            }

        }

        /// <summary>
        /// Row count is the ceiling of items per row. For example, 10 items with gridNum 4 gives 10
        /// / 4 = 2 plus 1 for the remainder of 2, so 3 rows. Only mDisplayCount + 1 row objects are
        /// created, each given the full list and its row index, while Init receives the full row
        /// count so scrolling can reuse them. All callers pass 4, and an empty list gives 0 rows.
        /// </summary>
        void CreateItemsOnData(int gridNum, List<IBagItem> dataSource)
        {
            int num = dataSource.Count / gridNum + ((dataSource.Count % gridNum == 0) ? 0 : 1);
            for (int i = 0; i < num; ++i)
            {
                if (i >= mLoopDragGrid.mDisplayCount + 1) break;
                ItemAssembly ia = new ItemAssembly(this, mLoopDragGrid.gameObject, null, gridNum, dataSource, i);
                mAssemblyItemList.Add(ia);
            }

            mLoopDragGrid.Init(mAssemblyItemList, num);
            // Assigned on every build so that reused rows are refilled through
            // AssemblyItemDragChange.
            mLoopDragGrid.onItemDragChange = AssemblyItemDragChange;
        }

        /// <summary>
        /// Maps either name of a slot pair to its bag list. Any other name, including a null
        /// mCurBagButton, falls to default and creates no rows.
        /// </summary>
        void InitAssemblyItemList(string str)
        {
            switch (str)
            {
                case "Button_Head":
                case "Button_Role":
                    {
                        CreateItemsOnData(4, Data.Global.Bag.Roles);
                        break;
                    }
                case "Button_Primary":
                case "Button_Pri":
                    {
                        CreateItemsOnData(4, Data.Global.Bag.PriWeapons);
                        break;
                    }
                case "Button_Secondary":
                case "Button_Sec":
                    {
                        CreateItemsOnData(4, Data.Global.Bag.SecWeapons);
                        break;
                    }
                case "Button_Prop":
                case "Button_Pro":
                    {
                        //数据源
                        CreateItemsOnData(4, Data.Global.Bag.StrategicProps);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// The old rows and the drag grid are destroyed before rebuilding, so rows from the
        /// previous list do not remain under the grid.
        /// </summary>
        void UpdateItemList(string str)
        {
            DestroyItemList();
            mLoopDragGrid.Destroy();
            InitAssemblyItemList(str);
        }

        void DestroyItemList()
        {
            for (int i = 0; i < mAssemblyItemList.Count; ++i)
            {
                mAssemblyItemList[i].Destroy();
            }
            mAssemblyItemList.Clear();
        }

        /// <summary>
        /// When no strategic prop is equipped, the prop button gets a one-space sprite name instead
        /// of an icon.
        /// </summary>
        void InitIcon()
        {
            ChangeIcon("Button_Head", Data.Global.Player.AvatarIcon, true);
            ChangeIcon("Button_Primary", Data.Global.PriWeapon.BagIcon, true);
            ChangeIcon("Button_Secondary", Data.Global.SecWeapon.BagIcon, true);
            if (Data.Global.StrategicProp != null)
            {
                ChangeIcon("Button_Prop", Data.Global.StrategicProp.BagIcon, true);
            }
            else
            {
                ChangeIcon("Button_Prop", " ", true);
            }
        }

        /// <summary>
        /// The bar shows progress within the current level: (Exp - ExpToPreLevel) / (ExpToNextLevel
        /// - ExpToPreLevel), computed in float so it is not truncated. For example, pre 100, next
        /// 300 and exp 150 give 50 / 200 = 0.25. The Up Exp label shows ExpToNextLevel itself, not
        /// the remaining gap.
        /// </summary>
        void InitPlayerInfo()
        {
            mLabelPlayerName.text = AccountDataManager.Instance.Name;
            mLabelPlayerLevel.text = AccountDataManager.Instance.Level.ToString();
            mLabelUpExp.text = AccountDataManager.Instance.ExpToNextLevel.ToString();
            mProgressBarPlayerExp.value = (float)(AccountDataManager.Instance.Exp - AccountDataManager.Instance.ExpToPreLevel) / (float)(AccountDataManager.Instance.ExpToNextLevel - AccountDataManager.Instance.ExpToPreLevel);

            mLabelFight.text = AccountDataManager.Instance.FightPoint.ToString();
        }

        /// <summary>
        /// The roll count and roll cooldown texts come from constants here rather than from player
        /// data.
        /// </summary>
        void InitCurRoleInfo()
        {
            mLabelCRHp.text = Data.Global.Player.MaxHp.ToString();
            mLabelCRSpeed.text = Data.Global.Player.MoveSpeed.ToString();
            mLabelCRTenacity.text = Data.Global.Player.Tenacity.ToString();
            mLabelCRHitRate.text = Data.Global.Player.Hit.ToString();
            mLabelCRDodge.text = Data.Global.Player.Evade.ToString();
            mLabelCRRollNum.text = "3";
            mLabelCRRollCD.text = "2 秒";
        }

        /// <summary>
        /// Stores the mark for EquipSuccess, then sends the message for the slot matching
        /// mDetailsWidgetType. Equip sends mCurBagID and discharge sends 0; for example,
        /// discharging a primary weapon sends (true, ITEM_SLOT_WEAPON_PRI, 0, true). An unknown
        /// type sends nothing, but the mark is still set.
        /// </summary>
        void Assembly(EEquipMark equipMark)
        {
            mEquipMark = equipMark;

            ulong bagID = (mEquipMark == EEquipMark.EEM_IsEquipped) ? mCurBagID : 0;
            switch (mDetailsWidgetType)
            {
                case DataType.Role:
                    UIHelper.SendUIMsgAssmbly(true, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_ROLE, bagID, true);
                    break;
                case DataType.WeaponPri:
                    UIHelper.SendUIMsgAssmbly(true, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI, bagID, true);
                    break;
                case DataType.WeaponSec:
                    UIHelper.SendUIMsgAssmbly(true, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC, bagID, true);
                    break;
                case DataType.StrategicProp:
                    UIHelper.SendUIMsgAssmbly(true, VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP, bagID, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates a new effect instance on the target. AddUIEffect below only reparents one that
        /// already exists.
        /// </summary>
        UEffect PlayUIEffect(string effectStr, GameObject targetObj)
        {
            return UEffectManager.Instance.PlayEffect(effectStr, targetObj);
        }

        void AddUIEffect(UEffect effect, GameObject targetObj)
        {
            Helper.AddChild(effect.gameObject, targetObj);
        }

        #region DetailsInfos

        /// <summary>
        /// Prop layout hides the upgrade buttons and places Buy at x -110 and Equip at x 110. Other
        /// layouts hide Buy and place Equip alone at x 165. All positions use y -237.
        /// </summary>
        void ShowOrHideButtons(bool isPropDWidget)
        {
            if (isPropDWidget)
            {
                mButtonUpLv.gameObject.SetActive(false);
                mButtonUpStar.gameObject.SetActive(false);
                mButtonBuy.gameObject.SetActive(true);
                mButtonBuy.transform.localPosition = new Vector3(-110.0f, -237.0f, 0.0f);
                mButtonEquip.transform.localPosition = new Vector3(110.0f, -237.0f, 0.0f);
            }
            else
            {
                mButtonUpLv.gameObject.SetActive(true);
                mButtonUpStar.gameObject.SetActive(true);
                mButtonBuy.gameObject.SetActive(false);
                mButtonEquip.transform.localPosition = new Vector3(165.0f, -237.0f, 0.0f);
            }
        }

        /// <summary>
        /// Level comes before star, so at most one upgrade button is enabled. For example, level 10
        /// of 20 enables UpLv only; level 20 of 20 with stars 2 of 5 enables UpStar only; when both
        /// are at their limits, both are disabled.
        /// </summary>
        void ActionButtonBasedOnLevel(uint curLv, uint maxLv, uint curStar, uint maxStar)
        {
            if (curLv < maxLv)
            {
                ActionButton(mButtonUpLv, mColliderUpLv, true);
                ActionButton(mButtonUpStar, mColliderUpStar, false);
            }
            else
            {
                ActionButton(mButtonUpLv, mColliderUpLv, false);
                if (curStar < maxStar)
                {
                    ActionButton(mButtonUpStar, mColliderUpStar, true);
                }
                else
                {
                    ActionButton(mButtonUpStar, mColliderUpStar, false);
                }
            }
        }

        /// <summary>
        /// The second SetState argument applies the visual state immediately. The collider is
        /// switched along with it so a disabled button also ignores clicks.
        /// </summary>
        void ActionButton(UIButton uButton, BoxCollider bCollider, bool active)
        {
            uButton.enabled = active;
            uButton.SetState((active) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            bCollider.enabled = active;
        }

        /// <summary>
        /// A slot past the end of buffList is hidden; an empty list gives Count - 1 = -1 and hides
        /// all five. A slot counts as reached when i + 1 &lt;= curStarLv. For example, curStarLv 2
        /// with 4 buffs gives slots 0 and 1 "(已激活)", slots 2 and 3 "(未激活)", and hides slot 4.
        /// </summary>
        void SetWeaponOrRoleStarSkills(uint curStarLv, List<string> buffList)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (i > buffList.Count - 1)
                {
                    mStarSkills[i].SetActive(false);
                }
                else
                {
                    mStarSkills[i].SetActive(true);
                    mLabelDescribes[i].text = buffList[i];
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
        }

        /// <summary>
        /// The name background sprite uses Quality + 1 as its suffix, and the star sprite uses
        /// StarLevel.
        /// </summary>
        void SetWeaponInfo(WeaponDataEntity entity)
        {
            //显示的内容
            mLabelName.text = entity.Name;
            mLabelCurFightPoint.text = "战力." + entity.FightPoint.ToString();
            mLabelLv.text = "Lv." + entity.CurrentShowLevel.ToString();
            mSpriteNameBg.spriteName = "ui_zp_name_" + ((int)(entity.Quality + 1)).ToString();
            mSpriteStar.gameObject.SetActive(true);
            mSpriteStar.spriteName = "ui_zp_wq_xj_" + entity.StarLevel.ToString();
            mSpriteStar.MakePixelPerfect();
            mLabelSWLevel.text = entity.CurrentShowLevel.ToString() + '/' + entity.CurrentShowLevelLimit.ToString();
            mLabelSWShtSpd.text = entity.ShootSpeed.ToString();
            mLabelSWShtDis.text = entity.ShootDist.ToString();
            mLabelSWButtel.text = entity.MaxMagazineNum.ToString();

            string[] strTypes = { "物", "火", "冰", "电" };
            uint[] uiDatas = { entity.PhysicalAttack, entity.FireAttack, entity.IceAttack, entity.ThunderAttack};

            // Shows the largest of the four attack values with its matching type text. Because >=
            // is used, ties go to the later entry. For example, 50, 80, 80, 10 moves temp to 1 and
            // then 2, showing 80 with the third type text.
            int temp = 0;
            for (int i = 1; i < 4; ++i)
            {
                if (uiDatas[i] >= uiDatas[temp])
                {
                    temp = i;
                }
            }
            mLabelSWAttack.text = uiDatas[temp].ToString();
            mLabelSWProperty.text = strTypes[temp];

            SetWeaponOrRoleStarSkills(entity.StarLevel, entity.BuffInfoOfMaxStarLevel);
        }

        /// <summary>
        /// A non-weapon item returns before any panel changes. Otherwise the weapon panel and star
        /// skills are shown, and the role, prop and prop description panels are hidden.
        /// </summary>
        void OpenWeaponInfoWidget(IBagItem item)
        {
            WeaponDataEntity entity = item as WeaponDataEntity; 
            if (entity == null)
            {
                return;
            }

            ShowWidget("Widget_WInfo");
            HideWidget("Widget_RInfo");
            HideWidget("Widget_PInfo");

            ShowWidget("Widget_StarSkills");
            HideWidget("Widget_PropDescribe");

            SetWeaponInfo(entity);
        }

        void SetRoleInfo(RoleDataEntity entity)
        {
            //显示的内容
            mLabelName.text = entity.Name;
            mLabelCurFightPoint.text = "战力." + entity.FightPoint.ToString();
            mLabelLv.text = "Lv." + entity.CurrentShowLevel.ToString();
            mSpriteNameBg.spriteName = "ui_zp_name_" + ((int)(entity.Quality + 1)).ToString();
            mSpriteStar.gameObject.SetActive(true);
            mSpriteStar.spriteName = "ui_zp_wq_xj_" + entity.StarLevel.ToString();
            mSpriteStar.MakePixelPerfect();
            mLabelSRLevel.text = entity.CurrentShowLevel.ToString() + '/' + entity.CurrentShowLevelLimit.ToString();
            mLabelSRHp.text = entity.MaxHp.ToString();
            mLabelSRSpeed.text = entity.MoveSpeed.ToString();
            mLabelSREvade.text = entity.Evade.ToString();
            mLabelSRHit.text = entity.Hit.ToString();
            mLabelSRTenacity.text = entity.Tenacity.ToString();

            SetWeaponOrRoleStarSkills(entity.StarLevel, entity.BuffInfoOfMaxStarLevel);
        }

        /// <summary>
        /// Same pattern as OpenWeaponInfoWidget: the role panel and star skills are shown, and the
        /// other info panels and the prop description are hidden.
        /// </summary>
        void OpenRoleInfoWidget(IBagItem item)
        {
            RoleDataEntity entity = item as RoleDataEntity;
            if (entity == null)
            {
                return;
            }

            ShowWidget("Widget_RInfo");
            HideWidget("Widget_WInfo");
            HideWidget("Widget_PInfo");

            ShowWidget("Widget_StarSkills");
            HideWidget("Widget_PropDescribe");

            SetRoleInfo(entity);
        }

        /// <summary>
        /// Props have no fight point, level or star, so those labels are set to a space and the
        /// star sprite is hidden; the caller hides the star skill section.
        /// </summary>
        void SetStrategicPropInfo(StrategicPropDataEntity entity)
        {
            mLabelName.text = entity.Name;
            mLabelCurFightPoint.text = " ";
            mLabelLv.text = " ";
            mSpriteNameBg.spriteName = "ui_zp_name_" + ((int)(entity.Quality + 1)).ToString();
            mSpriteStar.gameObject.SetActive(false);

            mLabelPUseNum.text = entity.NumberOfUse.ToString();
            LabelPPeriod.text = entity.ValidTime.ToString();
            LabelPDescribe.text = entity.Description;
        }

        /// <summary>
        /// Shows the prop panel and description and hides the weapon, role and star skill sections;
        /// a non-prop item returns before any change.
        /// </summary>
        void OpenStrategicPropInfoWidget(IBagItem item)
        {
            StrategicPropDataEntity entity = item as StrategicPropDataEntity;
            if (entity == null)
            {
                return;
            }

            ShowWidget("Widget_PInfo");
            HideWidget("Widget_WInfo");
            HideWidget("Widget_RInfo");

            ShowWidget("Widget_PropDescribe");
            HideWidget("Widget_StarSkills");

            SetStrategicPropInfo(entity);
        }

        /// <summary>
        /// Sets the Equip button text and enabled state from whether the item is already in use. A
        /// role already in use gets a disabled button. A weapon in either weapon slot stays enabled
        /// so it can be unequipped. A prop already in use is disabled. A failed cast returns
        /// without changing any button.
        /// </summary>
        void SetDetailsWidgetButton(IBagItem item)
        {
            switch (item.ItemType)
            {
                case DataType.Role:
                    {
                        RoleDataEntity role = item as RoleDataEntity;

                        if (role == null)
                        {
                            return;
                        }

                        if (role.BagID == Data.Global.Player.BagID)
                        {
                            mLabelEquip.text = "上阵中";
                            ActionButton(mButtonEquip, mColliderEquip, false);
                        }
                        else
                        {
                            mLabelEquip.text = "上 阵";
                            ActionButton(mButtonEquip, mColliderEquip, true);
                        }
                        ShowOrHideButtons(false);
                        ActionButtonBasedOnLevel(role.CurrentShowLevel, role.CurrentShowLevelLimit, role.CurrentStarLevel, role.CurrentStarLevelLimit);
                        break;
                    }
                case DataType.WeaponPri:
                case DataType.WeaponSec:
                    {
                        WeaponDataEntity weapon = item as WeaponDataEntity;

                        if (weapon == null)
                        {
                            return;
                        }

                        // Compared against both weapon slots, so a weapon equipped in the other
                        // slot also shows the unequip text.
                        if (weapon.BagID == Data.Global.PriWeapon.BagID || weapon.BagID == Data.Global.SecWeapon.BagID)
                        {
                            mLabelEquip.text = "卸 下";
                        }
                        else
                        {
                            mLabelEquip.text = "装 备";
                        }

                        ActionButton(mButtonEquip, mColliderEquip, true);
                        ShowOrHideButtons(false);
                        ActionButtonBasedOnLevel(weapon.CurrentShowLevel, weapon.CurrentShowLevelLimit, weapon.CurrentStarLevel, weapon.CurrentStarLevelLimit);
                        break;
                    }
                case DataType.StrategicProp:
                    {
                        StrategicPropDataEntity prop = item as StrategicPropDataEntity;
                        if (prop == null)
                        {
                            return;
                        }

                        ActionButton(mButtonEquip, mColliderEquip, false);
                        if (Data.Global.StrategicProp != null && prop.BagID == Data.Global.StrategicProp.BagID)
                        {
                            mLabelEquip.text = "装备中";
                            ActionButton(mButtonEquip, mColliderEquip, false);
                        }
                        else
                        {
                            mLabelEquip.text = "装 备";
                            ActionButton(mButtonEquip, mColliderEquip, true);
                        }

                        ShowOrHideButtons(true);
                        break;
                    }
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Returns true with no change when the player panel is already showing. Otherwise it hides
        /// the model, goes back to the player panel (which releases the buttons and closes
        /// details), and destroys the selection effect. Nulling it makes the next slot click play a
        /// fresh one. In that case it returns false.
        /// </summary>
        public bool ReturnHandle()
        {
            if (mCurWidget == EWidgetSkipType.EWS_ToPlayerMsg)
            {
                return true;
            }

            ModelViewer.Instance.Hide(PrefabName);
            WidgetSkip(EWidgetSkipType.EWS_ToPlayerMsg);
            UEffectManager.Instance.DestroyEffect(mSlotButtonSelEffect);
            mSlotButtonSelEffect = null;
            return false;
        }

        /// <summary>
        /// Loop drag callback: a reused row is refilled with the items of its new data index. Items
        /// that are not ItemAssembly are ignored.
        /// </summary>
        public void AssemblyItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemAssembly ia = item as ItemAssembly;
            if (ia == null)
            {
                return;
            }
            ia.ResetItemBag(dataIndex);
        }

        /// <summary>
        /// For buttons, all four state sprites are set so the icon does not change on hover or
        /// press, and isSnap sets pixelSnap. For plain sprites, isSnap calls MakePixelPerfect. A
        /// missing widget is ignored. Every call in this class passes isButton true.
        /// </summary>
        public void ChangeIcon(string str, string spriteName, bool isButton = true, bool isSnap = false)
        {
            if (isButton)
            {
                UIButton uButton = UButton(str);
                if (uButton != null)
                {
                    if (isSnap)
                    {
                        uButton.pixelSnap = true;
                    }
                    uButton.normalSprite = uButton.hoverSprite = uButton.pressedSprite = uButton.disabledSprite = spriteName;
                }
            }
            else
            {
                UISprite uSprite = Sprite(str);
                if (uSprite != null)
                {
                    uSprite.spriteName = spriteName;
                    if (isSnap)
                    {
                        uSprite.MakePixelPerfect();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if details are already open. Otherwise it hides Widget_Show, announces the
        /// change through SendUIMsgAssmblyDetailed(true), then shows the panel; CloseDetailsWidget
        /// mirrors these steps.
        /// </summary>
        public void OpenDetailsWidget()
        {
            if (mDetailsWidget.gameObject.activeSelf)
            {
                return;
            }

            HideWidget("Widget_Show");
            UIHelper.SendUIMsgAssmblyDetailed(true);
            ShowWidget("Widget_RWInfo");
        }

        /// <summary>
        /// Does nothing if details are already closed; closing also hides the preview model.
        /// </summary>
        public void CloseDetailsWidget()
        {
            if (!mDetailsWidget.gameObject.activeSelf)
            {
                return;
            }

            ModelViewer.Instance.Hide(PrefabName);
            HideWidget("Widget_RWInfo");
            UIHelper.SendUIMsgAssmblyDetailed(false);
            ShowWidget("Widget_Show");
        }

        /// <summary>
        /// Null input is ignored. The buttons are set first from global equip state, then the grid,
        /// type, bag ID and item are stored for Assembly, EquipSuccess and the upgrade windows, the
        /// info panel is filled, and the model is shown. Making the details panel visible is left
        /// to OpenDetailsWidget.
        /// </summary>
        public void SetDetailsWidget(ItemAssemblyGrid iag, IBagItem item)
        {
            if (item == null || iag == null)
            {
                return;
            }
            SetDetailsWidgetButton(item);
            mCurAGrid = iag;

            mDetailsWidgetType = item.ItemType;
            mCurBagID = item.BagID;
            mBagItemData = item;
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
                default:
                    break;
            }
            ModelViewer.Instance.Show(PrefabName, item);
        }

        /// <summary>
        /// Refreshes the fight point and the icon of the given slot from global data, then updates
        /// grid markers according to mEquipMark. The BagID checks skip a grid object that now shows
        /// a different item.
        /// </summary>
        public void EquipSuccess(VALLANIA.AVATAR_ITEM_SLOT itemSlot)
        {
            mLabelFight.text = AccountDataManager.Instance.FightPoint.ToString();

            switch (itemSlot)
            {
                case VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_ROLE:
                    {
                        ChangeIcon("Button_Head", Data.Global.Player.AvatarIcon, true);
                        break;
                    }
                case VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI:
                    {
                        ChangeIcon("Button_Primary", Data.Global.PriWeapon.BagIcon, true);
                        break;
                    }
                case VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC:
                    {
                        ChangeIcon("Button_Secondary", Data.Global.SecWeapon.BagIcon, true);
                        break;
                    }
                case VALLANIA.AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP:
                    {
                        ChangeIcon("Button_Prop", Data.Global.StrategicProp.BagIcon, true);
                        break;
                    }
                default:
                    break;
            }

            // On equip, the previously marked grid is cleared first so only one grid stays marked;
            // the current grid is then marked and remembered as the previous one.
            if (mEquipMark == EEquipMark.EEM_IsEquipped)
            {
                if (mPreAGrid != null && mPreAGrid.BagID == mPreBagID)
                {
                    mPreAGrid.Disboard();
                }

                if (mCurAGrid != null && mCurAGrid.BagID == mCurBagID)
                {
                    mCurAGrid.Equip();
                    mPreAGrid = mCurAGrid;
                    mPreBagID = mCurBagID;
                }
            }
            else if (mEquipMark == EEquipMark.EEM_Discharge)
            {
                // On discharge, both the current and previous grid references and bag IDs are
                // reset because nothing in this slot is marked anymore.
                if (mCurAGrid != null && mCurAGrid.BagID == mCurBagID)
                {
                    mCurAGrid.Disboard();
                    mPreAGrid = mCurAGrid = null;
                    mPreBagID = mCurBagID = 0;
                }
            }
        }

        /// <summary>
        /// Reactivates the window and shows the model for mBagItemData. Role and weapon stats are
        /// redrawn only if an upgrade flag is set; props are never redrawn. A failed cast returns
        /// early and skips the rest. Otherwise the buttons are refreshed from the item's current
        /// levels, the rows for the remembered slot are rebuilt, and both flags are cleared.
        /// </summary>
        public void ReturnWndAssembly()
        {
            mWndObject.gameObject.SetActive(true);
            ModelViewer.Instance.Show(PrefabName, mBagItemData);
            if (mBagItemData.ItemType == DataType.Role)
            {
                RoleDataEntity role = mBagItemData as RoleDataEntity;
                if (role == null)
                {
                    return;
                }
                if (mUpLvSucceedMark || mUpStarSucceedMark)
                {
                    SetRoleInfo(role);
                }
            }
            else if (mBagItemData.ItemType == DataType.WeaponPri || mBagItemData.ItemType == DataType.WeaponSec)
            {
                WeaponDataEntity weapon = mBagItemData as WeaponDataEntity;
                if (weapon == null)
                {
                    return;
                }
                if (mUpLvSucceedMark || mUpStarSucceedMark)
                {
                    SetWeaponInfo(weapon);
                }
            }
            SetDetailsWidgetButton(mBagItemData);
            UpdateItemList(mCurBagButton);
            mUpLvSucceedMark = false;
            mUpStarSucceedMark = false;
        }

        /// <summary>
        /// Hides every role texture, then shows the one named "Texture_" plus resID. The dictionary
        /// indexer throws KeyNotFoundException when no texture has that name.
        /// </summary>
        public void SetBackGroundPicture(string resID, string pic)
        {
            foreach (KeyValuePair<string, UITexture> pair in mRolePictureHash)
            {
                pair.Value.gameObject.SetActive(false);
            }

            UITexture texture = mRolePictureHash[string.Format("Texture_{0}", resID)];
            texture.gameObject.SetActive(true);
        }
    }
}
