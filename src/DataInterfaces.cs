/*
 * Contracts that bag sorting reads: IBagItem gives every bag entry its identity and sort fields,
 * and the optional interfaces supply equipped state, fight point, level and star.
 */
namespace BeldeVia
{
    /// <summary>
    /// An item that can sit in the bag.
    /// </summary>
    public interface IBagItem
    {
        ulong BagID { get; }
        string ResID { get; }
        DataType ItemType { get; }
        QualityType Quality { get; }
        string Name { get; }
        string BagIcon { get; }
        string Description { get; }
        uint CurrentNumber { get; }
        /// <summary>
        /// BagCompare passes DataType.None here when Sort gets no target.
        /// </summary>
        uint GetExpOfProvide(DataType targetType);
    }

    public interface IBaseDataItem
    {
    }

    public interface IEquipable
    {
        bool isEquiped { get; }
        uint FightPoint { get; }
    }

    public interface IGrowableLevel
    {
        uint CurrentLevel { get; }
    }

    public interface IGrowableStarLevel
    {
        uint CurrentStarLevel { get; }
    }
}
