using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A buff of equipment: the attribute (Unit.EAttributeType value) it raises and by how much.
    /// </summary>
    public class BuffDataEntity
    {
        private string mID;
        private BUFF mBaseData;

        public BuffDataEntity(string buffID)
        {
            mID = buffID;
        }

        public BUFF _BUFF
        {
            get
            {
                if (mBaseData == null)
                {
                    mBaseData = DataContainer<string, BUFF>.Instance[mID] ?? new BUFF();
                }
                return mBaseData;
            }
        }

        public string Name { get { return _BUFF.Name; } }
        public uint TargetVariable { get { return _BUFF.TargetVariable; } }
        public int AddValue { get { return _BUFF.AddValue; } }
        /// <summary>The weapon the buff applies to; empty for any.</summary>
        public string WeaponID { get { return _BUFF.WeaponID; } }
    }
}
