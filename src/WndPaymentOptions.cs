using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Real-money purchase through the store: the pack is asked for, and the reward callback
    /// runs only when the store reports it paid. The window shows the outcome.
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
        /// Shows the window and buys sdkId; onPaid runs only on a paid answer.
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
