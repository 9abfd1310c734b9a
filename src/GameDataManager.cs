/*
 * Holds the offline player's state in fields and mirrors each change to PlayerPrefs under its own
 * key. Plain values are stored as ints or strings, arrays as comma lists and counts as key:count
 * lists, through the helpers at the end. Init fills every field, and nearly every getter first
 * calls EnsureLoaded, so a read before Init still loads. Most setters and the Add and Cost methods
 * write their key at once, while PlayerPrefs.Save, which flushes to disk, runs only in some of
 * them. Rewards go through AddItemMap, which routes an ITEM_MAP row by type to unlocks, equipment,
 * props, pieces or gold. A diamond purchase that falls short parks a retry, which AddDiamond runs
 * once the balance covers the cost.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// The local (offline) player data: currencies, roles, weapons, equipment, levels, props, tasks,
    /// sign-in, gift bags, lottery and tutorial progress, kept in PlayerPrefs. GameManager calls
    /// Init() once at start (after the tables are loaded) and Update(dt) every frame.
    /// </summary>
    public sealed class GameDataManager : Singleton<GameDataManager>
    {
        /// <summary>
        /// Picks which of the two new-mark sets, and which saved key, the mark methods use.
        /// </summary>
        public enum NewMarkType
        {
            NewRole,
            NewWeapon,
        }

        #region statics

        /// <summary>Tutorial steps run 0..17.</summary>
        public const int MaxTeachStep = 18;

        /// <summary>Level buttons on one chapter page of WndLevel.</summary>
        public const int ChapterIncludeLevelNum = 10;

        /// <summary>STRATEGIC_PROP ids of prop slots 0 heal, 1 ammo, 2 bomb.</summary>
        public static readonly string[] PlayerPropIDs = { "5", "6", "7" };

        /// <summary>Prop id of the weekly integral reel (prop slot 3).</summary>
        const string IntegralReelPropID = "8";

        /// <summary>ITEM_MAP id of the revive token.</summary>
        const string ReliveItemMapID = "121";

        /// <summary>Frame sprite per QualityValue 0..4.</summary>
        public static readonly string[] QualityIconStr = { "ui_zb_kuang_1", "ui_zb_kuang_2", "ui_zb_kuang_3", "ui_zb_kuang_4", "ui_zb_kuang_5" };

        /// <summary>Store product of each diamond pack; pack i is PAY row i + 1.</summary>
        public static readonly string[] DiamondPaySDKNum = { "diamond_pack_1", "diamond_pack_2", "diamond_pack_3", "diamond_pack_4", "diamond_pack_5", "diamond_pack_6" };

        // first-run loadout (Global's default loadout)
        const string DefaultRoleID = "1";
        /// <summary>
        /// On a save with no lock key for this weapon or for DefaultRoleID, Init writes lock 0 for
        /// them, so the first-run loadout starts owned. It is also the fallback when CurWeaponID is
        /// unset.
        /// </summary>
        const string DefaultWeaponID = "WQ02001";
        // fixed tutorial loadout
        const string TeachRoleID = "1";
        /// <summary>
        /// TeachRole and TeachWeapon are new entities made in LoadRolesAndWeapons, separate from
        /// the Roles and Weapons lists.
        /// </summary>
        const string TeachWeaponID = "WQ12003";

        // seconds of the timers in AwardCurTime: 0/1 timed award bags, 2 ad discount
        static readonly float[] AwardDurations = { 300f, 1800f, 3600f };
        // seconds between two free rewarded videos of one key
        const double VideoCoolDown = 4 * 3600;
        /// <summary>
        /// The lock assumed for any id without a stored &lt;id&gt;_Lock key. LowerLock accepts only
        /// values below the stored one, so from 2 an id can move to 1 or 0.
        /// </summary>
        const int DefaultLock = 2;

        #endregion

        #region fields

        /// <summary>
        /// Set before anything else in Init, so a getter reached while loading does not start Init
        /// again. Update does nothing until it is true.
        /// </summary>
        bool mLoaded;
        uint mPlayerGold;
        uint mPlayerDiamond;
        uint mPlayerExp;
        string mPlayerName;
        PlayerDataEntity mPlayer;
        int mTeachStep;
        /// <summary>
        /// This initial array is only the zero-filled default. Init replaces it with ReadInts,
        /// which also yields MaxTeachStep entries.
        /// </summary>
        int[] mTeachSecondaryStep = new int[MaxTeachStep];

        List<RoleDataEntity> mRoles = new List<RoleDataEntity>();
        List<WeaponDataEntity> mWeapons = new List<WeaponDataEntity>();
        /// <summary>
        /// Index i holds the lock of mRoles[i]. Both lists are rebuilt together in
        /// LoadRolesAndWeapons and kept in step by UnLockRole.
        /// </summary>
        List<int> mRoleLocks = new List<int>();
        List<int> mWeaponLocks = new List<int>();
        RoleDataEntity mCurRole;
        WeaponDataEntity mCurWeapon;
        RoleDataEntity mTeachRole;
        WeaponDataEntity mTeachWeapon;
        HashSet<string> mNewRoles = new HashSet<string>();
        HashSet<string> mNewWeapons = new HashSet<string>();
        /// <summary>
        /// Maps a role or weapon id to the fragments held, saved as "id:count," through
        /// WriteCounts.
        /// </summary>
        Dictionary<string, uint> mPieces = new Dictionary<string, uint>();

        Dictionary<string, int> mEquipmentBackpack = new Dictionary<string, int>();
        /// <summary>
        /// Maps a star rank to the (slot, equipment) pairs worn at that rank, as read from the
        /// CurEqiupeds key.
        /// </summary>
        Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> mCurEquiped = new Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>>();
        /// <summary>
        /// Fallback for UnlockEquip when the player config has fewer than five entries.
        /// </summary>
        string[] mUnlockEquip = { "0", "10", "20", "30", "40" };
        bool mHaveNewEquip;

        int mWaitPassLevelIDIndex;

        /// <summary>
        /// Four prop slots. Init replaces the array with ReadUInts of length 4, so a shorter save
        /// is padded with zeros.
        /// </summary>
        uint[] mPlayerPropNums = new uint[4];
        int mReliveCurrency;
        /// <summary>
        /// Revives used in the current run. It is not saved, it is zeroed by Init and whenever
        /// TempWeapon is set to null, and it sets the price in GetReliveCost.
        /// </summary>
        int mRunRevives;

        TaskDataEntity mMonsterTask;
        TaskDataEntity mGoldTask;
        TaskDataEntity mIntegralTask;
        Dictionary<string, TaskDataEntity> mDailyTaskHash;
        bool mHaveNewTask;

        int mSignIndex;
        string mSignDate;
        int[] mWeekSignStates = new int[7];

        Dictionary<int, int> mGiftBeenBoughts = new Dictionary<int, int>();
        int[] mWndMainGiftBags = new int[5];
        /// <summary>
        /// Indexed by an ad's AdID. BugAdvertisement ignores ids outside 0..31.
        /// </summary>
        int[] mADBeenBoughts = new int[32];
        bool[] mGetAward = new bool[2];
        float[] mAwardCurTime = new float[3];
        float mCountDown;
        /// <summary>
        /// Seconds since the timers were last written. Update writes them once this reaches 10.
        /// </summary>
        float mAwardSaveTime;

        Dictionary<string, uint> mLotteryTimesDir = new Dictionary<string, uint>();

        bool mAutoPresent;
        int mLanguageEnum;
        Vector3 mPresentDir = Vector3.zero;

        // a diamond purchase waiting for a top-up
        Action mPendingRetry;
        uint mPendingCost;

        #endregion

        /// <summary>
        /// Raised at the end of each Update with the same dt, after the timers have moved.
        /// </summary>
        public event Action<float> UpdateEventHandler;

        #region load and save

        /// <summary>
        /// Loads every member from PlayerPrefs; a new player gets the first-run values.
        /// </summary>
        public void Init()
        {
            mLoaded = true;
            mPlayerName = PlayerPrefs.GetString("PlayerName", "Player123");
            // Currencies and exp are stored as strings because PlayerPrefs has no uint. GetUInt
            // returns the default when the key is missing or does not parse.
            mPlayerGold = GetUInt("PlayerGold", 0);
            mPlayerDiamond = GetUInt("PlayerDiamond", 0);
            mPlayerExp = GetUInt("PlayerExp", 0);
            mPlayer = new PlayerDataEntity("normal", mPlayerExp);
            mTeachStep = PlayerPrefs.GetInt("TeachStep", 0);
            mTeachSecondaryStep = ReadInts("TeachSecondaryStep", MaxTeachStep);

            // first-run loadout is owned
            if (!PlayerPrefs.HasKey(DefaultRoleID + "_Lock"))
            {
                // Runs before LoadRolesAndWeapons reads the locks, and only when no key exists, so
                // a stored lock of any value is left as it is.
                PlayerPrefs.SetInt(DefaultRoleID + "_Lock", 0);
            }
            if (!PlayerPrefs.HasKey(DefaultWeaponID + "_Lock"))
            {
                PlayerPrefs.SetInt(DefaultWeaponID + "_Lock", 0);
            }
            LoadRolesAndWeapons();
            mNewRoles = new HashSet<string>(ReadStrings("NewRoleMarks"));
            mNewWeapons = new HashSet<string>(ReadStrings("NewWeaponMarks"));
            mPieces = ReadCounts("Pieces");

            mWaitPassLevelIDIndex = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 0);

            LoadEquipment();

            mPlayerPropNums = ReadUInts("PlayerPropNums", 4);
            mReliveCurrency = PlayerPrefs.GetInt("ReliveCurrency", 0);
            // Each load starts a fresh run count. It is not read from the save.
            mRunRevives = 0;

            LoadTasks();

            mSignIndex = PlayerPrefs.GetInt("SignIndex", 0);
            // A first run gets the day before today in the same short-date format, so its last
            // sign-in date is not today.
            mSignDate = PlayerPrefs.GetString("SignDate", DateTime.Now.AddDays(-1).ToShortDateString());
            mWeekSignStates = ReadInts("WeekSignStates", 7);

            mGiftBeenBoughts.Clear();
            // One entry per current gift bag, so keys 0..GiftBags.Count-1 exist after loading even
            // when nothing was bought.
            int[] gifts = ReadInts("GiftBeenBoughts", GiftBags.Count);
            for (int i = 0; i < gifts.Length; i++)
            {
                mGiftBeenBoughts[i] = gifts[i];
            }
            mWndMainGiftBags = ReadInts("WndMainGiftBags", 5);
            mADBeenBoughts = ReadInts("ADBeenBoughts", 32);
            int[] got = ReadInts("GetAward", 2);
            // ReadInts pads to two entries, so got[0] and got[1] exist even with no saved value.
            mGetAward = new bool[] { got[0] != 0, got[1] != 0 };
            string times = PlayerPrefs.GetString("AwardCurTime", string.Empty);
            // Each timer first gets its full AwardDurations length, so timers missing from the
            // save start full.
            for (int i = 0; i < mAwardCurTime.Length; i++)
            {
                mAwardCurTime[i] = AwardDurations[i];
            }
            if (!string.IsNullOrEmpty(times))
            {
                string[] parts = times.Split(',');
                // Stored values overwrite by position. For example, "120.5,0" sets the timers to
                // 120.5 and 0 and leaves the third at 3600. A malformed entry makes float.Parse
                // throw.
                for (int i = 0; i < mAwardCurTime.Length && i < parts.Length; i++)
                {
                    // Invariant culture matches SaveAwardTimes, so a '.' decimal point parses the
                    // same whatever the device language.
                    mAwardCurTime[i] = float.Parse(parts[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            // The video countdown is not saved and starts at zero on each load.
            mCountDown = 0f;

            mLotteryTimesDir = ReadCounts("LotteryTimes");
            // Every LOTTERY id gets an entry, 0 if new, so lookups by id always find a value.
            foreach (string id in DataContainer<string, LOTTERY>.Instance.IDs)
            {
                if (!mLotteryTimesDir.ContainsKey(id))
                {
                    mLotteryTimesDir[id] = 0;
                }
            }

            mAutoPresent = PlayerPrefs.GetInt("AutoPresent", 0) != 0;
            // The default is the int value of SystemLanguage.English.
            mLanguageEnum = PlayerPrefs.GetInt("LanguageEnum", (int)SystemLanguage.English);
            // A parked diamond retry does not survive a reload.
            mPendingRetry = null;
        }

        /// <summary>
        /// Lets each getter and mutator load on first use if Init has not run yet.
        /// </summary>
        void EnsureLoaded()
        {
            if (!mLoaded)
            {
                Init();
            }
        }

        void LoadRolesAndWeapons()
        {
            mRoles.Clear();
            mRoleLocks.Clear();
            foreach (string id in DataContainer<string, ROLE>.Instance.IDs)
            {
                // Each role's constructor value is read from the key named by the bare id,
                // defaulting to 1. Its lock is read from id + "_Lock", defaulting to DefaultLock.
                mRoles.Add(new RoleDataEntity(id, PlayerPrefs.GetInt(id, 1)));
                mRoleLocks.Add(PlayerPrefs.GetInt(id + "_Lock", DefaultLock));
            }
            mWeapons.Clear();
            mWeaponLocks.Clear();
            foreach (string id in DataContainer<string, WEAPON>.Instance.IDs)
            {
                mWeapons.Add(new WeaponDataEntity(id, PlayerPrefs.GetInt(id, 1)));
                mWeaponLocks.Add(PlayerPrefs.GetInt(id + "_Lock", DefaultLock));
            }
            string roleID = PlayerPrefs.GetString("CurRoleID", DefaultRoleID);
            string weaponID = PlayerPrefs.GetString("CurWeaponID", DefaultWeaponID);
            // An id no longer in the table still yields a current role. It is built on the spot
            // and not added to mRoles, so FindRole will not return it.
            mCurRole = FindRole(roleID) ?? new RoleDataEntity(roleID, PlayerPrefs.GetInt(roleID, 1));
            mCurWeapon = FindWeapon(weaponID) ?? new WeaponDataEntity(weaponID, PlayerPrefs.GetInt(weaponID, 1));
            mTeachRole = new RoleDataEntity(TeachRoleID, 1);
            mTeachWeapon = new WeaponDataEntity(TeachWeaponID, 1);
        }

        void LoadEquipment()
        {
            mEquipmentBackpack = new Dictionary<string, int>();
            // The backpack uses ';' between entries and '=' before the count. For example,
            // "A|3=2;" means two of equipment A at level id 3. SaveEquipmentBackpack writes the
            // same format.
            foreach (KeyValuePair<string, uint> kv in ReadCounts("EquipmentBackpack", ';', '='))
            {
                mEquipmentBackpack[kv.Key] = (int)kv.Value;
            }
            mCurEquiped = new Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>>();
            // Reset before the sum below so that a reload does not add to an older total.
            EquipmentFightPoint = 0;
            // one "star|slot|equipID|equipLvID," entry per worn item (written by WndEquipment)
            foreach (string entry in PlayerPrefs.GetString("CurEqiupeds", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // For example, "2|1|A|5" puts equipment A with level id 5 in slot 1 of star rank 2
                // and adds its FightPoint. A non-numeric star, slot or level id makes Parse throw.
                string[] parts = entry.Split('|');
                // Entries with fewer than four fields are skipped.
                if (parts.Length < 4)
                {
                    continue;
                }
                int star = int.Parse(parts[0]);
                EquipmentDataEntity equip = new EquipmentDataEntity(parts[2], uint.Parse(parts[3]), 1);
                if (!mCurEquiped.ContainsKey(star))
                {
                    mCurEquiped[star] = new List<KeyValuePair<int, EquipmentDataEntity>>();
                }
                mCurEquiped[star].Add(new KeyValuePair<int, EquipmentDataEntity>(int.Parse(parts[1]), equip));
                EquipmentFightPoint += equip.FightPoint;
            }
            mHaveNewEquip = PlayerPrefs.GetInt("HaveNewEquip", 0) != 0;
        }

        void LoadTasks()
        {
            mMonsterTask = TaskDataEntity.LoadChain(TaskDataEntity.MonsterChain);
            mGoldTask = TaskDataEntity.LoadChain(TaskDataEntity.GoldChain);
            mIntegralTask = TaskDataEntity.LoadChain(TaskDataEntity.IntegralChain);
            // Daily tasks are built lazily by DailyTaskHash, so InitDailyTaskData checks the date
            // on first use.
            mDailyTaskHash = null;
            mHaveNewTask = PlayerPrefs.GetInt("HaveNewTask", 0) != 0;
        }

        /// <summary>
        /// Writes the account: name, currencies, exp, tutorial and timers.
        /// </summary>
        public void SaveAccountData()
        {
            // Gold, diamonds and exp are also written by their own mutators. This call rewrites
            // them together with the tutorial, revive and timer values, then flushes.
            PlayerPrefs.SetString("PlayerName", mPlayerName);
            PlayerPrefs.SetString("PlayerGold", mPlayerGold.ToString());
            PlayerPrefs.SetString("PlayerDiamond", mPlayerDiamond.ToString());
            PlayerPrefs.SetString("PlayerExp", mPlayerExp.ToString());
            PlayerPrefs.SetInt("TeachStep", mTeachStep);
            WriteInts("TeachSecondaryStep", mTeachSecondaryStep);
            PlayerPrefs.SetInt("ReliveCurrency", mReliveCurrency);
            SaveAwardTimes();
            PlayerPrefs.Save();
        }

        /// <summary>
        /// This class writes the three task chains only here and does not call their Save anywhere
        /// else.
        /// </summary>
        public void SaveTaskData()
        {
            mMonsterTask.Save();
            mGoldTask.Save();
            mIntegralTask.Save();
            PlayerPrefs.Save();
        }

        public void SaveSignIn()
        {
            // The SignIndex and SignDate setters only change fields. This call stores them along
            // with the week states and flushes.
            PlayerPrefs.SetInt("SignIndex", mSignIndex);
            PlayerPrefs.SetString("SignDate", mSignDate);
            WriteInts("WeekSignStates", mWeekSignStates);
            PlayerPrefs.Save();
        }

        void SaveAwardTimes()
        {
            // Invariant culture keeps '.' as the decimal mark so that Init's float.Parse reads it
            // back. Only the PlayerPrefs value is set here; nothing is flushed.
            string[] parts = new string[mAwardCurTime.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = mAwardCurTime[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            PlayerPrefs.SetString("AwardCurTime", string.Join(",", parts));
        }

        void SaveEquipmentBackpack()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in mEquipmentBackpack)
            {
                // Writes "key=count;" per entry, the format LoadEquipment reads with ';' and '='.
                sb.Append(kv.Key).Append('=').Append(kv.Value).Append(';');
            }
            PlayerPrefs.SetString("EquipmentBackpack", sb.ToString());
        }

        /// <summary>
        /// Setting true wipes the save and starts as a new player (hidden debug button).
        /// </summary>
        public bool Reset
        {
            set
            {
                // DeleteAll removes every PlayerPrefs key, not only the ones used here, and Init
                // then reloads first-run values. Setting false does nothing.
                if (value)
                {
                    PlayerPrefs.DeleteAll();
                    Init();
                }
            }
        }

        #endregion

        #region account and currency

        public string PlayerName
        {
            get { EnsureLoaded(); return mPlayerName; }
            set
            {
                EnsureLoaded();
                mPlayerName = value;
                // The name is written without a flush.
                PlayerPrefs.SetString("PlayerName", value);
            }
        }

        public uint PlayerGold
        {
            get { EnsureLoaded(); return mPlayerGold; }
        }

        public uint PlayerDiamond
        {
            get { EnsureLoaded(); return mPlayerDiamond; }
        }

        public uint PlayerExp
        {
            get { EnsureLoaded(); return mPlayerExp; }
            set
            {
                EnsureLoaded();
                mPlayerExp = value;
                PlayerPrefs.SetString("PlayerExp", value.ToString());
            }
        }

        public PlayerDataEntity Player
        {
            get { EnsureLoaded(); return mPlayer; }
            set { mPlayer = value; }
        }

        public void AddGold(uint num)
        {
            EnsureLoaded();
            mPlayerGold += num;
            // Written at once but not flushed. AddItemMap and GetRewardOfDailyTask flush after
            // calling it.
            PlayerPrefs.SetString("PlayerGold", mPlayerGold.ToString());
        }

        public void AddGold(int num)
        {
            // Negative amounts are ignored rather than subtracted. Spending goes through CostGold.
            if (num >= 0)
            {
                AddGold((uint)num);
            }
        }

        public void AddDiamond(uint num)
        {
            EnsureLoaded();
            mPlayerDiamond += num;
            PlayerPrefs.SetString("PlayerDiamond", mPlayerDiamond.ToString());
            // a purchase that fell short runs again once the balance covers it
            if (mPendingRetry != null && mPlayerDiamond >= mPendingCost)
            {
                // The retry is cleared before it runs, so a retry that falls short again can park
                // itself anew. For example, with cost 50 and balance 30, adding 25 gives 55 and
                // runs it.
                Action retry = mPendingRetry;
                mPendingRetry = null;
                retry();
            }
        }

        public void AddDiamond(int num)
        {
            if (num >= 0)
            {
                AddDiamond((uint)num);
            }
        }

        public void CostGold(uint cost, Action onPaid)
        {
            CostGold(cost, onPaid, null, null, null, null);
        }

        /// <summary>
        /// Takes the gold and only then calls onPaid; with the arrays given, the spoils window
        /// shows them. A short balance prompts and calls nothing.
        /// </summary>
        public void CostGold(uint cost, Action onPaid, string[] icons, string[] frames, string[] names, uint[] nums)
        {
            EnsureLoaded();
            // Unlike CostDiamond, a short gold balance keeps no retry.
            if (mPlayerGold < cost)
            {
                ShowPrompt(Localization.Get("1450043"));
                return;
            }
            // Deducted and stored before Paid, so onPaid sees the new balance.
            mPlayerGold -= cost;
            PlayerPrefs.SetString("PlayerGold", mPlayerGold.ToString());
            Paid(onPaid, icons, frames, names, nums);
        }

        public void CostDiamond(uint cost, Action onPaid, Action retry)
        {
            CostDiamond(cost, true, onPaid, retry, null, null, null, null);
        }

        public void CostDiamond(uint cost, Action onPaid, Action retry, string[] icons, string[] frames, string[] names, uint[] nums)
        {
            CostDiamond(cost, true, onPaid, retry, icons, frames, names, nums);
        }

        public void CostDiamond(uint cost, bool promptLack, Action onPaid, Action retry)
        {
            CostDiamond(cost, promptLack, onPaid, retry, null, null, null, null);
        }

        /// <summary>
        /// Takes the diamonds and only then calls onPaid. A short balance opens WndLackDiamond
        /// (when promptLack) and keeps retry to run again after a top-up covers the cost.
        /// </summary>
        public void CostDiamond(uint cost, bool promptLack, Action onPaid, Action retry, string[] icons, string[] frames, string[] names, uint[] nums)
        {
            EnsureLoaded();
            if (mPlayerDiamond < cost)
            {
                // Parked even when retry is null, which clears an earlier one. With promptLack
                // false, the shortfall shows nothing to the player.
                mPendingRetry = retry;
                mPendingCost = cost;
                if (promptLack)
                {
                    Window<WndLackDiamond>.Instance.Open(true);
                }
                return;
            }
            // A successful purchase drops any parked retry.
            mPendingRetry = null;
            mPlayerDiamond -= cost;
            PlayerPrefs.SetString("PlayerDiamond", mPlayerDiamond.ToString());
            Paid(onPaid, icons, frames, names, nums);
        }

        void Paid(Action onPaid, string[] icons, string[] frames, string[] names, uint[] nums)
        {
            // Flushes first, so the deduction is on disk before onPaid runs. The spoils window
            // opens only when all four arrays are given.
            PlayerPrefs.Save();
            if (onPaid != null)
            {
                onPaid();
            }
            if (icons != null && frames != null && names != null && nums != null)
            {
                Window<WndLevelGetSpoils>.Instance.Open(true);
                Window<WndLevelGetSpoils>.Instance.SetShowInfo(icons, frames, names, nums);
            }
        }

        void ShowPrompt(string text)
        {
            // An already open prompt has its tween restarted instead of opening a second one. The
            // text is set in both cases.
            if (!Window<WndCostPrompt>.Exist)
            {
                Window<WndCostPrompt>.Instance.Open();
            }
            else
            {
                Window<WndCostPrompt>.Instance.ReastTween();
            }
            Window<WndCostPrompt>.Instance.LabelPrompt.text = text;
        }

        #endregion

        #region roles and weapons

        public List<RoleDataEntity> Roles
        {
            get { EnsureLoaded(); return mRoles; }
        }

        public List<WeaponDataEntity> Weapons
        {
            get { EnsureLoaded(); return mWeapons; }
        }

        /// <summary>0 owned, 1 unlocked for purchase, 2 locked; parallel to Roles.</summary>
        public List<int> RoleLocks
        {
            get { EnsureLoaded(); return mRoleLocks; }
        }

        public List<int> WeaponLocks
        {
            get { EnsureLoaded(); return mWeaponLocks; }
        }

        public RoleDataEntity CurRole
        {
            get { EnsureLoaded(); return mCurRole; }
            set
            {
                // Neither this setter nor CurWeapon's loads or flushes. EquipRole and EquipWeapon
                // add the flush.
                mCurRole = value;
                PlayerPrefs.SetString("CurRoleID", value.ResID);
            }
        }

        public WeaponDataEntity CurWeapon
        {
            get { EnsureLoaded(); return mCurWeapon; }
            set
            {
                mCurWeapon = value;
                PlayerPrefs.SetString("CurWeaponID", value.ResID);
            }
        }

        public string CurWeaponID
        {
            get { return CurWeapon.ResID; }
        }

        public RoleDataEntity TeachRole
        {
            get { EnsureLoaded(); return mTeachRole; }
        }

        public WeaponDataEntity TeachWeapon
        {
            get { EnsureLoaded(); return mTeachWeapon; }
        }

        /// <summary>Role picked up in the current level; cleared when play ends.</summary>
        public RoleDataEntity TempRole { get; set; }

        /// <summary>Weapon picked up in the current level; clearing it ends the run's revive count.</summary>
        public WeaponDataEntity TempWeapon
        {
            get { return mTempWeapon; }
            set
            {
                // Setting null also zeroes the run's revive count used by FirstRevive and
                // GetReliveCost.
                mTempWeapon = value;
                if (value == null)
                {
                    mRunRevives = 0;
                }
            }
        }
        WeaponDataEntity mTempWeapon;

        public void EquipRole(RoleDataEntity role)
        {
            // Prefers the instance from Roles, so CurRole is the same object the list holds and
            // later changes to it show in both.
            CurRole = FindRole(role.ResID) ?? role;
            PlayerPrefs.Save();
        }

        public void EquipWeapon(WeaponDataEntity weapon)
        {
            CurWeapon = FindWeapon(weapon.ResID) ?? weapon;
            PlayerPrefs.Save();
        }

        public void EquipWeapon(string resID)
        {
            EnsureLoaded();
            // An id missing from Weapons still becomes current, as a new entity built with its
            // stored value.
            CurWeapon = FindWeapon(resID) ?? new WeaponDataEntity(resID, PlayerPrefs.GetInt(resID, 1));
            PlayerPrefs.Save();
        }

        RoleDataEntity FindRole(string resID)
        {
            foreach (RoleDataEntity role in mRoles)
            {
                if (role.ResID == resID)
                {
                    return role;
                }
            }
            return null;
        }

        WeaponDataEntity FindWeapon(string resID)
        {
            foreach (WeaponDataEntity weapon in mWeapons)
            {
                if (weapon.ResID == resID)
                {
                    return weapon;
                }
            }
            return null;
        }

        public bool UnLockRole(string resID, int state)
        {
            return UnLockRole(resID, state, null, 0);
        }

        /// <summary>
        /// Lowers the stored lock of the role to state; true only when it dropped. A drop to 0
        /// also grants the row's bonus item.
        /// </summary>
        public bool UnLockRole(string resID, int state, string hideAddID, int hideAddNum)
        {
            EnsureLoaded();
            // Decided by the stored key, not by RoleLocks, so an id missing from the table can
            // still be unlocked.
            if (!LowerLock(resID, state))
            {
                return false;
            }
            int index = mRoles.FindIndex(r => r.ResID == resID);
            if (index >= 0)
            {
                // Keeps the in-memory list in step with the key just written.
                mRoleLocks[index] = state;
            }
            GrantHideAdd(state, hideAddID, hideAddNum);
            return true;
        }

        public bool UnLockWeapon(string resID, int state)
        {
            return UnLockWeapon(resID, state, null, 0);
        }

        public bool UnLockWeapon(string resID, int state, string hideAddID, int hideAddNum)
        {
            EnsureLoaded();
            if (!LowerLock(resID, state))
            {
                return false;
            }
            int index = mWeapons.FindIndex(w => w.ResID == resID);
            if (index >= 0)
            {
                mWeaponLocks[index] = state;
            }
            GrantHideAdd(state, hideAddID, hideAddNum);
            return true;
        }

        /// <summary>
        /// Accepts only a lower value. With stored 2, state 1 writes 1 and returns true, while
        /// state 2 returns false. A stored 0 refuses any state.
        /// </summary>
        bool LowerLock(string resID, int state)
        {
            string key = resID + "_Lock";
            if (state >= PlayerPrefs.GetInt(key, DefaultLock))
            {
                return false;
            }
            PlayerPrefs.SetInt(key, state);
            return true;
        }

        void GrantHideAdd(int state, string hideAddID, int hideAddNum)
        {
            // The bonus item needs an unlock to 0, a non-empty id, a positive count and an
            // existing ITEM_MAP row.
            if (state == 0 && !string.IsNullOrEmpty(hideAddID) && hideAddNum > 0
                && DataContainer<string, ITEM_MAP>.Instance[hideAddID] != null)
            {
                AddItemMap(hideAddID, (uint)hideAddNum);
            }
        }

        public bool RoleIsUnLock(string resID)
        {
            // Reads the key directly, so it works before Init and for any id that uses the same
            // _Lock key form.
            return PlayerPrefs.GetInt(resID + "_Lock", DefaultLock) == 0;
        }

        /// <summary>Weapon ids parallel to Player.WeaponRecom (GoodsID is an ITEM_MAP id).</summary>
        public List<string> WeaponIDs
        {
            get
            {
                List<string> ids = new List<string>();
                foreach (var recom in Player.WeaponRecom)
                {
                    ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance[recom.GoodsID];
                    // A goods id with no ITEM_MAP row is passed through unchanged.
                    ids.Add(item != null ? item.BagItemResID : recom.GoodsID);
                }
                return ids;
            }
        }

        public bool WeaponIsUnLockByBagId(string goodsID)
        {
            ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance[goodsID];
            string resID = item != null ? item.BagItemResID : goodsID;
            return PlayerPrefs.GetInt(resID + "_Lock", DefaultLock) == 0;
        }

        public uint GetPieceByResID(string resID)
        {
            EnsureLoaded();
            uint num;
            return mPieces.TryGetValue(resID, out num) ? num : 0;
        }

        /// <summary>
        /// Adds fragments of a role or weapon; enough of them unlock it.
        /// </summary>
        void AddPieces(string unlockType, string resID, uint num)
        {
            // For example, holding 3, adding 5 and needing 6 unlocks the item and keeps 2; if it
            // was already unlocked, all 8 stay. With no table row, need is 0 and pieces only
            // accumulate.
            uint have = GetPieceByResID(resID) + num;
            uint need = 0;
            // UnlockType "3", after trimming spaces, means a role. Anything else is treated as a
            // weapon.
            bool isRole = unlockType.Trim() == "3";
            if (isRole)
            {
                need = DataContainer<string, ROLE>.Instance[resID] != null ? new RoleDataEntity(resID).PieceNum : 0;
            }
            else
            {
                need = DataContainer<string, WEAPON>.Instance[resID] != null ? new WeaponDataEntity(resID).PieceNum : 0;
            }
            if (need > 0 && have >= need)
            {
                bool unlocked = isRole ? UnLockRole(resID, 0) : UnLockWeapon(resID, 0);
                if (unlocked)
                {
                    have -= need;
                }
            }
            mPieces[resID] = have;
            WriteCounts("Pieces", mPieces);
        }

        public void SetNewRoleOrWeaponMark(NewMarkType type, string resID, bool isNew)
        {
            EnsureLoaded();
            HashSet<string> marks = type == NewMarkType.NewRole ? mNewRoles : mNewWeapons;
            if (isNew)
            {
                marks.Add(resID);
            }
            else
            {
                marks.Remove(resID);
            }
            // The whole set is rewritten as a comma list on every change. It is not flushed.
            PlayerPrefs.SetString(type == NewMarkType.NewRole ? "NewRoleMarks" : "NewWeaponMarks", string.Join(",", marks));
        }

        public bool GetNewRoleOrWeaponMark(NewMarkType type, string resID)
        {
            EnsureLoaded();
            return (type == NewMarkType.NewRole ? mNewRoles : mNewWeapons).Contains(resID);
        }

        public bool ExistNewRole()
        {
            EnsureLoaded();
            return mNewRoles.Count > 0;
        }

        public bool ExistNewWeapon()
        {
            EnsureLoaded();
            return mNewWeapons.Count > 0;
        }

        public uint PlayerFightPoint
        {
            // Does not call EnsureLoaded itself, but CurRole and CurWeapon do. EquipmentFightPoint
            // is the sum LoadEquipment made, or whatever value was set since.
            get { return CurRole.FightPoint + CurWeapon.FightPoint + EquipmentFightPoint; }
        }

        public void SaveBestWeaponID(string itemMapID)
        {
            PlayerPrefs.SetString("BestWeaponID", itemMapID);
        }

        /// <summary>Zeroes today's video counters of every role and weapon.</summary>
        public void ResetallLimitPlaytime()
        {
            // Only ids in Roles and Weapons are reset, and nothing is flushed.
            EnsureLoaded();
            foreach (RoleDataEntity role in mRoles)
            {
                PlayerPrefs.SetInt("LimitPlaytime_" + role.ResID, 0);
            }
            foreach (WeaponDataEntity weapon in mWeapons)
            {
                PlayerPrefs.SetInt("LimitPlaytime_" + weapon.ResID, 0);
            }
        }

        #endregion

        #region equipment

        /// <summary>"equipID|equipLvID" → count.</summary>
        public Dictionary<string, int> EquipmentBackpack
        {
            get { EnsureLoaded(); return mEquipmentBackpack; }
        }

        public Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> CurEquiped
        {
            get { EnsureLoaded(); return mCurEquiped; }
            set { mCurEquiped = value; }
        }

        public uint EquipmentFightPoint { get; set; }

        /// <summary>Passed levels needed for equipment of star rank 1..5.</summary>
        public string[] UnlockEquip
        {
            get
            {
                List<string> fromConfig = Player.UnlockEquip;
                // The config list is used only when it has at least five entries; otherwise the
                // fixed 0, 10, 20, 30, 40 apply.
                return fromConfig != null && fromConfig.Count >= 5 ? fromConfig.ToArray() : mUnlockEquip;
            }
        }

        public bool HaveNewEquip
        {
            get { EnsureLoaded(); return mHaveNewEquip; }
            set
            {
                mHaveNewEquip = value;
                PlayerPrefs.SetInt("HaveNewEquip", value ? 1 : 0);
            }
        }

        public void AddEquipment(string equipID, uint equipLvID, int delta)
        {
            EnsureLoaded();
            // Delta may be negative. With "A|3" at 1, a delta of -1 removes the key rather than
            // storing 0.
            string key = equipID + "|" + equipLvID;
            int count;
            mEquipmentBackpack.TryGetValue(key, out count);
            count += delta;
            if (count > 0)
            {
                mEquipmentBackpack[key] = count;
            }
            else
            {
                mEquipmentBackpack.Remove(key);
            }
            // Written without a flush.
            SaveEquipmentBackpack();
            // the backpack window shows the same stock: its only feed
            if (Window<WndBackpack>.Exist)
            {
                Window<WndBackpack>.Instance.UpdateEquipment(equipID, equipLvID, delta);
            }
        }

        /// <summary>
        /// Adds new equipment at its first growth row; an id that is no equipment goes through its
        /// ITEM_MAP row.
        /// </summary>
        public void AddEquipment(string resID, int num)
        {
            Equipment row = DataContainer<string, Equipment>.Instance[resID];
            if (row == null)
            {
                // An id that is not equipment grants the first ITEM_MAP row that points at it and
                // whose type is not 1. Type 1 would route back here through AddItemMap. If nothing
                // matches, nothing is granted.
                foreach (KeyValuePair<string, ITEM_MAP> kv in DataContainer<string, ITEM_MAP>.Instance.Items)
                {
                    if (kv.Value.BagItemResID == resID && kv.Value.TypeValue != 1)
                    {
                        AddItemMap(kv.Key, (uint)num);
                        return;
                    }
                }
                return;
            }
            // New equipment enters with its LevelGrowthIndex as the level id, and the
            // new-equipment flag is raised.
            AddEquipment(resID, row.LevelGrowthIndex, num);
            HaveNewEquip = true;
        }

        #endregion

        #region levels

        /// <summary>Campaign levels passed; the next level ID is this + 1.</summary>
        public int WaitPassLevelIDIndex
        {
            get { EnsureLoaded(); return mWaitPassLevelIDIndex; }
        }

        /// <summary>Called on every win: only the first clear of the next level moves on.</summary>
        public void UnLockLevel()
        {
            EnsureLoaded();
            // For example, with index 4, a win on level 5 moves the index to 5, while replaying
            // level 3 changes nothing. The count stops at MaxLevelNum.
            if (Data.Global.LevelID == mWaitPassLevelIDIndex + 1 && mWaitPassLevelIDIndex < MaxLevelNum)
            {
                mWaitPassLevelIDIndex++;
                PlayerPrefs.SetInt("WaitPassLevelIDIndex", mWaitPassLevelIDIndex);
                PlayerPrefs.Save();
            }
        }

        /// <summary>Index levelID − 1: non-zero = locked.</summary>
        public List<int> LevelLocks
        {
            get
            {
                // Covers every button of every chapter page. For example, 23 levels give 3 pages
                // and 30 entries; with index 4, ids 1..5 are 0 and ids 6..30 are 1.
                int count = Math.Max(MaxLevelNum, MaxChapterNum * ChapterIncludeLevelNum);
                List<int> locks = new List<int>(count);
                for (int id = 1; id <= count; id++)
                {
                    locks.Add(id > WaitPassLevelIDIndex + 1 ? 1 : 0);
                }
                return locks;
            }
        }

        /// <summary>Campaign levels: Outline rows without the three extra rows (999, 1000, 2001).</summary>
        public int MaxLevelNum
        {
            // Never below zero, so a table with fewer than three rows gives 0 levels.
            get { return Math.Max(0, DataContainer<string, Outline>.Instance.Items.Count - 3); }
        }

        public int MaxChapterNum
        {
            // Ceiling division with at least one page. For example, 23 levels give (23 + 9) / 10 =
            // 3, and 0 levels give 1.
            get { return Math.Max(1, (MaxLevelNum + ChapterIncludeLevelNum - 1) / ChapterIncludeLevelNum); }
        }

        public int WaitPassChapterIndex
        {
            // Capped at the last page. For example, index 25 gives page 2, and with 3 pages index
            // 30 also gives 2.
            get { return Math.Min(WaitPassLevelIDIndex / ChapterIncludeLevelNum, MaxChapterNum - 1); }
        }

        #endregion

        #region props and revive

        /// <summary>0 heal, 1 ammo, 2 bomb, 3 weekly integral reel.</summary>
        public uint[] PlayerPropNums
        {
            get { EnsureLoaded(); return mPlayerPropNums; }
        }

        public void AddProp(int slot, uint num)
        {
            EnsureLoaded();
            // A slot outside 0..3 throws. The whole array is rewritten without a flush.
            mPlayerPropNums[slot] += num;
            WriteUInts("PlayerPropNums", mPlayerPropNums);
        }

        public void AddProp(int slot, int num)
        {
            if (num >= 0)
            {
                AddProp(slot, (uint)num);
            }
        }

        /// <summary>Adds a prop by its id: a prop slot, the integral reel or revive tokens.</summary>
        public void AddPropByID(string resID, uint num)
        {
            // "5", "6" and "7" map to slots 0, 1 and 2 by their position in PlayerPropIDs.
            int slot = Array.IndexOf(PlayerPropIDs, resID);
            if (slot >= 0)
            {
                AddProp(slot, num);
            }
            else if (resID == IntegralReelPropID)
            {
                AddProp((int)EPropID.EPID_WEEK_INTEGRAL, num);
            }
            else if (IsReliveToken(resID))
            {
                // The uint count is cast to int for the revive balance.
                AddReliveCurrency((int)num);
            }
            else
            {
                Debug.LogWarning("AddPropByID: unknown prop " + resID);
            }
        }

        bool IsReliveToken(string resID)
        {
            // Matches either the token's ITEM_MAP id or the bag id that row points to.
            if (resID == ReliveItemMapID)
            {
                return true;
            }
            ITEM_MAP token = DataContainer<string, ITEM_MAP>.Instance[ReliveItemMapID];
            return token != null && token.BagItemResID == resID;
        }

        public bool CostProp(int slot, uint num = 1)
        {
            EnsureLoaded();
            // A short count leaves the slot unchanged and returns false.
            if (mPlayerPropNums[slot] < num)
            {
                return false;
            }
            mPlayerPropNums[slot] -= num;
            WriteUInts("PlayerPropNums", mPlayerPropNums);
            return true;
        }

        public void AddReliveCurrency(int delta)
        {
            EnsureLoaded();
            // Clamped at zero, so a large negative delta empties the balance instead of going
            // below it.
            mReliveCurrency = Math.Max(0, mReliveCurrency + delta);
            PlayerPrefs.SetInt("ReliveCurrency", mReliveCurrency);
        }

        public int GetReliveCurrencys()
        {
            EnsureLoaded();
            return mReliveCurrency;
        }

        /// <summary>The first revive of a run is free.</summary>
        public bool FirstRevive()
        {
            return mRunRevives == 0;
        }

        /// <summary>Diamonds for the next revive of this run: 10 more each time.</summary>
        public uint GetReliveCost()
        {
            // Zero or one revive so far costs 10, two cost 20 and three cost 30.
            return (uint)(10 * Math.Max(1, mRunRevives));
        }

        public void ReliveSuccess()
        {
            // Callers count a revive here. In this class, nothing resets the count except Init and
            // clearing TempWeapon.
            mRunRevives++;
        }

        #endregion

        #region item map rewards

        /// <summary>
        /// Grants num of an ITEM_MAP entry by its TypeValue; id "2" is diamonds.
        /// </summary>
        public void AddItemMap(string itemMapID, uint num)
        {
            // Diamonds skip the table lookup.
            if (itemMapID == "2")
            {
                AddDiamond(num);
                return;
            }
            ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance[itemMapID];
            if (item == null)
            {
                Debug.LogWarning("AddItemMap: no ITEM_MAP " + itemMapID);
                return;
            }
            switch ((int)item.TypeValue)
            {
                // Weapon: unlocked to 0 regardless of num, and marked new only when the lock
                // actually dropped.
                case 0:
                    if (UnLockWeapon(item.BagItemResID, 0))
                    {
                        SetNewRoleOrWeaponMark(NewMarkType.NewWeapon, item.BagItemResID, true);
                    }
                    break;
                case 1:
                    AddEquipment(item.BagItemResID, (int)num);
                    break;
                // Props: both types go by the row's bag id to a prop slot, the integral reel or
                // revive tokens.
                case 2:
                case 5:
                    AddPropByID(item.BagItemResID, num);
                    break;
                case 3:
                    if (UnLockRole(item.BagItemResID, 0))
                    {
                        SetNewRoleOrWeaponMark(NewMarkType.NewRole, item.BagItemResID, true);
                    }
                    break;
                // Pieces use the row's UnlockType and UnlockId, not BagItemResID.
                case 4:
                    AddPieces(item.UnlockType ?? string.Empty, item.UnlockId, num);
                    break;
                case 6:
                    AddGold(num);
                    break;
                default:
                    Debug.LogWarning("AddItemMap: type " + item.TypeValue + " of " + itemMapID);
                    break;
            }
            // Reached for every type, including unknown ones. Only a missing row returns without a
            // flush.
            PlayerPrefs.Save();
        }

        #endregion

        #region tasks

        public TaskDataEntity MonsterTask
        {
            get { EnsureLoaded(); return mMonsterTask; }
        }

        public TaskDataEntity GoldTask
        {
            get { EnsureLoaded(); return mGoldTask; }
        }

        public TaskDataEntity IntegralTask
        {
            get { EnsureLoaded(); return mIntegralTask; }
        }

        public Dictionary<string, TaskDataEntity> DailyTaskHash
        {
            get
            {
                EnsureLoaded();
                // Built on the first read after each load.
                if (mDailyTaskHash == null)
                {
                    InitDailyTaskData();
                }
                return mDailyTaskHash;
            }
        }

        /// <summary>
        /// Builds the daily tasks; on a new day their progress starts again.
        /// </summary>
        public void InitDailyTaskData()
        {
            EnsureLoaded();
            string today = DateTime.Now.ToShortDateString();
            // Compares today's short date with the stored one and stores today at once, so only
            // the first build of a day resets progress.
            bool newDay = PlayerPrefs.GetString("DailyTaskDate", string.Empty) != today;
            PlayerPrefs.SetString("DailyTaskDate", today);
            mDailyTaskHash = new Dictionary<string, TaskDataEntity>();
            foreach (TaskDataEntity task in TaskDataEntity.LoadDaily())
            {
                if (newDay)
                {
                    task.ResetDaily();
                }
                mDailyTaskHash[task.ResID] = task;
            }
        }

        public void AddDailyTask(ETaskType type, int num = 1)
        {
            foreach (TaskDataEntity task in DailyTaskHash.Values)
            {
                // Only tasks of this type that are not yet rewarded advance. A negative num adds
                // 0.
                if (task.TaskType == (int)type && !task.DailyGotReward)
                {
                    bool wasDone = task.DailyCurrentDegree >= task.CompletionValue;
                    task.AddDailyDegree((uint)Math.Max(0, num));
                    // Flags only the step into completion. With CompletionValue 5, going from 4 to
                    // 5 sets HaveNewTask, but later additions do not.
                    if (!wasDone && task.DailyCurrentDegree >= task.CompletionValue)
                    {
                        HaveNewTask = true;
                    }
                }
            }
        }

        public ETaskFinishType GetDailyTaskFinishType(string resID)
        {
            TaskDataEntity task;
            if (!DailyTaskHash.TryGetValue(resID, out task))
            {
                // An unknown id counts as not finished, so GetRewardOfDailyTask ignores it.
                return ETaskFinishType.ETFT_NotFinished;
            }
            if (task.DailyGotReward)
            {
                return ETaskFinishType.ETFT_GotReward;
            }
            return task.DailyCurrentDegree >= task.CompletionValue ? ETaskFinishType.ETFT_Finished : ETaskFinishType.ETFT_NotFinished;
        }

        /// <summary>Grants a finished daily task's gold (else diamonds) once.</summary>
        public void GetRewardOfDailyTask(string resID)
        {
            if (GetDailyTaskFinishType(resID) != ETaskFinishType.ETFT_Finished)
            {
                return;
            }
            TaskDataEntity task = DailyTaskHash[resID];
            // A positive gold award takes precedence. Otherwise the diamond award is given, which
            // can also run a parked diamond retry.
            if (task.Award > 0)
            {
                AddGold(task.Award);
            }
            else
            {
                AddDiamond(task.AwardDiamond);
            }
            // Marked before the flush, so a second call finds ETFT_GotReward and returns.
            task.SetDailyGotReward();
            PlayerPrefs.Save();
        }

        public bool HaveNewTask
        {
            get { EnsureLoaded(); return mHaveNewTask; }
            set
            {
                mHaveNewTask = value;
                PlayerPrefs.SetInt("HaveNewTask", value ? 1 : 0);
            }
        }

        #endregion

        #region sign-in

        /// <summary>Next day to claim, 0..6.</summary>
        public int SignIndex
        {
            get { EnsureLoaded(); return mSignIndex; }
            // Both setters only change the field. SaveSignIn writes them.
            set { mSignIndex = value; }
        }

        public string SignDate
        {
            get { EnsureLoaded(); return mSignDate; }
            set { mSignDate = value; }
        }

        /// <summary>1 = claimed.</summary>
        public int[] WeekSignStates
        {
            get { EnsureLoaded(); return mWeekSignStates; }
        }

        #endregion

        #region gift bags and timed awards

        public List<GIFTBAG> GiftBags
        {
            get
            {
                // Built anew on each read, in the table's id order. The indexes used by
                // GiftBeenBoughts and BugGiftBag follow this order.
                List<GIFTBAG> bags = new List<GIFTBAG>();
                foreach (string id in DataContainer<string, GIFTBAG>.Instance.IDs)
                {
                    bags.Add(DataContainer<string, GIFTBAG>.Instance[id]);
                }
                return bags;
            }
        }

        /// <summary>Gift bag index → 1 bought.</summary>
        public Dictionary<int, int> GiftBeenBoughts
        {
            get { EnsureLoaded(); return mGiftBeenBoughts; }
        }

        public void BugGiftBag(int index)
        {
            EnsureLoaded();
            mGiftBeenBoughts[index] = 1;
            // Wide enough for both the stored keys and the current bags; keys outside it are
            // dropped. For example, with four bags and index 2 bought, it writes "0,0,1,0".
            int[] bought = new int[Math.Max(mGiftBeenBoughts.Count, GiftBags.Count)];
            foreach (KeyValuePair<int, int> kv in mGiftBeenBoughts)
            {
                if (kv.Key >= 0 && kv.Key < bought.Length)
                {
                    bought[kv.Key] = kv.Value;
                }
            }
            WriteInts("GiftBeenBoughts", bought);
        }

        /// <summary>Main-menu gift buttons: non-zero = bought.</summary>
        public int[] WndMainGiftBags
        {
            get { EnsureLoaded(); return mWndMainGiftBags; }
        }

        public void BuyWndMianGiftBag(int index)
        {
            EnsureLoaded();
            // Index must be 0..4, or the array access throws.
            mWndMainGiftBags[index] = 1;
            WriteInts("WndMainGiftBags", mWndMainGiftBags);
        }

        /// <summary>AD.ToGiftBag.AdID → 1 bought.</summary>
        public int[] ADBeenBoughts
        {
            get { EnsureLoaded(); return mADBeenBoughts; }
        }

        public void BugAdvertisement(AD ad)
        {
            EnsureLoaded();
            if (ad == null || ad.ToGiftBag == null)
            {
                return;
            }
            // Convert.ToInt32 turns AdID into the index. Values outside 0..31 are ignored without
            // a write.
            int index = Convert.ToInt32(ad.ToGiftBag.AdID);
            if (index >= 0 && index < mADBeenBoughts.Length)
            {
                mADBeenBoughts[index] = 1;
                WriteInts("ADBeenBoughts", mADBeenBoughts);
            }
        }

        public void BugNewcomerGiftBag()
        {
            // Only this flag key is written. No field in this class reads it.
            PlayerPrefs.SetInt("NewcomerGiftBag", 1);
        }

        /// <summary>Timed award bag claimed.</summary>
        public bool[] GetAward
        {
            get { EnsureLoaded(); return mGetAward; }
        }

        public void GetAwardTimeGiftBag(int index)
        {
            EnsureLoaded();
            // Index must be 0 or 1. Both flags are rewritten together.
            mGetAward[index] = true;
            WriteInts("GetAward", new int[] { mGetAward[0] ? 1 : 0, mGetAward[1] ? 1 : 0 });
        }

        /// <summary>Seconds left: 0/1 timed award bags (1 also the gift discount), 2 ad discount.</summary>
        public float[] AwardCurTime
        {
            get { EnsureLoaded(); return mAwardCurTime; }
        }

        /// <summary>Seconds until the main-menu video can be watched again.</summary>
        public float CountDown
        {
            get { return mCountDown; }
            set { mCountDown = value; }
        }

        #endregion

        #region lottery

        /// <summary>LOTTERY id → draws counted toward its special box.</summary>
        public Dictionary<string, uint> LotteryTimesDir
        {
            get { EnsureLoaded(); return mLotteryTimesDir; }
        }

        public void UpdateLotteryData(string lotteryID, bool reset)
        {
            EnsureLoaded();
            uint times;
            mLotteryTimesDir.TryGetValue(lotteryID, out times);
            LOTTERY row = DataContainer<string, LOTTERY>.Instance[lotteryID];
            mLotteryTimesDir[lotteryID] = reset ? 0 : times + (row != null ? row.Times : 1);
            WriteCounts("LotteryTimes", mLotteryTimesDir);
            PlayerPrefs.Save();
        }

        #endregion

        #region timers and video

        /// <summary>
        /// Counts the timers down and refreshes the windows that show them; GameManager calls it
        /// every frame.
        /// </summary>
        public void Update(float dt)
        {
            if (!mLoaded)
            {
                return;
            }
            bool save = false;
            for (int i = 0; i < mAwardCurTime.Length; i++)
            {
                // A finished timer stays at 0 and is not refreshed again.
                if (mAwardCurTime[i] <= 0f)
                {
                    continue;
                }
                mAwardCurTime[i] = Math.Max(0f, mAwardCurTime[i] - dt);
                RefreshAwardTime(i);
                // A timer reaching 0 this frame forces a write. For example, with 0.3 s left and
                // dt 0.5, it clamps to 0 and saves now.
                save |= mAwardCurTime[i] == 0f;
            }
            // the timers are kept every 10 s and when one ends
            mAwardSaveTime += dt;
            // Writes the values but does not flush. The flush comes with the next PlayerPrefs.Save
            // anywhere.
            if (save || mAwardSaveTime >= 10f)
            {
                mAwardSaveTime = 0f;
                SaveAwardTimes();
            }
            if (mCountDown > 0f)
            {
                // The countdown is kept only in memory, so it restarts at 0 after a reload.
                mCountDown = Math.Max(0f, mCountDown - dt);
                if (Window<WndMain>.Exist)
                {
                    Window<WndMain>.Instance.SetCountDown();
                }
            }
            if (UpdateEventHandler != null)
            {
                UpdateEventHandler(dt);
            }
        }

        void RefreshAwardTime(int index)
        {
            // Windows get whole seconds, truncated: 12.7 shows as 12.
            int time = (int)mAwardCurTime[index];
            // Only timers 0 and 1 belong to award buttons. When one reaches 0, the buttons are
            // reset instead of showing a time.
            if (index < mGetAward.Length && Window<WndMain>.Exist)
            {
                if (mAwardCurTime[index] == 0f)
                {
                    Window<WndMain>.Instance.ResetAwardButtonsActive();
                }
                else
                {
                    Window<WndMain>.Instance.AwardButtons[index].UpdateAwardTime(time);
                }
            }
            if (index < mGetAward.Length && Window<WndAwardGiftBag>.Exist && Window<WndAwardGiftBag>.Instance.Index == index)
            {
                if (mAwardCurTime[index] == 0f)
                {
                    Window<WndAwardGiftBag>.Instance.SetAwardGiftBagState(0);
                }
                else
                {
                    Window<WndAwardGiftBag>.Instance.UpdateAwardGiftBagTime(time);
                }
            }
            // Timer 1 also drives the discount shown in the gift and advertisement windows.
            if (index == 1)
            {
                if (Window<WndGift>.Exist)
                {
                    Window<WndGift>.Instance.UpdateDiscountTime(time);
                }
                if (Window<WndAdvertisement>.Exist)
                {
                    Window<WndAdvertisement>.Instance.UpdateDiscountTime(time);
                }
            }
        }

        /// <summary>Keys: 1 free gold, 2 free diamonds, 3..5 free prop of slot key − 3.</summary>
        public bool CanPlayVideo(int key)
        {
            return RemainingVideoSeconds(key) <= 0;
        }

        public void SetLastPlayVideoTime(int key)
        {
            // Stored as UTC ticks in a string, since PlayerPrefs cannot hold a long. Using UTC
            // keeps the cooldown unaffected by time-zone changes.
            PlayerPrefs.SetString("LastPlayVideoTime_" + key, DateTime.UtcNow.Ticks.ToString());
        }

        /// <summary>Time until the video of key can be watched again, as hh:mm:ss.</summary>
        public string GetRemaining(int key)
        {
            TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, RemainingVideoSeconds(key)));
            // Hours come from TotalHours, so they can pass 24. For example, 3725 s gives
            // "01:02:05".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }

        double RemainingVideoSeconds(int key)
        {
            long ticks;
            // No timestamp, or one that cannot be read, means no cooldown.
            if (!long.TryParse(PlayerPrefs.GetString("LastPlayVideoTime_" + key, string.Empty), out ticks))
            {
                return 0;
            }
            // For example, a video watched an hour ago leaves 14400 - 3600 = 10800 s. The value
            // goes negative once the cooldown has passed.
            return VideoCoolDown - (DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc)).TotalSeconds;
        }

        #endregion

        #region tutorial

        public int TeachStep
        {
            get { EnsureLoaded(); return mTeachStep; }
        }

        public void TeachStepIncrease()
        {
            EnsureLoaded();
            // Sub-steps are edited in place through TeachSecondaryStep and are saved here together
            // with the main step.
            mTeachStep++;
            PlayerPrefs.SetInt("TeachStep", mTeachStep);
            WriteInts("TeachSecondaryStep", mTeachSecondaryStep);
            PlayerPrefs.Save();
        }

        /// <summary>Sub-step counter of each main step.</summary>
        public int[] TeachSecondaryStep
        {
            get { EnsureLoaded(); return mTeachSecondaryStep; }
        }

        /// <summary>
        /// Kept only in memory.
        /// </summary>
        public bool IsInTeachStep { get; set; }

        #endregion

        #region settings

        public bool AutoPresent
        {
            get { EnsureLoaded(); return mAutoPresent; }
            set
            {
                mAutoPresent = value;
                PlayerPrefs.SetInt("AutoPresent", value ? 1 : 0);
            }
        }

        /// <summary>Widest angle (degrees) the auto aim turns toward a target.</summary>
        public float AutoPresentAngle
        {
            // Fixed value, not stored in PlayerPrefs.
            get { return 30f; }
        }

        public Vector3 PresentDir
        {
            get { return mPresentDir; }
            set { mPresentDir = value; }
        }

        public void SetAudioControl(bool muteMusic, bool muteEffect)
        {
            // Forwarded to AudioManager. Nothing is stored here.
            Singleton<AudioManager>.Instance.MuteOfMusic = muteMusic;
            Singleton<AudioManager>.Instance.MuteOfAudioEffect = muteEffect;
        }

        /// <summary>(int)UnityEngine.SystemLanguage of the chosen language.</summary>
        public int LanguageEnum
        {
            get { EnsureLoaded(); return mLanguageEnum; }
            set
            {
                mLanguageEnum = value;
                PlayerPrefs.SetInt("LanguageEnum", value);
            }
        }

        /// <summary>Records achievement progress (the highest value reached) locally.</summary>
        public void UnLockGoogleAchievement(string id, int value = 1)
        {
            string key = "Achievement_" + id;
            // Only raises the stored value. With 5 stored, 3 changes nothing, while 7 is written
            // and logged. Nothing is flushed.
            if (value > PlayerPrefs.GetInt(key, 0))
            {
                PlayerPrefs.SetInt(key, value);
                Debug.Log("Achievement " + id + ": " + value);
            }
        }

        #endregion

        #region PlayerPrefs helpers

        static uint GetUInt(string key, uint def)
        {
            uint value;
            // Values are stored as strings, so the key is read with GetString. An empty or
            // non-numeric string returns def.
            return uint.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : def;
        }

        static string[] ReadStrings(string key)
        {
            // Empty entries are dropped, so a missing key gives an empty array.
            return PlayerPrefs.GetString(key, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static int[] ReadInts(string key, int length)
        {
            int[] values = new int[length];
            string[] parts = ReadStrings(key);
            // Always returns length entries. Missing ones stay 0, extras are ignored, and TryParse
            // leaves 0 for an entry it cannot read.
            for (int i = 0; i < length && i < parts.Length; i++)
            {
                int.TryParse(parts[i], out values[i]);
            }
            return values;
        }

        static uint[] ReadUInts(string key, int length)
        {
            uint[] values = new uint[length];
            string[] parts = ReadStrings(key);
            for (int i = 0; i < length && i < parts.Length; i++)
            {
                uint.TryParse(parts[i], out values[i]);
            }
            return values;
        }

        static void WriteInts(string key, int[] values)
        {
            // Written with SetString as a comma list, the form ReadInts reads.
            PlayerPrefs.SetString(key, string.Join(",", values));
        }

        static void WriteUInts(string key, uint[] values)
        {
            PlayerPrefs.SetString(key, string.Join(",", values));
        }

        /// <summary>"key:count,..." (or with the given separators) → counts.</summary>
        static Dictionary<string, uint> ReadCounts(string key, char entrySep = ',', char valueSep = ':')
        {
            Dictionary<string, uint> counts = new Dictionary<string, uint>();
            foreach (string entry in PlayerPrefs.GetString(key, string.Empty).Split(new char[] { entrySep }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits at the last separator so the key may contain it. For example, "A:B:3"
                // reads as key "A:B" with count 3. The at > 0 test also rejects an empty key.
                int at = entry.LastIndexOf(valueSep);
                uint count;
                if (at > 0 && uint.TryParse(entry.Substring(at + 1), out count))
                {
                    counts[entry.Substring(0, at)] = count;
                }
            }
            return counts;
        }

        static void WriteCounts(string key, Dictionary<string, uint> counts)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, uint> kv in counts)
            {
                // Always uses ':' and ','. It suits keys read with the default separators, while
                // the backpack has its own writer for ';' and '='.
                sb.Append(kv.Key).Append(':').Append(kv.Value).Append(',');
            }
            PlayerPrefs.SetString(key, sb.ToString());
        }

        #endregion
    }
}
