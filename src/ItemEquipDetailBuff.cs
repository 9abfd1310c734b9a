/*
 * Shows one buff's localized name in a colored NGUI label found in the item's prefab; Init fills
 * the label and Reset empties it.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemEquipDetailBuff : WindowItem
    {
        public override string PrefabName
        {
            get { return "ItemEquipDetailBuff"; }
        }

        private UILabel mLabel_buff;
        /// <summary>
        /// NGUI color markup: the name renders in this hex color, and [-] ends the color span.
        /// </summary>
        private string buffFormat = "[E9B42BFF]{0}[-]";
        public ItemEquipDetailBuff(WindowBase owner, GameObject parent, string rename = null) : base(owner, parent, rename)
        {
            mLabel_buff = Label("Label_buff");
        }

        public void Init(Deploy.BUFF buff)
        {
            mLabel_buff.text = string.Format(buffFormat, Localization.Get(buff.Name));
            // Re-evaluates anchors immediately so widgets anchored to the label follow its new
            // text size.
            mLabel_buff.UpdateAnchors();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Reset()
        {
            mLabel_buff.text = string.Empty;
        }
    }
}
