using System.Collections.Generic;

namespace BeldeVia.Data
{
    /// <summary>
    /// One unit action (PropertyManager.ActionHash): the events it plays and the attacks it makes.
    /// Named apart from System.Action by its namespace.
    /// </summary>
    public class Action
    {
        private List<ActionEvent> mEventList = new List<ActionEvent>();
        private List<AttackProperty> mAttackList = new List<AttackProperty>();

        public string Name { get; set; }
        public List<ActionEvent> EventList { get { return mEventList; } }
        public List<AttackProperty> AttackList { get { return mAttackList; } }
    }

    /// <summary>
    /// An event of an action; EventData is an EventPlayEffect or EventPlaySound.
    /// </summary>
    public class ActionEvent
    {
        public EEventType EventType { get; set; }
        public object EventData { get; set; }
    }

    /// <summary>
    /// An attack of an action: its hit effects and sounds and the entity it sends out.
    /// </summary>
    public class AttackProperty
    {
        private List<string> mRandomHitEffectListOne = new List<string>();
        private List<string> mRandomHitEffectListTwo = new List<string>();
        private List<string> mRandomHitSoundListOne = new List<string>();
        private List<string> mRandomHitSoundListTwo = new List<string>();

        public string HitEffect { get; set; }
        public string HitBlockEffect { get; set; }
        public string HitCriticalEffect { get; set; }
        public string HitSound { get; set; }
        public string HitBlockSound { get; set; }
        public string HitCriticalSound { get; set; }
        public List<string> RandomHitEffectListOne { get { return mRandomHitEffectListOne; } }
        public List<string> RandomHitEffectListTwo { get { return mRandomHitEffectListTwo; } }
        public List<string> RandomHitSoundListOne { get { return mRandomHitSoundListOne; } }
        public List<string> RandomHitSoundListTwo { get { return mRandomHitSoundListTwo; } }
        public EEntityType EntityType { get; set; }
        /// <summary>The entity's own properties, of the class its EntityType names.</summary>
        public EntityProperty EntityProperty { get; set; }
        public EmitProperty EmitProperty { get; set; }

        public AttackProperty()
        {
            EntityProperty = new EntityProperty();
            EmitProperty = new EmitProperty();
        }
    }

    /// <summary>
    /// Base of the properties of an attack's entity (PhysicalEntityProperty and the others).
    /// </summary>
    public class EntityProperty
    {
        public string Effect { get; set; }
        public string Sound { get; set; }
    }

    /// <summary>
    /// How many entities an attack sends at once.
    /// </summary>
    public class EmitProperty
    {
        public int Num { get; set; }

        public EmitProperty()
        {
            Num = 1;
        }
    }
}
