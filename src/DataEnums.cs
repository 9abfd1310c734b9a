namespace BeldeVia
{
    /// <summary>
    /// Kind of an item or reward. Player is another name of Role (the level-up windows test Player).
    /// </summary>
    public enum DataType
    {
        None,
        Role,
        Player = Role,
        WeaponBase,
        WeaponPri,
        WeaponSec,
        StrategicProp,
        Prop,
        Material,
        Equipmnet,
        Gold,
        Diamond,
        Money,
        PlayerExp,
        PlayerHP,
        BulletBag,
    }

    /// <summary>
    /// Quality, numbered as the tables' QualityValue: 0 white .. 4 orange.
    /// </summary>
    public enum QualityType : byte
    {
        White,
        Green,
        Blue,
        Purple,
        Orange,
    }

    /// <summary>
    /// Kind of a local prop; PT_Weapon must be 0 (compared with StrategicType).
    /// </summary>
    public enum PropType
    {
        PT_Weapon = 0,
    }

    /// <summary>
    /// Slots of GameDataManager.PlayerPropNums.
    /// </summary>
    public enum EPropID
    {
        EPID_WEEK_INTEGRAL = 3,
    }

    /// <summary>
    /// Slots of GameDataManager.PlayerPropNums.
    /// </summary>
    public enum EPropType
    {
        IntegralReel = 3,
    }

    public enum EPlayerSex
    {
        EPS_Man,
        EPS_Woman,
    }

    public enum EDoLuckDraw
    {
        GoldOneTimes,
        DiamondOneTimes,
        DiamondTenTimes,
    }

    public enum ETaskType
    {
        ETT_CommonLevelTimes,
        ETT_KillMonsterNum,
        ETT_UpRoleOrWeapon,
        ETT_UsePropTimes,
        ETT_CollectGold,
    }

    /// <summary>
    /// State of a daily task; both spellings of "not finished" are used by the windows.
    /// </summary>
    public enum ETaskFinishType
    {
        ETFT_NoFinished = 0,
        ETFT_NotFinished = 0,
        ETFT_Finished = 1,
        ETFT_GotReward = 2,
    }

    /// <summary>
    /// Tutorial steps that use a bag prop; the sub-step index is the value minus one.
    /// </summary>
    public enum ETeachStep
    {
        SS_UseBagBlood = 4,
        SS_UseBagBullet = 6,
        SS_UseBagBomb = 8,
    }

    /// <summary>
    /// Main tutorial steps named by the windows.
    /// </summary>
    public static class ETeachStepType
    {
        public const int ETST_TapJoy_UpWeoponSend = 6;
        public const int ETST_7_Fight = 16;
    }

    /// <summary>
    /// Sub-steps of tutorial step 16 (equipment).
    /// </summary>
    public static class EquipStep
    {
        public const int EQUIP_INCITY_END_TAKEON = 2;
        public const int EQUIP_INCITY_END_OFFEQUIP = 3;
    }

    public static class BagReversedID
    {
        public const ulong Unused = 0;
    }

    /// <summary>
    /// UnLockType of ROLE / WEAPON rows: 2 (and 4) gold, 3 diamond, 5 video.
    /// </summary>
    public static class GoodsUnLockType
    {
        public const int GUT_Money = 2;
        public const int GUT_Diamond = 3;
        public const int GUT_Video = 5;
    }

    public static class woUnLockType
    {
        public const int coin = 2;
        public const int diamond = 3;
    }
}
