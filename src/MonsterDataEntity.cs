using System;

namespace BeldeVia
{
    /// <summary>
    /// A monster at a level, as the drop planning sees it.
    /// </summary>
    public class MonsterDataEntity
    {
        private MonsterProperty mProperty;

        public MonsterDataEntity(string resID, uint level)
        {
            mProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(resID);
        }

        /// <summary>
        /// Share of the level's drops this monster carries: its kill score (at least 1), so
        /// stronger monsters drop more.
        /// </summary>
        public uint DropsWeight
        {
            get { return (uint)Math.Max(1, mProperty.Score); }
        }
    }
}
