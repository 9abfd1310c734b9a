/*
 * Shows one diamond purchase option, read from the PAY table at key index + 1, with its localized
 * name, base and bonus amounts and a cost label. Clicking the pay button opens the payment options
 * window for the matching SDK entry and refreshes the main window's diamond count. Only the entry
 * at index 0 offers a rewarded video; a finished video grants diamonds, starts the cooldown for
 * video slot 2 and shows the reward popup.
 */
using Config;
using UnityEngine;
using UnityEngine.Advertisements;

namespace BeldeVia
{
    public class ItemPay : WindowItem
    {
        UILabel mLabel_Tips;
        UILabel mLabel_FixedNum;
        UILabel mLabel_ExtraNum;
        UILabel mLabel_Cost;
        UILabel mRemindTime;
        UISprite mSprite_Icon;
        UISprite mSprite_Present;
        UIButton mButtonPlayVideo;
        int mIndex;
        public ItemPay(WindowBase owner, GameObject parent, string rename, int index)
            : base(owner, parent, rename) 
        {
            mLabel_Tips = Label("Label_Tips");
            mLabel_FixedNum = Label("Label_FixedNum");
            mLabel_ExtraNum = Label("Label_ExtraNum");
            mLabel_Cost = Label("Label_Cost");
            mRemindTime = Label("Label_RemindTime");
            mSprite_Icon = Sprite("Sprite_Icon");
            mSprite_Present = Sprite("Sprite_Present");
            mButtonPlayVideo = UButton("Button_PlayVideo");
            mIndex = index;

            // The table key is one past the item index, so index 0 reads PAY key 1, while
            // PayDiamond indexes DiamondPaySDKNum directly with the zero-based index.
            BeldeVia.Deploy.PAY pay = DataContainer<uint, BeldeVia.Deploy.PAY>.Instance.Items[(uint)(mIndex + 1)];
            // Items other than the first never show the video button or the remaining time; the
            // first hides its button and shows the countdown while CanPlayVideo(2) is false.
            if (index != 0)
			{
                mButtonPlayVideo.gameObject.SetActive(false);
                mRemindTime.gameObject.SetActive(false);
			}
            else if (!Singleton<GameDataManager>.Instance.CanPlayVideo(2))
            {
                mButtonPlayVideo.gameObject.SetActive(false);
                SetRemindTime();
            }
            mLabel_Tips.text = Localization.Get(pay.Name);
            mLabel_FixedNum.text = Localization.Get("1320002") + " " + pay.FixedNum;
            mLabel_ExtraNum.text = Localization.Get("1320002") + " X" + pay.ExtraNum;

            // Only the "en" and "cn" languages get a currency symbol; any other language shows the
            // bare cost.
            string symbol = string.Empty;
            if(Localization.language == "en")
            {
                symbol = "$";
            }
            else if(Localization.language == "cn")
            {
                symbol = "￥";
            }
            mLabel_Cost.text = symbol + pay.Cost + " " + Localization.Get("1340007");

            mSprite_Icon.spriteName = pay.Icon;
            // The gift marker is hidden when the entry has no extra amount.
            if (pay.ExtraNum == 0)
            {
                mSprite_Present.gameObject.SetActive(false);
            }
        }
        public override string PrefabName
        {
            get { return "ItemPay"; }
        }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Pay":
                    PayDiamond();
                    break;
                case "Button_PlayVideo":
                    Ads.UnityAdsManager.zoneId = "rewardedVideo";
                    var unityAdsManager = Ads.AdsManager.Instance as Ads.UnityAdsManager;
                    // When the ad cannot be shown, the failure window opens with context 2 instead
                    // of playing it.
                    if (unityAdsManager.CanShow)
                    {
                        Ads.AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                    }
                    else
                    {
                        Window<WndAdsFaile>.Instance.Open(true);
                        Window<WndAdsFaile>.Instance.SetContext(2);
                    }
                    break;
            }
        }
        void PayDiamond()
        {
            Window<WndPaymentOptions>.Instance.Show(GameDataManager.DiamondPaySDKNum[mIndex], Window<WndMain>.Instance.SetPlayerDiamond);
        }
        public void SetRemindTime()
        {
            mRemindTime.text = string.Format("{0} {1}", "Free after", Singleton<GameDataManager>.Instance.GetRemaining(2));
        }
        void UnityAdsCallback(ShowResult ret)
        {
            // Only a finished ad grants the reward; failed and skipped results change nothing, so
            // the button stays visible for another try.
            switch (ret)
            {
                case ShowResult.Failed:
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Finished:
                    // The button is hidden and the play time is recorded before SetRemindTime
                    // runs, so the countdown starts from this view; the same 20 diamonds are
                    // passed to the reward popup, so both amounts agree.
                    mButtonPlayVideo.gameObject.SetActive(false);
                    uint num = 20;
                    Singleton<GameDataManager>.Instance.AddDiamond(num);
                    Singleton<GameDataManager>.Instance.SetLastPlayVideoTime(2);
                    Window<WndMain>.Instance.SetPlayerDiamond();
                    SetRemindTime();
                    Window<WndLevelGetSpoils>.Instance.Open(true);
                    Window<WndLevelGetSpoils>.Instance.SetShowInfo(new string[] { "ui_hud_js_zs" }, new string[] { "ui_zb_kuang_1" }, new string[] { Localization.Get("1320002") }, new uint[] { num },
                        260, 200, 0, 0, 0, 0);
                    break;
                default:
                    break;
            }
        }
    }
}
