/*
 * Declares per-kind entity settings that extend Data.EntityProperty with only a prefab name, plus
 * two plain descriptions of action events that play an effect or a sound. The first three classes
 * spell that member ModlePrefab and the last three ModelPrefab, so code that reads it must use
 * each class's own spelling.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// 物理子弹实体
    /// </summary>
    public class PhysicalEntityProperty : Data.EntityProperty
    {
        public string ModlePrefab { get; set; }
    }

    /// <summary>
    /// 会爆炸的物理子弹实体
    /// </summary>
    public class PhysiclaExplosionEnityProperty : Data.EntityProperty
    {
        public string ModlePrefab { get; set; }
    }

    /// <summary>
    /// 触发器实体
    /// </summary>
    public class TriggerEntityProperty : Data.EntityProperty
    {
        public string ModlePrefab { get; set; }
    }

    /// <summary>
    /// 范围触发实体
    /// </summary>
    public class TriggerScopeProperty : Data.EntityProperty
    {
        public string ModelPrefab { get; set; }
    }

    /// <summary>
    /// 钩子攻击实体
    /// </summary>
    public class CleekEntityProperty : Data.EntityProperty
    {
        public string ModelPrefab { get; set; }
    }

    /// <summary>
    /// 弹射实体
    /// </summary>
    public class BounceEntityProperty : Data.EntityProperty
    {
        public string ModelPrefab { get; set; }
    }

    /// <summary>
    /// 动作事件:播放特效(固定或随机一个)
    /// </summary>
    public class EventPlayEffect
    {
        /// <summary>
        /// The list is created with the object and has no setter, so RandomEffectList is filled in
        /// place.
        /// </summary>
        private List<string> mRandomEffectList = new List<string>();

        public string EffectName { get; set; }
        public bool UseRandom { get; set; }
        public List<string> RandomEffectList { get { return mRandomEffectList; } }
    }

    /// <summary>
    /// 动作事件:播放声音,随机时为 SoundPrefix + [MinRandomIndex, MaxRandomIndex]
    /// </summary>
    public class EventPlaySound
    {
        public string SoundName { get; set; }
        public bool IsUsRandom { get; set; }
        public string SoundPrefix { get; set; }
        public int MinRandomIndex { get; set; }
        public int MaxRandomIndex { get; set; }
    }
}
