/*
 * A backpack slot widget that shows one equipment entry (icon, quality frame, level, amount and up
 * to five stars) and lets the player sell it. SetItemData has to run before a click or
 * UpdateItemCount, because both read mEntity. Clicking the detail button opens the equipment
 * detail window with a sell callback. That callback either asks for a quantity or sells at once,
 * and then SaleItem credits gold, removes the equipment, refreshes the gold display and plays a
 * sound. The interface members return a few entity values and throw NotSupportedException for the
 * rest.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemBackpack : WindowItem, IBaseDataItem, IBagItem, IEquipable, IGrowableLevel, IGrowableStarLevel
    {
        /// <summary>
        /// Cached copy of the entity's amount. Only SetItemData and UpdateItemCount refresh it, and
        /// the sell flow reads it.
        /// </summary>
        private int itemAmount = 0;

        private EquipmentDataEntity mEntity;
        public int ItemAmount { get { return itemAmount; } }
        public EquipmentDataEntity Entity { get { return mEntity; } }

		private UISprite	mSpriteIcon; 
		private UISprite	mSpriteQuality; 
		private UILabel		mLabelLevel; 
		private UILabel		mLabelAmount; 
        private UIGrid      starGrid;
		/// <summary>
		/// Built once, from localized text, when the object is created. OnClicked fills {0} with
		/// the localized item name to form the quantity picker's title.
		/// </summary>
		private string saleTitleFormat = Localization.Get("1380005") + "[{0}]";
		private string levelFormat = "LV:{0}"; 
        public uint StarLevel { get { return starLevel; } }
        private uint starLevel;
        public ItemBackpack(WindowBase wnd, GameObject parent, string rename) : base(wnd, parent, rename)
        {
			// Each widget is looked up by its child object name under this item's window object.
			mSpriteQuality = Sprite("Sprite_quality");
			mSpriteIcon = Sprite("Sprite_icon");
			mLabelLevel = Label("Label_level");
			mLabelAmount = Label("Label_amount");
            starGrid = Grid("Grid_Star");
        }
        public override string PrefabName
        {
            get { return "ItemBackpack"; }
        }
        /// <summary>
        /// 根据数据库数据实例化背包中装备数据
        /// </summary>
		public void SetItemData(EquipmentDataEntity data)
        {
            // ShowStars gets the entity's star level directly, so assigning starLevel after it
            // does not change what is drawn.
            mEntity = data;
            itemAmount = data.Amount;
			mSpriteIcon.spriteName = mEntity.BagIcon;
			mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(mEntity._Equipment);
			mLabelLevel.text = string.Format(levelFormat, mEntity._Equipment_Groth_Lv.Level);
			mLabelAmount.text = itemAmount.ToString();
            ShowStars(mEntity.StarLevel);
            starLevel = mEntity.StarLevel;
        }
        /// <summary>
        /// 更新物品数量
        /// </summary>
        public bool UpdateItemCount(int updateAmount)
        {
			// The delta goes through the entity, and the shown amount is read back from it. The
			// method returns true only while the amount stays above zero.
			mEntity.UpdateAmount (updateAmount);
			itemAmount = mEntity.Amount;
			mLabelAmount.text = itemAmount.ToString ();
            return itemAmount > 0;
        }
        /// <summary>
        /// 显示装备详情
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_detail":
                    if (Window<WndEquipDetail>.Exist)
                    {
                        Window<WndEquipDetail>.Instance.Show();
                        // The detail window is filled only if it already exists; otherwise the
                        // click does nothing. The item's position, a 90x84 size and the amount are
                        // passed along with the sell callback.
                        Window<WndEquipDetail>.Instance.InitPanel(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, Localization.Get("1380005"), delegate() {
                            //判断物品数量是否大于1，打开出售数量框
                            if (itemAmount > 1)
                            {
                                // The picker limits the choice to 1 through ItemAmount and hands
                                // the chosen count to SaleItem.
                                Window<WndSelectNum>.Instance.Show();
                                Window<WndSelectNum>.Instance.InitPanel(string.Format(saleTitleFormat, Localization.Get(Entity.Name)), Localization.Get("1380005"), SaleItem, 1, ItemAmount);
                            }
                            else
                                SaleItem(itemAmount);
                                
                        }, mWndObject.transform.position, new Vector2(90, 84), (uint)ItemAmount);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 出售物品
        /// </summary>
        private void SaleItem(int saleNum)
        {
            uint singlePrice = mEntity._Equipment_Groth_Lv.Price;
            // The total is the unit price times the count, in uint. For example, a price of 50 and
            // saleNum 3 gives 150 gold.
            uint getGold = singlePrice*(uint)saleNum;
            // If a prompt is already open, its text is replaced and its tween restarted. Otherwise
            // the prompt is opened first and then given the text.
            if (Window<WndCostPrompt>.Exist)
            {
                Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1380007") + getGold.ToString();
                Window<WndCostPrompt>.Instance.ReastTween();
            }
            else
            {
                Window<WndCostPrompt>.Instance.Open(true);
                Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1380007") + getGold.ToString();
            }
            //更新背包数据
            if(Window<WndBackpack>.Exist)
            {
                Singleton<GameDataManager>.Instance.AddGold(getGold);
                Singleton<GameDataManager>.Instance.AddEquipment(mEntity.ID, mEntity._Equipment_Groth_Lv.ID, -saleNum);
            }
            //更新play金币显示
            if (Window<WndMain>.Exist)
            {
                // Refreshes the main window's gold readout after the data change above.
                Window<WndMain>.Instance.SetPlayerGold();
            }
            Singleton<AudioManager>.Instance.Play("Audio_Sell",(int)eAudioPlayType.ATTENPT_TYPE_UI);
        }
        /// <summary>
        /// 设置物品显示隐藏
        /// </summary>
        public void SetVisible(bool status)
        {
            // Guards against the item's window object being missing before it is toggled.
            if(WndObject != null)
            { WndObject.gameObject.SetActive(status); }
        }
        /// <summary>
        /// 显示星级
        /// </summary>
        private void ShowStars(uint count)
        {
            // The star count is clamped to at most 5. Child i of the grid is shown when i < count,
            // so a count of 3 shows children 0, 1 and 2 and hides the rest.
            if (count > 5)
                count = 5;
            if(starGrid!= null)
            {
                for(int i=0;i<starGrid.GetChildList().Count;i++)
                {
                    starGrid.GetChild(i).gameObject.SetActive(((uint)i < count) ? true : false);
                }
            }
        }

        #region interface
        /// <summary>
        /// In this region only Quality, CurrentNumber, CurrentStarLevel, CurrentLevel and
        /// FightPoint return values, all read from Entity, so they need SetItemData first. Every
        /// other member throws NotSupportedException.
        /// </summary>
        public ulong BagID
        {
            get { throw new System.NotSupportedException(); }
        }

        public QualityType Quality
        {
            // The entity's numeric quality value is cast directly to the QualityType enum.
            get { return (QualityType)Entity.QualityValue; }
        }

        public DataType ItemType
        {
            get { throw new System.NotSupportedException(); }
        }

        public string Name
        {
            get { throw new System.NotSupportedException(); }
        }

        public string BagIcon
        {
            get { throw new System.NotSupportedException(); }
        }

        public string Description
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint StackNumber
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint CurrentNumber
        {
            // Reads the live entity amount rather than the cached itemAmount.
            get { return (uint)Entity.Amount; }
        }
        public uint GetExpOfProvide(DataType targetType)
        {
            throw new System.NotSupportedException();
        }

        public uint Price
        {
            get { throw new System.NotSupportedException(); }
        }

        public string ResID
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public uint InitialStarLevel
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint CurrentStarLevel
        {
            get { return Entity.StarLevel; }
        }
        public uint CurrentStarLevelLimit { get { throw new System.NotSupportedException(); } }

        public uint MaxStarLevel
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint InitialLevel
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint CurrentLevel
        {
            get { return Entity.Level; }
        }
        public uint CurrentLevelLimit { get { throw new System.NotSupportedException(); } }

        public uint MaxLevel
        {
            get { throw new System.NotSupportedException(); }
        }

        public bool isEquiped
        {
            get { throw new System.NotSupportedException(); }
        }

        public uint FightPoint
        {
            get { return Entity.FightPoint; }
        }

        #endregion
    }
}
