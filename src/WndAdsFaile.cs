/*
 * Shows a confirmation prompt for a purchase chosen by index and, on confirm, carries it out. A
 * caller opens the window, then calls SetContext to pick the offer and set the prompt text. The
 * stored index later drives Purchase when the purchase button is clicked. Gold is bought with
 * diamonds through CostDiamond, with BuyGoldSucceed as the success callback. Diamonds go to a
 * payment options window, and the three item offers are forwarded as clicks on WndLevelReady's buy
 * buttons.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndAdsFaile : Window<WndAdsFaile>
    {
        UILabel mLabelContext;
        UIButton mButtonPurchase;

        public override string PrefabName
        {
            get
            {
                return "WndAdsFaile";
            }
        }

         /// <summary>
         /// Close and cancel both just close the window; only the purchase button acts on the
         /// stored index.
         /// </summary>
         protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Close":
                    Close();
                    break;
                case "Button_Cancel":
                    Close();
                    break;
                case "Button_Purchase":
                     Purchase();
                    break;
           }
        }

        UIButton m_Cancel;
        int index = 1;//1 gold 2 diamond 3 medkit 4 ammo 5 air strike

        PlayerDataEntity p = new PlayerDataEntity("normal", 0);

         /// <summary>
         /// mLabelContext is bound only here, so SetContext must run after the window has opened or
         /// the label assignments will dereference null.
         /// </summary>
         protected override bool OnOpen()
        {
            mLabelContext = Label("Label_Context");
            return true;
        }

         public void SetContext(int i) 
         {
             index = i;
             // An index outside 1 to 5 matches no case and leaves the label text as it was.
             switch (index)
             {
                 case 1:  mLabelContext.text = string.Format("{0}", "Still pay 5 diamond and get 5000 gold?"); break;
                 case 2:  mLabelContext.text = string.Format("{0}", "Still pay 0.99$ and get 20 diamond?"); break;
                 case 3:  mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 2 medical kits?"); break;
                 case 4:  mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 3 ammo?"); break;
                 case 5:  mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 2 air strikes?"); break;
            }           
         }

        /// <summary>
        /// An index outside 1 to 5 matches no case and the window simply closes. Items 3 to 5 act
        /// only when WndLevelReady exists, by simulating a click on its buy button #0, #1 or #2;
        /// otherwise nothing is bought.
        /// </summary>
        void Purchase()
        {
            switch (index)
			{
			case 1:
                    // The cost comes from BuyGold[0].Value and the displayed count from
                    // BuyGold[0].TargetType; the four arrays are parallel, one entry each.
                    GameDataManager.Instance.CostDiamond(p.BuyGold[0].Value, BuyGoldSucceed, Purchase,
                        new string[1] { "ui_hud_js_jb" },
                        new string[1] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]) },
                        new string[1] { Localization.Get("1320001") },
                        new uint[1] { p.BuyGold[0].TargetType });
				break;
			case 2:
                    PayDiamond();
					break;
			case 3:
				if(Window<WndLevelReady>.Exist)
				{
                        Window<WndLevelReady>.Instance.TriggerOnClick("Button_Buy#0");
				}
				break;
			case 4:
				if(Window<WndLevelReady>.Exist)
				{
                        Window<WndLevelReady>.Instance.TriggerOnClick("Button_Buy#1");
				}
				break;
			case 5:
				if(Window<WndLevelReady>.Exist)
				{
                        Window<WndLevelReady>.Instance.TriggerOnClick("Button_Buy#2");
				}
				break;
			}
            Close();
        }

        /// <summary>
        /// Adds the gold amount taken from BuyGold[0].TargetType, the same value shown as the
        /// reward count, then refreshes both currency displays on the main window if it is open.
        /// </summary>
        void BuyGoldSucceed()
		{
			 GameDataManager.Instance.AddGold(p.BuyGold[0].TargetType);
			 if(Window<WndMain>.Exist)
			 {
				 Window<WndMain>.Instance.SetPlayerDiamond();
				 Window<WndMain>.Instance.SetPlayerGold();
			 }
		}

        void PayDiamond()
        {
            Close();
			Window<WndPaymentOptions>.Instance.Show(GameDataManager.DiamondPaySDKNum[0],Window<WndMain>.Instance.SetPlayerDiamond);
        }

    }
}
