/*
 * Shows a recommended offer as a banner texture and turns a click on its buy button into
 * navigation, either a shop page switch or opening the top-up window. ResetGoods swaps the bound
 * goods and reloads the banner each time. The click acts on whichever goods were bound last.
 */
using UnityEngine;
namespace BeldeVia
{
    public class ItemShopRec : WindowItem
    {
        #region member
        private UITexture mRecBg;
        private ShopItem mGoods;
        #endregion

        #region property
        public override string PrefabName
        {
            get { return "ItemShopRec"; }
        }
        #endregion

        #region method
        public ItemShopRec(WindowBase owner, GameObject parent, string rename, int gridNum, ShopItem goods, int startIndex)
            : base(owner, parent, rename)
        {
            mRecBg = GetUITexture("Texture_RecBg");
            mGoods = goods;
            // Loads the background picture named by BgPicture.
            mRecBg.mainTexture = Singleton<ResourceManager>.Instance.LoadAsset<Texture>(goods.BgPicture);
        }
        //rebinds the banner to the goods scrolled to
        public void ResetGoods(ShopItem goods)
        {
            // Keeps mGoods in step with the texture, so the buy button acts on the banner that is
            // shown.
            mGoods = goods;
            mRecBg.mainTexture = Singleton<ResourceManager>.Instance.LoadAsset<Texture>(goods.BgPicture);
        }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                //recommended item - buy button
                case "Button_RecBuy":
                    // Mysterious shop goods open the weapon page and prop shop goods the prop
                    // page. Recharge goods open the top-up window and hide the shop. Other class
                    // types do nothing.
                    switch (mGoods.ClassifyType)
                    {
                        case BaseBuyableItem.ShopClassType.MysteriousShop:
                             Window<WndShop>.Instance.PageSwitch("Button_Weapon");
                            break;
                        case BaseBuyableItem.ShopClassType.PropShop:
                            Window<WndShop>.Instance.PageSwitch("Button_Prop");
                            break;
                        case BaseBuyableItem.ShopClassType.RechargeShop:
                            UIHelper.SendUIMsgOpenWnd("WndTopUp");
                            Window<WndShop>.Instance.Hide();
                            break;
                    }
                    break;
            }
        }
        #endregion
        protected override void OnDestroy()
        {
            mRecBg = null;
            mGoods = null;
        }
    }
}
