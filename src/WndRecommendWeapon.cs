/*
 * Offers the player one weapon at 90% of its unlock price and sends the player back to the main
 * city when there is nothing to offer or the back button is pressed. SetWeaponInfo picks a random
 * Weight 1 entry that comes after the last owned entry of the player's recommendation list. It
 * stores that weapon in recommendWeapon, spawns its preview model and fills the labels. BuyWeapon
 * and BuyWeaponSucceed then read that same field, so a purchase can only follow a SetWeaponInfo
 * that got that far. Buying charges diamonds through GameDataManager, then unlocks and equips the
 * weapon.
 */
using System;
using BeldeVia.Data;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndRecommendWeapon : Window<WndRecommendWeapon>
    {
        public override string PrefabName
        {
            get
            {
                return "WndRecommendWeapon";
            }
        }

        private UILabel mLabel_Name;

        private UILabel mLabel_FightPoint;

        private UIWidget mWidget_WeaponPoint;

        private UILabel mLabel_Attack;

        private UILabel mLabel_ShootSpeed;

        private UILabel mLabel_Quality;

        private UILabel mLabel_Bullets;

        private UILabel mLabel_Description;

        private UILabel mLabel_Spend;

        private UILabel mLabel_OriginalCost;

        /// <summary>
        /// The weapon chosen by SetWeaponInfo; it stays null when SetWeaponInfo returns before the
        /// pick, and every price and purchase step afterwards reads it.
        /// </summary>
        private WeaponDataEntity recommendWeapon;

        protected override bool OnOpen()
        {
            mLabel_Name = Label("Label_Name");
            mLabel_FightPoint = Label("Label_FightPoint");
            mWidget_WeaponPoint = UWidget("Widget_WeaponPoint");
            mLabel_Attack = Label("Label_Attack");
            mLabel_ShootSpeed = Label("Label_ShootSpeed");
            mLabel_Quality = Label("Label_Quality");
            mLabel_Bullets = Label("Label_Bullets");
            mLabel_Description = Label("Label_Description");
            mLabel_Spend = Label("Label_Spend");
            mLabel_OriginalCost = Label("Label_OriginalCost");

            // Runs after every label is bound, since it fills them; it may close this window and
            // return to the main city, and OnOpen still returns true in that case.
            SetWeaponInfo();

            return true;
        }

        /// <summary>
        /// Back leaves the level as given up through BackMainCity rather than only closing the
        /// offer.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Back":
                    BackMainCity();
                    Close();
                    break;
                case "Button_Buy":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay");
                    BuyWeapon();
                    break;
            }
        }

        /// <summary>
        /// Hides the preview model while the purchase runs; this class never shows it again. The
        /// charge is 90% of UnLockSpend cast to uint, which drops any fraction: 155 gives 139.5,
        /// charged as 139, the same number mLabel_Spend shows. BuyWeapon itself is passed as the
        /// second callback, so when CostDiamond calls it the purchase starts again at the same
        /// price.
        /// </summary>
        private void BuyWeapon()
        {
            mWidget_WeaponPoint.gameObject.SetActive(false);
            Singleton<GameDataManager>.Instance.CostDiamond((uint)(recommendWeapon.UnLockSpend * 0.9f), BuyWeaponSucceed, BuyWeapon,
                new[] {
                                recommendWeapon.Icon
                            },
                new[] {
                           WndLuckDraw.GetQualitySpriteName(recommendWeapon._WEAPON)
                            },
                new[] {
                                Localization.Get(recommendWeapon.Name)
                            },
                new uint[] {
                                1
                            }
            );
        }

        /// <summary>
        /// Purchase analytics are sent only for unlock types other than Diamond and Money, and
        /// report the full UnLockSpend, not the discounted charge. The weapon is unlocked with its
        /// HideAdd bonus ID and amount, then equipped at once.
        /// </summary>
        private void BuyWeaponSucceed()
        {
            if (recommendWeapon.UnLockType != GoodsUnLockType.GUT_Diamond && recommendWeapon.UnLockType != GoodsUnLockType.GUT_Money)
                DataStatisticOperator.OnPurchase("buy_" + recommendWeapon.Name, 1, (int)recommendWeapon.UnLockSpend);
            Singleton<GameDataManager>.Instance.UnLockWeapon(recommendWeapon.ResID, 0, recommendWeapon.HideAdd.ID, (int)recommendWeapon.HideAdd.Number);
            Singleton<GameDataManager>.Instance.EquipWeapon(recommendWeapon.ResID);
            // bought once: the offer can't be charged again
            Sprite("Button_Buy").gameObject.SetActive(false);
        }

        /// <summary>
        /// Marks the run as given up, asks the message system to enter the main city, and records
        /// the current level as ended with the result "dead".
        /// </summary>
        private void BackMainCity()
        {
            Global.GiveUp = true;
            Message msg = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            DataStatisticOperator.EndMission(Global.LevelID.ToString(), true, "dead");
        }

        private void SetWeaponInfo()
        {
            // index ends as the position of the last WeaponRecom entry whose goods are already
            // unlocked, or 0 when none are; only entries after it are candidates. With [owned, not
            // owned, owned, not owned], index is 2 and only entry 3 can be offered; with nothing
            // owned, entry 0 is never offered.
            int index = 0;
            // Reseeds Unity's shared random generator from the current time so that each opening
            // can pick differently.
            UnityEngine.Random.seed = (int)DateTime.Now.ToUniversalTime().ToBinary();
            foreach (var item in Singleton<GameDataManager>.Instance.Player.WeaponRecom)
            {

                if (Singleton<GameDataManager>.Instance.WeaponIsUnLockByBagId(item.GoodsID))
                    index = Singleton<GameDataManager>.Instance.Player.WeaponRecom.IndexOf(item);
            }

            // When no entry after index has Weight 1 (also when the last entry is already owned,
            // or WeaponRecom is empty), there is nothing left to offer, so the screen returns to
            // the main city at once.
            bool hasCandidate = false;
            for (int i = index + 1; i < Singleton<GameDataManager>.Instance.Player.WeaponRecom.Count; i++)
                if (Singleton<GameDataManager>.Instance.Player.WeaponRecom[i].Weight == 1)
                    hasCandidate = true;
            if (!hasCandidate)
            {
                BackMainCity();
                Close();
                return;
            }

            // The loop ends once it finds an entry after index whose Weight is 1. Random indexes
            // WeaponIDs as well, so both lists must line up position for position.
            while (true)
            {
                // Random.Range with int arguments excludes the upper bound, so the pick lies in
                // index+1 to Count-1.
                int Random = UnityEngine.Random.Range(index + 1, Singleton<GameDataManager>.Instance.Player.WeaponRecom.Count);
                if (Singleton<GameDataManager>.Instance.Player.WeaponRecom[Random].Weight == 1)
                {
                    recommendWeapon = new WeaponDataEntity(Singleton<GameDataManager>.Instance.WeaponIDs[Random]);
                    break;
                }
            }

            // The preview model is the weapon prefab with "_Show" appended; without it the window
            // closes and returns to the main city before any label is set.
            UnityEngine.Object modelPrefab = Singleton<ResourceManager>.Instance.LoadGameObject(recommendWeapon.Prefab + "_Show");
            if (modelPrefab == null)
            {
                Close();
                BackMainCity();
                return;
            }

            // Local position, scale and rotation are set after parenting, so they are relative to
            // the weapon point widget.
            GameObject modelGameObject = GameObject.Instantiate(modelPrefab) as GameObject;
            modelGameObject.AddComponent<ScaleAndRotate>();
            modelGameObject.transform.parent = mWidget_WeaponPoint.transform;
            mWidget_WeaponPoint.transform.localPosition = new Vector3(-1800, 43, -200);
            modelGameObject.transform.localScale = new Vector3(200, 200, 200);
            modelGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 140, 0));
            modelGameObject.transform.localPosition = new Vector3(0, 0, 0);

            mLabel_Name.text = Localization.Get(recommendWeapon.Name);
            mLabel_FightPoint.text = recommendWeapon.FightPoint.ToString();
            // Attack shows the sum of the four attack values, e.g. 50 physical + 10 fire + 0 ice +
            // 0 thunder gives 60.
            mLabel_Attack.text = (recommendWeapon.PhysicalAttack + recommendWeapon.FireAttack + recommendWeapon.IceAttack + recommendWeapon.ThunderAttack).ToString();
            mLabel_ShootSpeed.text = Localization.Get(recommendWeapon.ShootSpeed);
            // A MagazineBullets of 0 shows a localized text instead of the bullets/magazines pair.
            mLabel_Bullets.text = recommendWeapon.MagazineBullets == 0 ? Localization.Get("1080010") : (recommendWeapon.MagazineBullets + "/" + recommendWeapon.MaxMagazineNum);
            mLabel_Description.text = Localization.Get(recommendWeapon.Description);
            // QualityValue indexes both quality tables below, so it must be 0 to 4.
            mLabel_Quality.text = QualityTexts[recommendWeapon.QualityValue];
            mLabel_Quality.color = QualityColors[recommendWeapon.QualityValue];
            // The full price is wrapped in NGUI's [s] strikethrough tags and shown beside the
            // discounted price set on the next line.
            mLabel_OriginalCost.text = string.Format("[s]{0}[/s]", recommendWeapon.UnLockSpend);
            // The same truncated 90% that BuyWeapon charges, so the shown and charged prices
            // match.
            mLabel_Spend.text = ((int)(recommendWeapon.UnLockSpend * 0.9f)).ToString();
        }

        /// <summary>
        /// Quality names for QualityValue 0 to 4, looked up once when the class is first
        /// initialized and kept afterwards.
        /// </summary>
        public static string[] QualityTexts = {
            Localization.Get("1080004"),
            Localization.Get("1080005"),
            Localization.Get("1080006"),
            Localization.Get("1080007"),
            Localization.Get("1080008")
        };

        /// <summary>
        /// Quality colours matching QualityTexts entry for entry, with channels given as 0–255
        /// values divided by 255.
        /// </summary>
        public static Color[] QualityColors = {
            new Color(130 / 255.0f, 130 / 255.0f, 130 / 255.0f, 1),
            new Color(102 / 255.0f, 1, 102 / 255.0f, 1),
            new Color(0, 1, 242 / 255.0f, 1),
            new Color(168 / 255.0f, 82 / 255.0f, 1, 1),
            new Color(1, 168 / 255.0f, 82 / 255.0f, 1)
        };
    }
}
