/*
 * Shows one equipment entry in the handbook grid with its icon, quality frame, level text, amount
 * and up to five star sprites. SetItemData stores the entity and copies its amount and star level
 * into fields. The interface properties that return values read the stored entity, so they need
 * SetItemData first. Clicking the detail button shows info in the equipment detail window, but
 * only when that window already exists.
 */
using BeldeVia.CustomData;
using BeldeVia.Deploy;
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 图鉴中每件装备的物品
    /// </summary>
    public class ItemHandBook : WindowItem, IBaseDataItem, IBagItem, IEquipable, IGrowableLevel, IGrowableStarLevel
    {
        /// <summary>
        /// A copy of data.Amount taken in SetItemData; it stays 0 until then.
        /// </summary>
        private int itemAmount;
        private EquipmentDataEntity mEntity;

        //图标相关
        private UISprite mSpriteIcon;
        private UISprite mSpriteQuality;
        /// <summary>
        /// 等级标签
        /// </summary>
        private UILabel mLabelLevel;

        /// <summary>
        /// 数量标签
        /// </summary>
        private UILabel mLabelAmount;

        /// <summary>
        /// 星级布局
        /// </summary>
        private UIGrid starGrid;

        /// <summary>
        /// Set after ShowStars from the unclamped entity value, so an entity with 7 stars keeps 7
        /// here while only 5 star sprites are lit.
        /// </summary>
        private uint starLevel;

        private string saleTitleFormat = Localization.Get("1380005") + "[{0}]";
        /// <summary>
        /// For example, level 12 formats as "LV:12".
        /// </summary>
        private string levelFormat = "LV:{0}";

        /// <summary>
        /// 图鉴中每件装备的物品
        /// </summary>
        /// <param name="wnd">所属窗口</param>
        /// <param name="parent">父物体</param>
        /// <param name="rename">物体名字</param>
        public ItemHandBook(WindowBase wnd, GameObject parent, string rename)
            : base(wnd, parent, rename)
        {
            // The prefab is expected to have children with these lowercase names, which differ in
            // case from those used by ItemAward.
            mSpriteQuality = Sprite("Sprite_quality");
            mSpriteIcon = Sprite("Sprite_icon");
            mLabelLevel = Label("Label_level");
            mLabelAmount = Label("Label_amount");
            starGrid = Grid("Grid_Star");
        }

        /// <summary>
        /// 物品数量
        /// </summary>
        public int ItemAmount
        {
            get
            {
                return itemAmount;
            }
        }

        /// <summary>
        /// 物品相关的装备数据
        /// </summary>
        public EquipmentDataEntity Entity
        {
            get
            {
                return mEntity;
            }
        }

        public uint StarLevel
        {
            get
            {
                return starLevel;
            }
        }

        /// <summary>
        /// 图鉴中每件装备的物品的预置体
        /// </summary>
        public override string PrefabName
        {
            get { return "ItemHandBook"; }
        }

        /// <summary>
        /// 封装装备数据更新UI表现的方法
        /// </summary>
        /// <param name="data">数据源</param>
        public void SetItemData(EquipmentDataEntity data)
        {
            // The entity is stored first, because the lines below and the interface properties
            // read it through mEntity.
            mEntity = data;
            itemAmount = data.Amount;

            mSpriteIcon.spriteName = mEntity.BagIcon;
            // The quality frame comes from the underlying equipment config through the shared
            // helper in WndLuckDraw.
            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(mEntity._Equipment);

            // The level comes from the entity's growth record, for example "LV:1" for a new entry.
            mLabelLevel.text = string.Format(levelFormat, mEntity._Equipment_Groth_Lv.Level);
            mLabelAmount.text = itemAmount.ToString();
            // ShowStars clamps its own copy of the count to 5, while starLevel below keeps the
            // full value.
            ShowStars(mEntity.StarLevel);
            starLevel = mEntity.StarLevel;
        }

        /// <summary>
        /// 按钮的默认响应函数，捕获相关事件并进行处理
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClicked(GameObject go)
        {
            // The base handler runs first, and then the click is handled by the name of the
            // clicked object.
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_detail":
                    // The click does nothing here unless the detail window already exists; this
                    // tile never creates it.
                    if (Window<WndEquipDetail>.Exist)
                    {
                        // Passes the entity ID, the growth record ID, this tile's position, a
                        // fixed vector and the amount cast to uint.
                        Window<WndEquipDetail>.Instance.ShowInfoOnly(Entity.ID, Entity._Equipment_Groth_Lv.ID, mWndObject.transform.position, new Vector2(90f, 84f), (uint)ItemAmount);
                    }
                    break;
            }
        }

        /// <summary>
        /// 设置装备是否可见
        /// </summary>
        /// <param name="status">true显示,false隐藏</param>
        public void SetVisible(bool status)
        {
            // Does nothing if the tile's object is missing.
            if (WndObject != null)
            {
                WndObject.gameObject.SetActive(status);
            }
        }

        /// <summary>
        /// Turns on star child i when i &lt; count. For example, count 3 in a grid of 5 children
        /// lights children 0 to 2 and hides 3 and 4. If the grid has fewer children than count, the
        /// extra stars are simply not drawn.
        /// </summary>
        private void ShowStars(uint count)
        {
            if (count > 5)
            {//非特进特出的紫色装备星数最大为5
                count = 5;
            }
            if (starGrid != null)
            {
                for (int i = 0; i < starGrid.GetChildList().Count; i++)
                {
                    starGrid.GetChild(i).gameObject.SetActive(i < count);
                }
            }
        }


        public ulong BagID
        {
            get { throw new NotImplementedException(); }
        }

        public QualityType Quality
        {
            // Casts the entity's numeric quality straight to the enum.
            get { return (QualityType)mEntity.QualityValue; }
        }

        public DataType ItemType
        {
            get { throw new NotImplementedException(); }
        }

        public string Name
        {
            get { throw new NotImplementedException(); }
        }

        public string BagIcon
        {
            get { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { throw new NotImplementedException(); }
        }

        public uint StackNumber
        {
            get { throw new NotImplementedException(); }
        }

        public uint CurrentNumber
        {
            get
            {
                // Reads the entity's Amount each time it is called, unlike ItemAmount, which
                // returns the copy taken in SetItemData.
                return (uint)mEntity.Amount;
            }
        }

        public uint GetExpOfProvide(DataType targetType)
        {
            throw new NotImplementedException();
        }

        public uint Price
        {
            get { throw new NotImplementedException(); }
        }

        public string ResID
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public uint InitialStarLevel
        {
            get { throw new NotImplementedException(); }
        }

        public uint CurrentStarLevel
        {
            // Reads through to the stored entity, so it throws a NullReferenceException if called
            // before SetItemData.
            get { return mEntity.StarLevel; }
        }

        public uint CurrentStarLevelLimit
        {
            get { throw new NotImplementedException(); }
        }

        public uint MaxStarLevel
        {
            get { throw new NotImplementedException(); }
        }

        public uint InitialLevel
        {
            get { throw new NotImplementedException(); }
        }

        public uint CurrentLevel
        {
            // Like CurrentStarLevel, this reads the entity, so SetItemData must run first.
            get { return mEntity.Level; }
        }

        public uint CurrentLevelLimit
        {
            get { throw new NotImplementedException(); }
        }

        public uint MaxLevel
        {
            get { throw new NotImplementedException(); }
        }

        public bool isEquiped
        {
            get { throw new NotImplementedException(); }
        }

        public uint FightPoint
        {
            // Reads the fight point from the stored entity.
            get { return mEntity.FightPoint; }
        }
    }
}
