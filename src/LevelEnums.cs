/*
 * Shared enums and name constants for levels, spawning, camps, attacks, actions and editor
 * tooling. Most of the types hold values only. Some ActionCommon strings are passed to action
 * changes and matched in LocalPlayer.OnChangeAction, and CustomProperty's key names the
 * attack-input flag.
 */
namespace BeldeVia
{
    /// <summary>
    /// 关卡类型,关卡文件里保存的是名字
    /// </summary>
    public enum ELevelType
    {
        ELT_None,
        ELT_Common,
        ELT_Boss,
        ELT_Occupy,
        ELT_Teach,
        ELT_TuPo,
        ELT_TuSha,
        ELT_Challenge,
        ELT_XunBao,
        ELT_WuJin,
        ELT_BossChallenge,
    }

    /// <summary>
    /// 关卡检测结果
    /// </summary>
    public enum EGameResultType
    {
        EGRT_Continue,
        EGRT_Victory,
        EGRT_Lose,
        EGRT_LocalPlayerDead,
    }

    public enum ESpawnType
    {
        EST_Unit,
        EST_DropObject,
        EST_Trigger,
    }

    public enum ESpawnTriggerType
    {
        ESTT_TUPO_TARGETPOINT,
    }

    public enum EDropObjectType
    {
        EDOT_Weapon,
        EDOT_BaoXiang,
    }

    /// <summary>
    /// 阵营
    /// </summary>
    public enum ECampType
    {
        /// <summary>
        /// LocalPlayer treats any unit whose camp differs from its own as an enemy when aiming and
        /// bombing.
        /// </summary>
        EFT_Friend,
        EFT_Enemy,
    }

    /// <summary>
    /// 武器的攻击方式
    /// </summary>
    public enum EAttack
    {
        /// <summary>
        /// Returned by LocalPlayer.GetAttackType when no weapon is equipped.
        /// </summary>
        EAT_Present,
    }

    /// <summary>
    /// 攻击发出的实体类型
    /// </summary>
    public enum EEntityType
    {
        EET_None,
        EET_Physical,
        EET_PhysicalExplosion,
        EET_Trigger,
        EET_TriggerScope,
        EET_CleekAttack,
        EET_Bounce,
    }

    /// <summary>
    /// 动作事件类型
    /// </summary>
    public enum EEventType
    {
        EET_None,
        EET_PlayEffect,
        EET_PlaySound,
    }

    /// <summary>
    /// 编辑器里属性的显示方式
    /// </summary>
    public enum EditorPropertyType
    {
        EEPT_String,
        EEPT_Int,
        EEPT_Float,
        EEPT_Bool,
        EEPT_Enum,
        EEPT_GameObjectToString,
    }

    /// <summary>
    /// 关卡属性在编辑器里的标签(只是元数据)
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field)]
    public class EditorPropertyAttribute : System.Attribute
    {
        /// <summary>
        /// The label and type arguments are not stored; only Description can carry a value.
        /// </summary>
        public EditorPropertyAttribute(string label, EditorPropertyType type)
        {
        }

        public string Description { get; set; }
    }

    /// <summary>
    /// 动作名称
    /// </summary>
    public static class ActionCommon
    {
        /// <summary>
        /// LocalPlayer.OnChangeAction handles ChangeGundamBegin, FullScreenBomb,
        /// GundamFullScreenBomb and Dodge, and LocalPlayer passes Victory, Dodge and
        /// GundamFullScreenBomb to ChangeAction.
        /// </summary>
        public const string Relive = "Relive";
        public const string Dead = "Dead";
        public const string Dodge = "Dodge";
        public const string Victory = "Victory";
        public const string FullScreenBomb = "FullScreenBomb";
        public const string GundamFullScreenBomb = "GundamFullScreenBomb";
        public const string ChangeGundamBegin = "ChangeGundamBegin";
    }

    /// <summary>
    /// 单位的自定义属性,以名字为键
    /// </summary>
    public class CustomProperty
    {
        /// <summary>
        /// LocalPlayer sets this property's Value to true while the attack button is held, and back
        /// to false on release, death and victory.
        /// </summary>
        public const string sInputAttack = "InputAttack";

        public object Value { get; set; }
    }
}
