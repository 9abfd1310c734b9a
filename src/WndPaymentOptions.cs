using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Real-money purchase through the store: the pack is asked for, and only when the store
    /// reports it paid are its diamonds credited and the reward callback run. The window shows
    /// the outcome.
    /// </summary>
    public class WndPaymentOptions : Window<WndPaymentOptions>
    {
        UILabel mLabelMessage;

        public override string PrefabName
        {
            get { return "WndPaymentOptions"; }
        }

        protected override bool OnOpen()
        {
            mLabelMessage = Label("Label_Message");
            return true;
        }

        /// <summary>
        /// Shows the window and buys sdkId; a paid answer credits the pack's diamonds, then runs onPaid.
        /// </summary>
        public void Show(string sdkId, Action onPaid)
        {
            Show();
            mLabelMessage.text = "Buying " + sdkId + "...";
            Store.Purchase(sdkId, paid =>
            {
                if (paid)
                {
                    mLabelMessage.text = "Payment completed.";
                    // PAY rows are keyed from 1 in the order of DiamondPaySDKNum.
                    uint payID = (uint)(Array.IndexOf(GameDataManager.DiamondPaySDKNum, sdkId) + 1);
                    BeldeVia.Deploy.PAY pay = DataContainer<uint, BeldeVia.Deploy.PAY>.Instance.Items[payID];
                    Singleton<GameDataManager>.Instance.AddDiamond(pay.FixedNum + pay.ExtraNum);
                    if (onPaid != null)
                    {
                        onPaid();
                    }
                }
                else
                {
                    mLabelMessage.text = "Payment not completed. Nothing was charged.";
                }
            });
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_PaymentClose":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Hide();
                    break;
            }
        }
    }
}
