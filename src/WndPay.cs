/*
 * Payment window that, on open, turns off UIHelper.ActionModelArcBall, the role and weapon view
 * cameras, the level selection effect and the main award widget, then builds the pay items under
 * the "table" node. On close it turns those back on where their windows are still visible and
 * destroys the items. The return button plays a sound and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia;
using BeldeVia.UI;

namespace BeldeVia
{
    public class WndPay : Window<WndPay>
    {
        /// <summary>
        /// 显示所有道具父节点
        /// </summary>
        GameObject table;

        /// <summary>
        /// Pay items built in OnOpen and destroyed in OnClose.
        /// </summary>
        List<ItemPay> mItemPayList = new List<ItemPay>();

        public override string PrefabName
        {
            get { return "WndPay"; }
        }
        protected override bool OnOpen()
        {
            UIHelper.ActionModelArcBall(false);
            if (Window<WndRole>.Instance.IsVisible)
                Window<WndRole>.Instance.ViewCamera.SetActive(false);
            if (Window<WndWeapon>.Instance.IsVisible)
                Window<WndWeapon>.Instance.ViewCamera.SetActive(false);
            if (Window<WndLevel>.Exist && Window<WndLevel>.Instance.IsVisible)
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(false);
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            table = Helper.Find(WndObject.transform, "table", false).gameObject;
            // One item per DiamondPaySDKNum entry, named by its index; three entries give
            // ItemPay0, ItemPay1 and ItemPay2.
            for (int i = 0; i < GameDataManager.DiamondPaySDKNum.Length; i++)
            {
                ItemPay ip = new ItemPay(this,table,"ItemPay"+i,i);
                mItemPayList.Add(ip);
            }
            return true;
        }

        protected override bool OnClose()
        {
            UIHelper.ActionModelArcBall(true);
            if (Window<WndRole>.Instance.IsVisible)
                Window<WndRole>.Instance.ViewCamera.SetActive(true);
            if (Window<WndWeapon>.Instance.IsVisible)
                Window<WndWeapon>.Instance.ViewCamera.SetActive(true);
            if (Window<WndLevel>.Exist&&Window<WndLevel>.Instance.IsVisible)
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
            // The award widget returns only when none of the level, weapon or role windows is
            // visible.
            if (!Window<WndLevel>.Instance.IsVisible && !Window<WndWeapon>.Instance.IsVisible && !Window<WndRole>.Instance.IsVisible)
                Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            // Destroying and clearing here lets the next OnOpen start from an empty list, so no
            // items are built twice.
            foreach (ItemPay ip in mItemPayList)
                ip.Destroy();
            mItemPayList.Clear();
            return true;
        }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", ESoundType.UI);
                    Close();
                    break;
            }
        }
    }
}
