/*
 * Seven-day sign-in window. OnOpen creates one SignButton per day from the player's SignGift list,
 * resolving each gift's target type to an entry in the Items table, and sets every button's state
 * from SignIndex and SignDate. The claimable day plays a highlight effect, which SignButton stores
 * back on this window, and hides the close button. Clicking that day runs GetSignInAward, which
 * advances the index, saves, grants the item, shows the spoils window and rebuilds the role and
 * weapon windows. Opening and closing also pause and restore the model arc-ball and hide or
 * re-show effects on the main, role and weapon windows.
 */
using BeldeVia.Deploy;
using System;
using UnityEngine;

namespace BeldeVia
{
    public class WndSign : Window<WndSign>
    {
        private UIButton mButton_Close;
        private GameObject mViewCamera;
        /// <summary>
        /// Fixed at seven entries, one per day; OnOpen indexes SignGift over the same 0–6 range.
        /// </summary>
        private SignButton[] mSignButtons = new SignButton[7];
        private UEffect mSelectEffect;

        #region implemented abstract members of WindowBase

        public override string PrefabName {
            get {
                return "WndSign";
            }
        }

        public GameObject ViewCamera {
            get {
                return mViewCamera;
            }
        }

        public UEffect SelectEffect {
            get {
                return mSelectEffect;
            }
            set {
                mSelectEffect = value;
            }
        }

        public UIButton Button_Close {
            get {
                return mButton_Close;
            }
            set {
                mButton_Close = value;
            }
        }

        protected override bool OnOpen()
        {
            // Must be fetched before the loop below, because SignButton.SetButtonState hides this
            // button through Button_Close when a day is claimable.
            mButton_Close = UButton("Button_Close");
            mViewCamera = Helper.Find(mWndObject.transform, "ViewCamera").gameObject;
            UIViewport viewport = mViewCamera.GetComponent<UIViewport>();
            viewport.sourceCamera = Singleton<UIManager>.Instance.UICamera;

            for (int i=0; i< mSignButtons.Length; i++) {
                string targetType = Singleton<GameDataManager>.Instance.Player.SignGift[i].TargetType.ToString();
                uint count = Singleton<GameDataManager>.Instance.Player.SignGift[i].Value;
                ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance.Items[targetType];
                mSignButtons[i] = new SignButton(this, i, itemMap, count);

                bool isSigned = false;
                bool isToday = false;
                // Days before SignIndex are claimed, later days stay locked, and the day at
                // SignIndex is claimable only once Days reaches 1. SignDate holds only a date, so
                // it parses as midnight. Example: after a claim at 23:00, the next day becomes
                // claimable from 00:00 the following day, when the difference reaches 24 hours.
                if (i < Singleton<GameDataManager>.Instance.SignIndex) {
                    isSigned = true;
                    isToday = false;
                }else if (i == Singleton<GameDataManager>.Instance.SignIndex) {
                    if ((DateTime.Now - DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate)).Days >= 1) {
                        isSigned = false;
                        isToday = true;
                    }
                }
                mSignButtons[i].SetButtonState(isSigned, isToday);
            }

            // 环绕摄像机禁用
            UIHelper.ActionModelArcBall(false);

            // 隐藏签到
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            //隐藏创建队伍特效
            if (Window<WndWeapon>.Exist && Window<WndWeapon>.Instance.IsVisible) { 
                Window<WndWeapon>.Instance.SelectEffect.gameObject.SetActive(false);
            }
            if (Window<WndRole>.Exist && Window<WndRole>.Instance.IsVisible) {
                Window<WndRole>.Instance.SelectEffect.gameObject.SetActive(false);
            }
            return true;
        }

        protected override bool OnClose()
        {
            // The claim highlight exists only if a claimable day was shown, so it is destroyed
            // only when set.
            if (mSelectEffect != null) {
                Singleton<UEffectManager>.Instance.DestroyEffect(mSelectEffect);
            }

            // 环绕摄像机启用
            UIHelper.ActionModelArcBall(true);

            // 显示签到
            if (!Window<WndWeaponInfo>.Exist || !Window<WndWeaponInfo>.Instance.IsVisible)
                if (!Window<WndRoleInfo>.Exist || !Window<WndRoleInfo>.Instance.IsVisible)
                    Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);

