/*
 * A prompt window with three buttons. Close and cancel simply close it. The top-up button hides
 * the shop window if it is visible, requests the top-up window by name through a UI message, and
 * then closes.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndLackDiamond : Window<WndLackDiamond>
    {
    #region 属性
        public override string PrefabName
        {
            get
            {
                return "WndLackDiamond";
            }
        }

    #endregion

    #region 方法

        /// <summary>
        /// The window has no controls to look up, so opening always succeeds.
        /// </summary>
        protected override bool OnOpen()
        {
            return true;
        }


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
                case "Button_ToTopUp":
                    if(Window<WndShop>.Instance.IsVisible)
                    {
                        Window<WndShop>.Instance.Hide();
                    }
                    UIHelper.SendUIMsgOpenWnd("WndTopUp", null, null);
                    Close();
                    break;

            }         
        }

        protected override bool OnClose()
        {
            return true;
        }
    #endregion
    }
}
