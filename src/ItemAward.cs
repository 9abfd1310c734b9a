/*
 * Shows one reward entry as a tile with a quality frame, an icon and a localized name. The
 * constructor looks up the three widgets once. SetItemAward fills them from an ITEM_MAP and keeps
 * the map. A later click uses that map's BagItemResID to find the equipment config and open the
 * equipment detail window, so SetItemAward must run before any click.
 */
using BeldeVia.CustomData;
using BeldeVia.Deploy;
using VALLANIA;
using UnityEngine;

namespace BeldeVia
{
    public class ItemAward : WindowItem
    {
        private UISprite mSprite_Quality = null;
        private UISprite mSprite_Icon = null;
        private UILabel mLabel_Name = null;
        /// <summary>
        /// Gets the prefab.
        /// </summary>
        /// <value>The prefab.</value>
        public override string PrefabName { get { return "ItemAward"; } }
        /// <summary>
        /// Stays null until SetItemAward runs, and OnClicked dereferences it without a check.
        /// </summary>
        private ITEM_MAP mItemMap = null;
        /// <summary>
        /// 奖励物品
        /// </summary>
        /// <param name="owner"> 挂载点窗口</param>
        /// <param name="parent">挂载点父物体</param>
        /// <param name="rename">重命名</param>
        public ItemAward(WindowBase owner, GameObject parent, string rename = null) : base(owner, parent, rename)
        {
            // The widgets are found by child name, so the ItemAward prefab is expected to contain
            // children with exactly these names.
            mSprite_Quality = Sprite("Sprite_Quality");
            mSprite_Icon = Sprite("Sprite_Icon");
            mLabel_Name = Label("Label_Name");
        }

        /// <summary>
        /// 设置物品
        /// </summary>
        /// <param name="itemMap"></param>
        public void SetItemAward(ITEM_MAP itemMap)
        {
            mItemMap = itemMap;
            // The frame sprite comes from the quality helper in WndLuckDraw, so this tile uses the
            // same quality frames as that window.
            mSprite_Quality.spriteName = WndLuckDraw.GetQualitySpriteName(itemMap);
            mSprite_Icon.spriteName = itemMap.IconValue;
            mLabel_Name.text = Localization.Get(itemMap.Name);
        }

        protected override void OnClicked(GameObject go)
        {
            // The map's BagItemResID is used as the key into the equipment config container, so it
            // must name an equipment entry for the click to work.
            Equipment equiment = DataContainer<string, Equipment>.Instance[mItemMap.BagItemResID];
            // The detail window is shown first and then given the equipment ID, growth index, this
            // tile's world position and a fixed vector.
            Window<WndEquipDetail>.Instance.Show();
            Window<WndEquipDetail>.Instance.InitPanel(equiment.ID, equiment.LevelGrowthIndex, null, null, null, null, mWndObject.transform.position, new Vector2(86f, 78f), 0);
        }
    }
}