            //显示角色武器创建队伍特效
            if (Window<WndWeapon>.Exist && Window<WndWeapon>.Instance.IsVisible)
            {
                Window<WndWeapon>.Instance.SelectEffect.gameObject.SetActive(true);
            }
            if (Window<WndRole>.Exist && Window<WndRole>.Instance.IsVisible)
            {
                Window<WndRole>.Instance.SelectEffect.gameObject.SetActive(true);
            }
            return true;

        }

        protected override void OnClicked(GameObject go)
        {
            // Any click other than the close button is treated as a claim. SetButtonState leaves
            // every sign button disabled except the claimable day's.
            if(go.name == "Button_Close")
            {
                Close();
            }else { 
                GetSignInAward();
            }
        }

        private void GetSignInAward() {
            // The reward is read from oldIndex, the day just claimed, while SignIndex wraps modulo
            // 7, so claiming day 6 sets it back to 0. The date written here is what the day check
            // in OnOpen and ResetButtonState compares against.
            int oldIndex = Singleton<GameDataManager>.Instance.SignIndex;
            Singleton<GameDataManager>.Instance.SignIndex = (oldIndex + 1) % 7;
            Singleton<GameDataManager>.Instance.SignDate = DateTime.Now.ToShortDateString();
            Singleton<GameDataManager>.Instance.WeekSignStates[oldIndex] = 1;
            Singleton<GameDataManager>.Instance.SaveSignIn();

            if (Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.WeekSignStates.Length - 1] == 1) {
                Window<WndMain>.Instance.SetSignInAward(false, true);
                Data.Global.SignInTimeAction = false;
            }
            else {
                Window<WndMain>.Instance.SetSignInAward(false, false);
                Data.Global.SignInTimeAction = true;
            }

            string targetType = Singleton<GameDataManager>.Instance.Player.SignGift[oldIndex].TargetType.ToString();
            uint count = Singleton<GameDataManager>.Instance.Player.SignGift[oldIndex].Value;
            ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance.Items[targetType];

            Singleton<GameDataManager>.Instance.AddItemMap(targetType, count);
            Window<WndMain>.Instance.SetPlayerGold();
            Window<WndMain>.Instance.SetPlayerDiamond();

            Window<WndLevelGetSpoils>.Instance.Open();
            Window<WndLevelGetSpoils>.Instance.SetShowInfo(
                new string[] { itemMap.IconValue },
                new string[] { WndLuckDraw.GetQualitySpriteName(itemMap) },
                new string[] { Localization.Get(itemMap.Name) },
                new uint[] { count },
                260,
                200
            );
            // Passing isSigned true stamps the day and disables its button. The highlight is then
            // hidden, and the close button, hidden while a day was claimable, is shown again.
            mSignButtons[oldIndex].SetButtonState(true, true);
            mSelectEffect.gameObject.SetActive(false);

            //效果显示及创建队伍改变
            Window<WndRole>.Instance.Close();
            Window<WndRole>.Instance.Open(false);
            Window<WndWeapon>.Instance.Close();
            Window<WndWeapon>.Instance.Open(false);

            Button_Close.gameObject.SetActive(true);
        }

        /// <summary>
        /// Repaints the existing seven buttons with the same rules as OnOpen, without recreating
        /// them. It calls SetButtonState again, so a claimable day plays a new effect that replaces
        /// SelectEffect.
        /// </summary>
        public void ResetButtonState() {
            for (int i = 0; i < mSignButtons.Length; i++) {

                bool isSigned = false;
                bool isToday = false;
                if (i < Singleton<GameDataManager>.Instance.SignIndex) {
                    isSigned = true;
                    isToday = false;
                }
                else if (i == Singleton<GameDataManager>.Instance.SignIndex) {
                    if ((DateTime.Now - DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate)).Days >= 1) {
                        isSigned = false;
                        isToday = true;
                    }
                }
                mSignButtons[i].SetButtonState(isSigned, isToday);
            }
        }
        #endregion
    }

    public class SignButton {
        private UIButton mButtonSign;
        private UILabel mLabelAward;
        private UISprite mSpriteSigned;
        private UISprite mSpriteQuality;
        private UISprite mSpriteIcon;
        private UILabel mLabelName;

        /// <summary>
        /// Widgets are found by name with a "#index" suffix, so index 2 binds Button_Sign#2,
        /// Label_Award#2 and so on. The award label shows the count as, for example, X50.
        /// </summary>
        public SignButton(WindowBase window, int index, ITEM_MAP itemMap, uint num) {
            mButtonSign = window.UButton("Button_Sign#" + index);
            mLabelAward = window.Label("Label_Award#" + index);
            mSpriteSigned = window.Sprite("Sprite_Signed#" + index);
            mSpriteQuality = window.Sprite("Sprite_Quality#" + index);
            mSpriteIcon = window.Sprite("Sprite_Icon#" + index);
            mLabelName = window.Label("Label_Name#" + index);

            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(itemMap);
            mSpriteIcon.spriteName = itemMap.IconValue;
            mLabelAward.text = "X" + num;
            mLabelName.text = Localization.Get(itemMap.Name);
        }

        /// <summary>
        /// For the claimable day this reaches into the WndSign singleton, storing the played effect
        /// as its SelectEffect and hiding its close button, so WndSign must already have
        /// Button_Close bound.
        /// </summary>
        public void SetButtonState(bool isSigned, bool isToday) {
            if (isSigned) {
                mSpriteSigned.gameObject.SetActive(true);
                mButtonSign.isEnabled = false;
            }
            else {
                mSpriteSigned.gameObject.SetActive(false);
                if (isToday) {
                    mButtonSign.isEnabled = true;
                    Window<WndSign>.Instance.SelectEffect = Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_guangxiao_1", mButtonSign.gameObject, true);
                    Window<WndSign>.Instance.Button_Close.gameObject.SetActive(false);
                }
                else {
                    mButtonSign.isEnabled = false;
                }
            }
            
        }
    }
}
