/*
 * Prompt window that, while open, switches off the role and weapon windows' view cameras and the
 * level window's selection effect, then turns them back on when it closes. Close just dismisses
 * it; Ok dismisses it and then shows the daily task window.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndTaskPrompt : Window<WndTaskPrompt>
    {
        #region implemented abstract members of WindowBase
        public override string PrefabName
        {
            get
            {
                return "WndTaskPrompt";
            }
        }

        protected override bool OnOpen()
        {
            if (Window<WndRole>.Exist)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(false);
            }
            if (Window<WndWeapon>.Exist)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(false);
            }

            // The selection effect may be null, so it is touched only when set; the cameras are
            // switched whenever their windows exist.
            if (Window<WndLevel>.Exist && Window<WndLevel>.Instance.SelectEffect != null)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(false);
            }
            return true;
        }
        protected override bool OnClose()
        {
            if (Window<WndRole>.Exist)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(true);
            }
            if (Window<WndWeapon>.Exist)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(true);
            }
            if (Window<WndLevel>.Exist && Window<WndLevel>.Instance.SelectEffect != null)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
            }
            return true;

        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case"Button_Close":
                    //关闭对话框
                    Close();
                    break;
                case "Button_Ok":
                    //关闭对话框
                    Close();
                    // The daily task window is shown after this prompt has closed, so the closing
                    // restores above run first.
                    Window<WndDailyTask>.Instance.Show();
                    break;
            }
        }
        #endregion
    }
}
