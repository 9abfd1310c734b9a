/*
 * Lets the player trade diamonds for one of four gold packs, or watch a rewarded video ad for 5000
 * gold. Pack amounts and prices come from the field p, through BuyGold[0] to BuyGold[3]. A pay
 * button stores its pack number in index, and BuyGold and BuyGoldSucceed both read that field, so
 * they act on the same pack. Opening hides the 3D views and effects of other visible windows and
 * the main window's award widget, and OnClose restores them. The video button shows only while
 * CanPlayVideo(1) is true; otherwise a remaining-time label takes its place.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Ads;

// 购买金币；

namespace BeldeVia
{
    public class WndGold : Window<WndGold>
    {
        public override string PrefabName
        {
            get { return "WndGold"; }
        }

        /// <summary>
        /// The pack chosen last, from 0 to 3. It stays set while the diamond purchase completes.
        /// </summary>
        private int index;
        private UILabel mLabelgold1;
        private UILabel mLabelgold2;
        private UILabel mLabelgold3;
        private UILabel mLabelgold4;
        private UILabel mLabeldiamond1;
        private UILabel mLabeldiamond2;
        private UILabel mLabeldiamond3;
        private UILabel mLabeldiamond4;
        private UILabel mLabelRemindTime;
        private UIButton mButtonPlayVideo;


        /// <summary>
        /// Source of every pack's gold amount (TargetType) and diamond price (Value).
        /// </summary>
        PlayerDataEntity p = new PlayerDataEntity("normal",0);

        protected override bool OnOpen()
        {
            UIHelper.ActionModelArcBall(false);

            // Only windows that both exist and are visible get their camera or effect hidden.
            // OnClose re-enables those that are still visible at close.
            if (Window<WndRole>.Exist && Window<WndRole>.Instance.IsVisible)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(false);
            }

            if (Window<WndWeapon>.Exist && Window<WndWeapon>.Instance.IsVisible)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(false);
            }

            if (Window<WndLevel>.Exist && Window<WndLevel>.Instance.IsVisible)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(false);
            }

            mLabelgold1 = Label("Label_Gold1");
            mLabelgold2 = Label("Label_Gold2");
            mLabelgold3 = Label("Label_Gold3");
            mLabelgold4 = Label("Label_Gold4");
            mLabeldiamond1 = Label("Label_Diamond1");
            mLabeldiamond2 = Label("Label_Diamond2");
            mLabeldiamond3 = Label("Label_Diamond3");
            mLabeldiamond4 = Label("Label_Diamond4");
            mLabelRemindTime = Label("Label_RemindTime");
            mButtonPlayVideo = UButton("Button_PlayVideo");

            if (Window<WndMain>.Exist && Window<WndMain>.Instance.IsVisible)
            {
                Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            }

            // Example: a pack with TargetType 150000 and Value 100 shows "<gold text>X150000" and
            // "100 <diamond text>".
            setBugGoldInfo(p);

            if (!GameDataManager.Instance.CanPlayVideo(1))
            {
                mButtonPlayVideo.gameObject.SetActive(false);
                SetRemindTime();
            }
            else
            {
                mButtonPlayVideo.gameObject.SetActive(true);
                mLabelRemindTime.text = string.Empty;
            }
			
            return true;
        }

        private void setBugGoldInfo(PlayerDataEntity p)
        {
            mLabelgold1.text = string.Format("{0}X{1}",Localization.Get("1400006"), p.BuyGold[0].TargetType);
            mLabelgold2.text = string.Format("{0}X{1}", Localization.Get("1400006"), p.BuyGold[1].TargetType);
            mLabelgold3.text = string.Format("{0}X{1}", Localization.Get("1400006"), p.BuyGold[2].TargetType);
            mLabelgold4.text = string.Format("{0}X{1}", Localization.Get("1400006"), p.BuyGold[3].TargetType);

            mLabeldiamond1.text = string.Format("{0} {1}", p.BuyGold[0].Value, Localization.Get("1400007"));
            mLabeldiamond2.text = string.Format("{0} {1}", p.BuyGold[1].Value, Localization.Get("1400007"));
            mLabeldiamond3.text = string.Format("{0} {1}", p.BuyGold[2].Value, Localization.Get("1400007"));
            mLabeldiamond4.text = string.Format("{0} {1}", p.BuyGold[3].Value, Localization.Get("1400007"));
        }


        protected override bool OnClose()
        {
            UIHelper.ActionModelArcBall(true);

            if (Window<WndRole>.Exist && Window<WndRole>.Instance.IsVisible)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(true);
            }

            if (Window<WndWeapon>.Exist && Window<WndWeapon>.Instance.IsVisible)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(true);
            }

            if (Window<WndLevel>.Exist && Window<WndLevel>.Instance.IsVisible)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
            }

            // The award widget comes back only when none of the level, weapon or role windows is
            // visible.
            if (Window<WndMain>.Exist && !Window<WndLevel>.Instance.IsVisible && !Window<WndWeapon>.Instance.IsVisible && !Window<WndRole>.Instance.IsVisible)
            {
                Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            }

            return true;
        }



        /// <summary>
        /// Repeats the video check from OnOpen, so showing the window again after a hide refreshes
        /// the button and the countdown.
        /// </summary>
        protected override bool OnShow()
        {
            UnityEngine.Debug.LogError("onshow");
            if (!GameDataManager.Instance.CanPlayVideo(1))
            {
                mButtonPlayVideo.gameObject.SetActive(false);
                SetRemindTime();
            }
            else
            {
                mButtonPlayVideo.gameObject.SetActive(true);
                mLabelRemindTime.text = string.Empty;
            }

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    AudioManager.Instance.Play("Audio_Button_Rreturn", (int)AudioTypes.UI);
                    Close();
                    break;
                case "Button_Pay#0":
                    index = 0;
                    BuyGold();
                    break;
                case "Button_Pay#1":
                    index = 1;
                    BuyGold();
                    break;
                case "Button_Pay#2":
                    index = 2;
                    BuyGold();
                    break;
                case "Button_Pay#3":
                    index = 3;
                    BuyGold();
                    break;
                case "Button_PlayVideo":

                    // The zone is set before the cached check. If no ad can be shown, WndAdsFaile
                    // opens with context 1 and nothing else changes.
                    UnityAdsManager.zoneId = "rewardedVideo";
                    UnityAdsManager asAdsManager = AdsManager.Instance as UnityAdsManager;
                    if (asAdsManager.CanShow)
                    {
                        AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                    }
                    else
                    {
                        //clip没有缓存成功
                        Window<WndAdsFaile>.Instance.Open(true);
                        Window<WndAdsFaile>.Instance.SetContext(1);
                    }
                   
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only Finished grants the reward; Failed and Skipped leave everything unchanged. On
        /// Finished, the play time is recorded, 5000 gold is added, the totals are refreshed, the
        /// countdown replaces the button, and the popup shows the amount.
        /// </summary>
        private void UnityAdsCallback(ShowResult ret)
        {
            switch (ret)
            {
                case  ShowResult.Failed:
                    break;
                case  ShowResult.Skipped:
                    break;
                case  ShowResult.Finished:
                    mButtonPlayVideo.gameObject.SetActive(false);

                    // value only feeds the popup, while AddGold below takes its own literal 5000,
                    // so changing the reward means changing both.
                    uint value = 5000;

                    GameDataManager.Instance.SetLastPlayVideoTime(1);

                    GameDataManager.Instance.AddGold(5000);
                    Window<WndMain>.Instance.SetPlayerGold();

                    SetRemindTime();

                    Window<WndLevelGetSpoils>.Instance.Open(true);
                    Window<WndLevelGetSpoils>.Instance.SetShowInfo(new string[] { "ui_hud_js_jb" }, new string[] { "ui_zb_kuang_1" }, new string[] { Localization.Get("1320001") }, new uint[] { value }, 260, 200, 0, 0, 0, 0);
                    break;
                default:
                    break;
            }

        }

        public void SetRemindTime()
        {
            // The "Free after" text is not localized; GetRemaining(1) supplies the value that
            // follows it.
            mLabelRemindTime.text = string.Format("{0} {1}","Free after",GameDataManager.Instance.GetRemaining(1));
        }

        /// <summary>
        /// Reports the same name, count and price to statistics whatever pack was bought, then adds
        /// the gold of the pack at the current index.
        /// </summary>
        void BuyGoldSucceed()
        {
            DataStatisticOperator.OnPurchase("15W_Gold", 1, 100);
            GameDataManager.Instance.AddGold(p.BuyGold[index].TargetType);

            if (Window<WndMain>.Exist)
            {
                Window<WndMain>.Instance.SetPlayerDiamond();
                Window<WndMain>.Instance.SetPlayerGold();
            }
        }

        /// <summary>
        /// All four cases make the same CostDiamond call. It passes the pack price, BuyGoldSucceed,
        /// BuyGold itself as the second callback, and one-entry icon, quality, text and amount
        /// arrays for the gold. An index outside 0 to 3 does nothing.
        /// </summary>
        void BuyGold()
        {
            switch (index)
            {
                case 0:

                    GameDataManager.Instance.CostDiamond(p.BuyGold[index].Value, new Action(BuyGoldSucceed), new Action(BuyGold),
                        new string[] { "ui_hud_js_jb" },
                new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"])},
                        new string[] { Localization.Get("1320001") }, new uint[] { p.BuyGold[index].TargetType });

                    break;
                case 1:

                    GameDataManager.Instance.CostDiamond(p.BuyGold[index].Value, new Action(BuyGoldSucceed), new Action(BuyGold),
                        new string[] { "ui_hud_js_jb" },
                new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]) },
                        new string[] { Localization.Get("1320001") }, new uint[] { p.BuyGold[index].TargetType });

                    break;
                case 2:
                    GameDataManager.Instance.CostDiamond(p.BuyGold[index].Value, new Action(BuyGoldSucceed), new Action(BuyGold),
                        new string[] { "ui_hud_js_jb" },
                new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]) },
                        new string[] { Localization.Get("1320001") }, new uint[] { p.BuyGold[index].TargetType });

                    break;
                case 3:

                    GameDataManager.Instance.CostDiamond(p.BuyGold[index].Value, new Action(BuyGoldSucceed), new Action(BuyGold),
                        new string[] { "ui_hud_js_jb" },
                new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]) },
                        new string[] { Localization.Get("1320001") }, new uint[] { p.BuyGold[index].TargetType });

                    break;
                default:
                    break;
            }
        }
    }
}
