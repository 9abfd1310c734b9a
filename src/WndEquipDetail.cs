/*
 * Pops up an equipment detail panel next to a clicked object. It shows icon, name, quality, stars,
 * level, sell price, upgrade cost and buffs, all read from the Deploy data tables. The public
 * entry points give one action button, two titled buttons, or info only. Each calls Reset and then
 * the private InitPanel that fills the data and positions the panel, but only ShowInfoOnly calls
 * Show itself. Buff rows are pooled: OnHide moves them into a hidden container and queue, and
 * GetCacheBuff reuses them before making new ones. A global UICamera.onPress handler hides the
 * panel on any press outside it, except during teaching step 16.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BeldeVia
{
    public class WndEquipDetail : Window<WndEquipDetail>
    {
        public override string PrefabName
        {
            get
            {
                return "WndEquipDetail";
            }
        }

        /// <summary>
        /// Run by Button_action and Button_action1, while btn1Action is run by Button_action2. Both
        /// are replaced by plain assignment on each setup, so older handlers are dropped.
        /// </summary>
        public event System.Action btnAction;
        public event System.Action btn1Action;

        UILabel mLabel_level;
        UILabel mLabel_amount;
        UISprite mSprite_quality;
        UISprite mSprite_icon;
        UILabel mLabel_name;
        UILabel mLabel_price;
        UILabel mLabel_levelupCost;
        UILabel mLabel_actionbtn;
        UILabel mLabel_actionbtn1;
        UILabel mLabel_actionbtn2;
        UISprite mSprite_levelupType;
        UISprite mSprite_saleType;
        UIGrid starGrid;

        UIGrid mGrid_bufflist;
        const string diamondSpriteName = "ui_zjm_zs";
        const string goldSpriteName = "hud_jb";
        BoxCollider mButton_actionbtn;
        BoxCollider mButton_action1btn;
        BoxCollider mButton_action2btn;

        /// <summary>
        /// The panel size is captured once at open and used as a fixed size when positioning.
        /// </summary>
        float mPanel_width,mPanel_height;
        UIWidget mWidget_panel;
        UIRoot uiroot;
        Transform cacheContiner;

        List<ItemEquipDetailBuff> buffList = new List<ItemEquipDetailBuff>();
        /// <summary>
        /// buffList holds the rows on display and cacheList holds idle rows kept for reuse.
        /// </summary>
        Queue<ItemEquipDetailBuff> cacheList = new Queue<ItemEquipDetailBuff>();

        uint starLevel;
        public uint StarLevel
        {
            get
            {
                return starLevel;
            }
        }

        /// <summary>
        /// Produces text such as "LV:3" for level 3.
        /// </summary>
        string lvFormat = "LV:{0}";

        protected override bool OnOpen()
        {
            cacheContiner = WndObject.transform.Find("CacheContiner");
            // Added here and removed in OnClose, so the global press handler lives only as long as
            // the window is open.
            UICamera.onPress += CheckOnClick;

            mWidget_panel = UWidget("Widget_Panel");
            starGrid = Grid("Grid_Star");

            mLabel_amount = Label("Label_amount");
            mSprite_quality = Sprite("Sprite_Quality");
            uiroot = mWidget_panel.root;
            mSprite_levelupType = Sprite("Sprite_levelupcosttype");
            mSprite_saleType = Sprite("Sprite_salecosttype");
            mGrid_bufflist = Grid("Grid_bufflist");
            mLabel_level = Label("Label_level");
            mLabel_levelupCost = Label("Label_levelupcost");
            mSprite_icon = Sprite("Sprite_icon");
            mLabel_name = Label("Label_name");
            mLabel_price = Label("Label_price");
            mLabel_actionbtn = Label("Label_actionbtn");
            mLabel_actionbtn1 = Label("Label_actionbtn1");
            mLabel_actionbtn2 = Label("Label_actionbtn2");
            mButton_actionbtn = Button("Button_action");
            mButton_action1btn = Button("Button_action1");
            mButton_action2btn = Button("Button_action2");
            mPanel_width = mWidget_panel.width;
            mPanel_height = mWidget_panel.height;
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            UICamera.onPress -= CheckOnClick;
            foreach(var data in buffList)
            {
                data.Destroy();
            }
            buffList.Clear();

            foreach (var data in cacheList)
            {
                data.Destroy();
            }
            cacheList.Clear();

            return base.OnClose();
        }

        protected override bool OnShow()
        {
            return base.OnShow();
        }

        protected override bool OnHide()
        {

            foreach (var data in buffList)
            {
                // Each displayed row leaves the grid, is deactivated, is reparented to the cache
                // container and is queued for the next fill.
                mGrid_bufflist.RemoveChild(data.WndObject.transform);
                data.WndObject.SetActive(false);
                Helper.AddChild(data.WndObject, cacheContiner.gameObject);
                cacheList.Enqueue(data);
            }
            buffList.Clear();

            return base.OnHide();
        }

        protected override void OnDispose()
        {
            buffList.ForEach((item) =>
            {
                item.Dispose();
            });
            base.OnDispose();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_action":
                case "Button_action1":
                    // During teaching step 16 these buttons do nothing and the panel stays open.
                    if(Singleton<GameDataManager>.Instance.TeachStep == 16)
                    {
                        return;
                    }
                    
                    if (btnAction != null)
                    {
                        btnAction();
                    }
                    // These buttons hide the panel after running the callback, but Button_action2
                    // does not.
                    Hide();
                    break;
                case "Button_action2":
                    if (btn1Action != null)
                    {
                        btn1Action();
                    }
                    // During teaching step 16 the callback runs first and then step begin message
                    // 16 is sent.
                    if (Singleton<GameDataManager>.Instance.TeachStep == 16)
                    {
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg(16);
                    }
                    break;
            }
        }

        /// <summary>
        /// reset
        /// </summary>
        private void Reset() {
            // Clears the buttons and upgrade cost left by an earlier call, so each entry point
            // shows only what it turns on.
            mButton_actionbtn.gameObject.SetActive(false);
            mButton_action1btn.gameObject.SetActive(false);
            mButton_action2btn.gameObject.SetActive(false);
            mSprite_levelupType.gameObject.SetActive(false);
            mLabel_levelupCost.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示升级界面 或 出售升级等两个按钮
        /// </summary>
        public void InitPanel(string equipResId, uint lvId, string btn1Title, string btn2Title, System.Action btnaction, System.Action btn1action, Vector3 clickPos, Vector2 objSize, uint amount = 0)
        {
            Reset();
            // If both titles are empty, no buttons or upgrade cost are shown. If either is set,
            // both buttons and the cost are shown. Button_action stays hidden from Reset.
            if (string.IsNullOrEmpty(btn1Title) && string.IsNullOrEmpty(btn2Title))
            {
                mButton_action1btn.gameObject.SetActive(false);
                mButton_action2btn.gameObject.SetActive(false);
                mSprite_levelupType.gameObject.SetActive(false);
                mLabel_levelupCost.gameObject.SetActive(false);
            }
            else
            {
                mButton_action1btn.gameObject.SetActive(true);
                mButton_action2btn.gameObject.SetActive(true);
                mSprite_levelupType.gameObject.SetActive(true);
                mLabel_levelupCost.gameObject.SetActive(true);
            }
            btnAction = btnaction;
            btn1Action = btn1action;
            mLabel_actionbtn1.text = btn1Title;
            mLabel_actionbtn2.text = btn2Title;
            InitPanel(equipResId, lvId, clickPos, objSize, amount);
        }

        /// <summary>
        /// 显示装备信息界面
        /// </summary>
        public void ShowInfoOnly(string equipResId, uint lvId, Vector3 clickPos, Vector2 objSize, uint amount = 0) {
           // The only entry point that shows the window itself. It leaves every button hidden.
           Show();
            Reset();
            InitPanel(equipResId, lvId, clickPos, objSize, amount);
        }

        /// <summary>
        /// 只显示一个按钮
        /// </summary>
        public void InitPanel(string equipResId, uint lvId, string btnTitle, System.Action btnaction, Vector3 clickPos, Vector2 objSize, uint amount = 0) {
            Reset();
            // Only the single button is shown. The upgrade cost and the other two buttons stay
            // hidden from Reset.
            mButton_actionbtn.gameObject.SetActive(true);
            btnAction = btnaction;
            mLabel_actionbtn.text = btnTitle;
            InitPanel(equipResId, lvId, clickPos, objSize,  amount);
        }

        /// <summary>
        /// 显示详细数据
        /// </summary>
        private void InitPanel(string equipResId, uint lvId, Vector3 clickPos, Vector2 objSize, uint amount = 0)
        {
            // Both currency icons are set to the gold sprite on every fill.
            mSprite_saleType.spriteName = goldSpriteName;
            mSprite_levelupType.spriteName = goldSpriteName;

            Deploy.Equipment equip = DataContainer<string, Deploy.Equipment>.Instance[equipResId];
            mSprite_icon.spriteName = equip.BagIcon;
            mLabel_name.text = Localization.Get(equip.Name);

            // lvId selects a growth row, and the next level's row is read at lvId + 1.
            Deploy.Equipment_Groth_Lv data = DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[lvId];

            // With MaxLevel 10 and Level 7 this is 3 > 0, so the cost is the next row's Gold. At
            // level 10 the localized text is shown instead.
            if (equip.MaxLevel - data.Level > 0)
            {
                Deploy.Equipment_Groth_Lv next = DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[lvId + 1];

                mLabel_levelupCost.text = next.Gold + string.Empty;
            }
            else 
            {
                mLabel_levelupCost.text = Localization.Get("1120003");
            }

            mSprite_quality.spriteName = WndLuckDraw.GetQualitySpriteName(equip);

            ShowStars(equip.StarLevel);
            starLevel = equip.StarLevel;

            mLabel_price.text = data.Price + string.Empty;
            
            mLabel_level.text = string.Format(lvFormat, data.Level);
            // Amount 0 shows an empty label, and 5 shows "5".
            mLabel_amount.text = amount.Equals(0) ? string.Empty : amount.ToString();
            // Each buff id in the level row gets one row, taken from the pool when possible and
            // added under the grid.
            foreach (var buffResId in data.BuffList)
            {
                Deploy.BUFF buff = DataContainer<string, Deploy.BUFF>.Instance[buffResId];
                ItemEquipDetailBuff detailBuff = GetCacheBuff();
                detailBuff.WndObject.SetActive(true);
                detailBuff.Init(buff);
                buffList.Add(detailBuff);
                mGrid_bufflist.AddChild(detailBuff.WndObject.transform);

            }
            // Resets the scroll view that holds the buff grid, so the list starts at its start
            // position.
            mGrid_bufflist.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            CaculatePanelPos(clickPos, objSize);
        }

        private void CheckOnClick(GameObject go, bool state)
        {
            // Presses are ignored while the panel is hidden or during teaching step 16.
            if (!IsVisible || Singleton<GameDataManager>.Instance.TeachStep == 16)
            {
                return;
            }
            // A press on the panel or any of its descendants keeps it open. Any other press hides
            // it.
            bool isTouchPannel = UICamera.IsPressed(mWndObject) || NGUITools.IsChild(mWndObject.transform, go.transform);
            if (isTouchPannel)
            {
                return;
            }
            Hide();
        }

        /// <summary>
        /// 计算面板的位置
        /// </summary>
        private void CaculatePanelPos(Vector3 clickPos, Vector2 objSize)
        {
            if (!mWidget_panel)
            {
                return;
            }

            Transform optParent = mWidget_panel.transform.parent;
            // Dividing by these rates scales the screen to 994 by 560 units to compare with the
            // panel size. For example, on a 1988-wide screen rateW is 2, and a click at x 1800
            // gives 900. With panel width 200 and object width 60, 900 + 200 + 30 = 1130 > 994, so
            // the sign is -1 and the panel goes to the left.
            float rateW = Screen.width / 994.0f;
            float rateH = Screen.height / 560.0f;
            Vector2 clickPixel = UICamera.currentCamera.WorldToScreenPoint(clickPos);
            int clickXSign = (clickPixel.x / rateW + mPanel_width + objSize.x / 2.0f) > Screen.width / rateW ? -1 : 1;
            int clickYSign = (clickPixel.y / rateH + mPanel_height + objSize.y / 2.0f) > Screen.height / rateH ? -1 : 1;

            // The parent is moved to the origin first, so the click point converts to a local
            // position relative to that origin.
            optParent.position = Vector3.zero;
            Vector3 optPos = optParent.InverseTransformPoint(clickPos);      //将点击点转为父对象的局部坐标系 
            // Shifts by half the panel width plus half the object width, so the panel sits beside
            // the object on the chosen side.
            optPos.x += clickXSign*(mPanel_width / 2.0f + objSize.x / 2.0f);
            optPos.y += clickYSign*(mPanel_height / 2.0f) - clickYSign*objSize.y/2.0f;
            mWidget_panel.transform.localPosition = optPos;

        }

        private void ShowStars(uint count) {
            // Caps stars at 5. Children with index below the count are shown and the rest are
            // hidden.
            if (count > 5) {
                count = 5;
            }
            if (starGrid != null)
            {
                for (int i = 0; i < starGrid.GetChildList().Count; i++)
                {
                    starGrid.GetChild(i).gameObject.SetActive(i < count ? true : false);
                }
            }
        }

        private ItemEquipDetailBuff GetCacheBuff()
        {
            // Pooled rows are reused first. New rows are created inactive under the buff grid, and
            // InitPanel activates them.
            if(cacheList.Count > 0)
            {
                return cacheList.Dequeue();
            }
            ItemEquipDetailBuff itemBuff = new ItemEquipDetailBuff(this, mGrid_bufflist.gameObject);
            itemBuff.WndObject.SetActive(false);
            return itemBuff;
        }
    }
}
