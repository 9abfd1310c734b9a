/*
 * Shows the preview picture for one gift. OnOpen maps every texture under Widget_Textures by
 * object name, including inactive ones. SetGiftID turns an ITEM_MAP id into its GiftId, and OnShow
 * activates only the texture named "texture_" plus that id while hiding the rest. SetGiftID should
 * run before the window is shown, because OnShow reads mGiftID. Button_Close only hides the
 * window; closing it discards the map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGiftInGame:Window<WndGiftInGame>
    {
        private UIWidget mWidgetTextures;

        private Dictionary<string, UITexture> mGiftPictureHash = new Dictionary<string, UITexture>();
        private string mGiftID;

        public override string PrefabName
        {
            get
            {
                return "WndGiftInGame";
            }
        }

        protected override bool OnOpen()
        {
            mWidgetTextures = UWidget("Widget_Textures");
            // OnClose drops the map, so a reopened window needs a new one.
            mGiftPictureHash = new Dictionary<string, UITexture>();

            UITexture[] ts = mWidgetTextures.GetComponentsInChildren<UITexture>(true);

            for (int i = 0; i < ts.Length; ++i)
            {
                // Texture names must be unique under the widget, because a repeated name makes Add
                // throw.
                mGiftPictureHash.Add(ts[i].name, ts[i]);
            }

            return true;
        }

        protected override bool OnClose()
        {
            mWidgetTextures = null;
            mGiftPictureHash.Clear();
            mGiftPictureHash = null;

            return true;
        }

        protected override bool OnShow()
        {
            foreach (KeyValuePair<string, UITexture> t in mGiftPictureHash)
            {
                // Example: GiftId "7" shows texture_7 and hides every other texture.
                if (t.Key.Equals("texture_" + mGiftID))
                {
                    t.Value.gameObject.SetActive(true);
                }
                else
                {
                    t.Value.gameObject.SetActive(false);
                }
            }

            return true;
        }

        protected override void OnClicked(UnityEngine.GameObject go)
        {
            switch (go.name)
            {
                case "Button_Buy":
                    break;
                case "Button_Close":
                    Hide();
                    break;
                default:
                    break;
            }
        }

        public void SetGiftID(string item_map_id)
        {
            // Stores the gift id, not the item id, so later OnShow calls look for "texture_" plus
            // that gift id.
            mGiftID = DataContainer<string,ITEM_MAP>.Instance[item_map_id].GiftId;
        }
    }
}
