namespace BeldeVia
{
    /// <summary>
    /// One item to show or drop: its kind, frame and icon sprites, prefab, count and the entity
    /// behind it (null for currencies).
    /// </summary>
    public class ItemMapCell
    {
        public DataType type;
        public string frameIcon;
        public string icon;
        public string prefab;
        public uint number;
        public object entity;

        public ItemMapCell(DataType type, string frameIcon, string icon, string prefab, uint number, object entity = null)
        {
            this.type = type;
            this.frameIcon = frameIcon;
            this.icon = icon;
            this.prefab = prefab;
            this.number = number;
            this.entity = entity;
        }
    }
}
