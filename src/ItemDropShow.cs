/*
 * Shows one dropped item's quality frame and icon by sprite name, starting hidden until
 * SetItemDropShow(true, ...) is called.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemDropShow : WindowItem
    {
        private UISprite mSpriteDropQuality;
        private UISprite mSpriteDropIcon;

        public ItemDropShow(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mSpriteDropQuality = Sprite("Sprite_DropQuality");
            mSpriteDropIcon = Sprite("Sprite_DropIcon");

            mWndObject.SetActive(false);
        }


        public override string PrefabName
        {
            get { return UIHelper.DropItemPrefabName; }
        }
        

        /// <summary>
        /// When isActive is false, the sprite names are left as they were, so quality and icon must
        /// be passed again on the next show.
        /// </summary>
        public void SetItemDropShow(bool isActive, string quality = null, string icon = null)
        {
            mWndObject.SetActive(isActive);

            if (isActive)
            {
                mSpriteDropQuality.spriteName = quality;
                mSpriteDropIcon.spriteName = icon;
            }
        }
    }
}
