namespace BeldeVia
{
    /// <summary>
    /// The mech a strategic prop turns the player into; a mech is a player unit, so its data is
    /// the PlayerProperty of its id.
    /// </summary>
    public class GundamDataEntity
    {
        private string mResID;

        public GundamDataEntity(string resID)
        {
            mResID = resID;
        }

        public string Perfab
        {
            get { return Singleton<PropertyManager>.Instance.GetPlayerProperty(mResID).Prefab; }
        }
    }
}
