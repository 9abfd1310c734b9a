/*
 * Shows one indicator point for a banner position, switching its sprite between two names.
 */
using UnityEngine;
namespace BeldeVia
{
    public class ItemShopRecIndex : WindowItem
    {
        #region member
        private UISprite mSprite;
        #endregion

        #region property
        public override string PrefabName
        {
            get { return "ItemShopRecIndex"; }
        }
        #endregion

        #region method
        public ItemShopRecIndex(WindowBase owner, GameObject parent, string rename, int gridNum, int startIndex)
            : base(owner, parent, rename)
        {
            mSprite = Sprite("Sprite_IndexPoint");
        }
        /// <summary>
        /// Only the sprite name changes here; the point's visibility is never touched, so it stays
        /// shown for both true and false.
        /// </summary>
        public void InitGrid(bool indexShow)
        {
            if (indexShow)
            {
                mSprite.spriteName = "ui_sc_banner_2";
            }
            else
            {
                mSprite.spriteName = "ui_sc_banner_3";
            }
        }

        protected override void OnDestroy()
        {
            mSprite = null;
        }
        #endregion
    }
}
