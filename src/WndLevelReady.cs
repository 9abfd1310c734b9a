/*
 * Pre-level screen for the current level ID. OnOpen fills the level texts from its Outline row and
 * colors the recommended power red when the player is below it. It then builds a PropItem for each
 * prop slot, one fewer than PlayerPropNums has entries. Fight either sends an underpowered player
 * to WndUpPWR or starts the level. Buy and video buttons first store the slot in mPropIndex, and
 * the purchase or ad callbacks read it later to add props and refresh that slot. A finished
 * rewarded video also sets the slot's free-video timer and opens WndLevelGetSpoils with the
 * reward.
 */
using UnityEngine;
using Ads;
using BeldeVia.Deploy;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace BeldeVia
{
    public class WndLevelReady : Window<WndLevelReady>
    {
        private UILabel mLabelChapter;
        private UILabel mLabelLevelDescribe;
        private UILabel mLabelLevelContent;
        private UILabel mLabelLevelNum;
        private UISprite mSpriteLevelType;
        private UILabel mLableRecommendPWR;

        /// <summary>
        /// Outline row loaded in OnOpen and read again when Button_Fight is pressed.
        /// </summary>
        private Outline data;

        private PropItem[] mPropItems;

        /// <summary>
        /// Slot chosen by the last buy or video click. BuyPropSucceed and UnityAdsCallback read it
        /// when they run, so a later click changes which slot a pending callback updates.
        /// </summary>
        private int mPropIndex;

        public override string PrefabName
        {
            get { return "WndLevelReady"; }
        }

        protected override bool OnOpen()
        {
            mLabelChapter = Label("Label_Chapter");
            mLabelLevelDescribe = Label("Label_LevelDescribe");
            mLabelLevelContent = Label("Label_LevelContent");
            mLabelLevelNum = Label("Label_LevelNum");
            mSpriteLevelType = Sprite("Sprite_LevelType");
            mLableRecommendPWR = Label("Label_RecommendPWR");

            data = DataContainer<string, Outline>.Instance.Items[Data.Global.LevelID.ToString()];

            mLabelLevelDescribe.text = Localization.Get(data.HUDString);
            mLabelLevelContent.text = Localization.Get(data.LevelContent);
            // The localized template's "$" is replaced by the level ID.
            mLabelLevelNum.text = Localization.Get("1220002").Replace("$", Data.Global.LevelID.ToString());
            mSpriteLevelType.spriteName = data.CheckedIcon;
            mSpriteLevelType.MakePixelPerfect();

            // RecommendPWR is a string parsed on each use, so a non-numeric value throws. The test
            // is strict: a fight point of 900 against 1000 gets NGUI red markup, while 1000
            // against 1000 does not.
            if (GameDataManager.Instance.PlayerFightPoint < uint.Parse(data.RecommendPWR))
            {
                mLableRecommendPWR.text = string.Format("[FF0000FF]{0}:{1}[-]", Localization.Get("1220005"), data.RecommendPWR);
            }
            else
            {
                mLableRecommendPWR.text = string.Format("{0}:{1}", Localization.Get("1220005"), data.RecommendPWR);
            }

            // With four entries in PlayerPropNums this makes three slots, matching Button_Buy#0 to
            // #2 and Button_PlayVideo#0 to #2. The widgets of slot i are found by the suffix "#i".
            mPropItems = new PropItem[GameDataManager.Instance.PlayerPropNums.Length - 1];

            for (int i = 0; i < mPropItems.Length; i++)
            {
                PropItem item = new PropItem(
                    Label("Label_PropName#" + i), 
                    Label("Label_PropDescribe#" + i), 
                    Label("Label_PropGold#" + i),
                    Label("Label_PropBuyNum#" + i),
                    Label("Label_PropNum#" + i),
                    Sprite("Sprite_PropIcon#" + i),
                    Sprite("Sprite_quality#"+i),
					UButton("Button_PlayVideo#"+i),
                    Label("Label_RemindTime#"+ i)
                );

                mPropItems[i] = item;

                // PlayerPropIDs is indexed by slot, so it needs at least as many entries as there
                // are slots.
                StrategicPropDataEntity tmpEntity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[i]);
                item.SetPropItem(tmpEntity, i);
            }
            return true;
        }

        protected override bool OnClose()
        {
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The teaching manager can veto any click, including ones sent through TriggerOnClick.
            if (!Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name, null))
                return;

            switch (go.name)
            {
                case "Button_LevelReadyReturn":
                    AudioManager.Instance.Play("Audio_Button_Rreturn", AudioManager.EAudioType.EAT_UI);
                    Close();
                    break;
                case "Button_Fight":
                    {
                        AudioManager.Instance.Play("Audio_Button_True", AudioManager.EAudioType.EAT_UI);

                        // Repeats the OnOpen check; this window is closed before WndUpPWR opens.
                        if (GameDataManager.Instance.PlayerFightPoint < uint.Parse(data.RecommendPWR))
                        {
                            Close();
                            Window<WndUpPWR>.Instance.Open(true);
                        }
                        else
                        {
                            Fight();
                        }
                        break;
                    }
                case "Button_Buy#0":
                    // Set before BuyProp because BuyProp and its callbacks read the slot from
                    // mPropIndex.
                    mPropIndex = 0;
                    BuyProp();

                    // 教学功能：引导购买道具
                    Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
                    break;
                case "Button_Buy#1":
                    mPropIndex = 1;
                    BuyProp();
                    break;
                case "Button_Buy#2":
                    mPropIndex = 2;
                    BuyProp();
                    break;
                case "Button_PlayVideo#0":
                    {
                        mPropIndex = 0;

                        // The zone is set on the static field before CanShow is asked. If no ad
                        // can be shown, WndAdsFaile opens with context 3, 4 or 5 for slots 0, 1 or
                        // 2.
                        UnityAdsManager.zoneId = "rewardedVideo";
                        UnityAdsManager unityAd = AdsManager.Instance as UnityAdsManager;
                        if (unityAd.CanShow)
                        {
                            AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                        }
                        else
                        {
                            Window<WndAdsFaile>.Instance.Open(true);
                            Window<WndAdsFaile>.Instance.SetContext(3);
                        }
                    }
                    break;
                case "Button_PlayVideo#1":
                    {
                        mPropIndex = 1;

                        UnityAdsManager.zoneId = "rewardedVideo";
                        UnityAdsManager unityAd = AdsManager.Instance as UnityAdsManager;
                        if (unityAd.CanShow)
                        {
                            AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                        }
                        else
                        {
                            Window<WndAdsFaile>.Instance.Open(true);
                            Window<WndAdsFaile>.Instance.SetContext(4);
                        }
                    }
                    break;
                case "Button_PlayVideo#2":
                    {
                        mPropIndex = 2;

                        UnityAdsManager.zoneId = "rewardedVideo";
                        UnityAdsManager unityAd = AdsManager.Instance as UnityAdsManager;
                        if (unityAd.CanShow)
                        {
                            AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                        }
                        else
                        {
                            Window<WndAdsFaile>.Instance.Open(true);
                            Window<WndAdsFaile>.Instance.SetContext(5);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Failed and Skipped give nothing; only Finished grants the reward.
        /// </summary>
        private void UnityAdsCallback(ShowResult ret)
        {
            switch (ret)
            {
                case ShowResult.Failed:
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Finished:
                    {
                        {
                            // The video key is the slot plus 3, so slot 0 records under 3. The
                            // button is hidden and the wait text is shown until the next free
                            // video.
                            mPropItems[mPropIndex].PlayVideoButton.gameObject.SetActive(false);
                            GameDataManager.Instance.SetLastPlayVideoTime(mPropIndex + 3);
                            mPropItems[mPropIndex].SetRemindTime(mPropIndex + 3);

                            // The reward equals one paid purchase: PropQuantity props of the
                            // slot's type.
                            GameDataManager.Instance.AddProp(mPropIndex, mPropItems[mPropIndex].PropQuantity);
                            mPropItems[mPropIndex].SetPropNum(mPropIndex);

                            WndLevelGetSpoils getSpoils = Window<WndLevelGetSpoils>.Instance;
                            // Opened before SetShowInfo because the popup's grid is assigned in
                            // its OnOpen. The four single-entry arrays describe this one reward.
                            getSpoils.Open(true);
                            getSpoils.SetShowInfo(new string[] { mPropItems[mPropIndex].SpritePropIcon },
                                new string[] { WndLuckDraw.GetQualitySpriteName(mPropItems[mPropIndex].Entity._STRATEGIC_PROP) },
                                new string[] { Localization.Get(mPropItems[mPropIndex].LabelPropName) },
                                new uint[] { mPropItems[mPropIndex].PropQuantity });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes the screen and clears the drop list before GameManager.Reset and the switch to
        /// the play state. Only then is the mission start recorded.
        /// </summary>
        private void Fight()
        {
            Close();
            DropItemManager.Instance.DropData = new List<ItemMapCell>();

            GameManager.Instance.Reset();
            GameStateManager.Instance.ChangeState(EGameStateType.EGST_Play);

            DataStatisticOperator.StartMission(Data.Global.LevelID.ToString());
        }

        /// <summary>
        /// Success callback of CostDiamond. It adds the props, refreshes the slot's count, logs the
        /// purchase with the entity's name, amount and price, and updates the diamond display in
        /// WndMain.
        /// </summary>
        private void BuyPropSucceed()
        {
            AudioManager.Instance.Play("Audio_Button_Pay", AudioManager.EAudioType.EAT_UI);
            GameDataManager.Instance.AddProp(mPropIndex, mPropItems[mPropIndex].PropQuantity);
            mPropItems[mPropIndex].SetPropNum(mPropIndex);

            StrategicPropDataEntity tmpEntity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[mPropIndex]);
            DataStatisticOperator.OnPurchase(tmpEntity.Name, (int)tmpEntity.Num, (int)tmpEntity.DiamondPrice);
			
            Window<WndMain>.Instance.SetPlayerDiamond();
        }

        private void BuyProp()
        {
            // BuyProp passes itself as the second callback, so when CostDiamond invokes it the
            // purchase is tried again for whatever mPropIndex holds at that moment.
            GameDataManager.Instance.CostDiamond(mPropItems[mPropIndex].PropPrice, BuyPropSucceed, BuyProp, 
                new string[] { mPropItems[mPropIndex].SpritePropIcon},
                new string[] { WndLuckDraw.GetQualitySpriteName(mPropItems[mPropIndex].Entity._STRATEGIC_PROP) },
                new string[] { Localization.Get(mPropItems[mPropIndex].LabelPropName) },
                new uint[] { mPropItems[mPropIndex].PropQuantity });
        }

        /// <summary>
        /// 激活/关闭按钮
        /// </summary>
        public void ActiveButtons(string[] buttonNames, bool active)
        {
            // Sets the enabled flag of each named button's component; names not found go to Button
            // as-is.
            for (int i = 0; i < buttonNames.Length; i++)
            {
                Button(buttonNames[i]).enabled = active;
            }
        }

        /// <summary>
        /// 设置章节文字
        /// </summary>
        public void SetChapterText(string text)
        {
            mLabelChapter.text = text;
        }

        /// <summary>
        /// 模拟按钮点击
        /// </summary>
        public void TriggerOnClick(string name)
        {
            // A bare GameObject carries only the name, so the click goes through the same teaching
            // check and switch as a real one.
            GameObject go = new GameObject(name);
            OnClicked(go);
        }
    }

    /// <summary>
    /// View of one prop slot's widgets. SetPropItem caches price, quantity and stack size from the
    /// slot's entity and fills the labels.
    /// </summary>
    public class PropItem
    {
        private UILabel mLabelPropName;
        private UILabel mLabelPropDescribe;
        private UILabel mLabelPropGold;
        private UILabel mLabelPropBuyNum;
        private UILabel mLabelPropNum;
        private UISprite mSpritePropIcon;
        private UISprite mSpriteQuality;
        private UIButton mPlayVideo;
        private UILabel mLabelRemindTime;

        private uint mPropPrice;
        private uint mPropQuantity;
        private uint mPropStackNumber;

        private StrategicPropDataEntity entity;

        public StrategicPropDataEntity Entity
        {
            get { return entity; }
        }

        public uint PropPrice
        {
            get { return mPropPrice; }
        }

        public uint PropQuantity
        {
            get { return mPropQuantity; }
        }

        public string SpritePropIcon
        {
            // The current sprite name, which is the entity's BagIcon once SetPropItem has run.
            get { return mSpritePropIcon.spriteName; }
        }

        public string LabelPropName
        {
            // Returns the label's current text, which SetPropItem has already localized.
            get { return mLabelPropName.text; }
        }

        public UIButton PlayVideoButton
        {
            get { return mPlayVideo; }
        }
        /// <summary>
        /// Stores widgets only; the price, quantity and entity stay unset until SetPropItem is
        /// called.
        /// </summary>
        public PropItem(UILabel propName, UILabel propDescribe, UILabel propGold, UILabel propBuyNum, UILabel propNum, UISprite propIcon, UISprite qualityIcon,UIButton PlayVideo,UILabel remindtime)
        {
            mLabelPropName = propName;
            mLabelPropDescribe = propDescribe;
            mLabelPropGold = propGold;
            mLabelPropBuyNum = propBuyNum;
            mLabelPropNum = propNum;
            mSpritePropIcon = propIcon;
            mSpriteQuality = qualityIcon;
            mPlayVideo = PlayVideo;
            mLabelRemindTime = remindtime;
        }

        public void SetPropItem(StrategicPropDataEntity entity, int index)
        {
            this.entity = entity;
            mPropPrice = entity.DiamondPrice;
            mPropQuantity = entity.Num;
            mPropStackNumber = entity.StackNumber;

            mLabelPropName.text = Localization.Get(entity.Name);
            mLabelPropDescribe.text = Localization.Get(entity.Description);
            mLabelPropGold.text = mPropPrice.ToString();
            // The localized template's "$" is replaced by the quantity per purchase.
            mLabelPropBuyNum.text = Localization.Get("1220001").Replace("$", mPropQuantity.ToString());
            mLabelPropNum.text = GameDataManager.Instance.PlayerPropNums[index].ToString();
            
            mSpritePropIcon.spriteName = entity.BagIcon;
            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(entity._STRATEGIC_PROP);

            // The video key is index + 3. While it is not available, the button is hidden and
            // "Free after" plus the remaining time is shown; otherwise the label is cleared.
            if (!GameDataManager.Instance.CanPlayVideo(index + 3))
            {
                mPlayVideo.gameObject.SetActive(false);
                mLabelRemindTime.text = string.Format("{0} {1}","Free after",GameDataManager.Instance.GetRemaining(index + 3));
            }
            else
            {
                mLabelRemindTime.text = string.Empty;
            }
        }

        /// <summary>
        /// Takes the already offset video key (callers pass slot + 3), unlike SetPropNum, which
        /// takes the slot index.
        /// </summary>
        public void SetRemindTime(int index)
        {
            mLabelRemindTime.text = string.Format("{0} {1}", "Free after", GameDataManager.Instance.GetRemaining(index));
        }

        public void SetPropNum(int index)
        {
            // Reads the count for this slot from PlayerPropNums; it is called again after AddProp
            // to show the new total.
            mLabelPropNum.text = GameDataManager.Instance.PlayerPropNums[index].ToString();
        }
    }
}
