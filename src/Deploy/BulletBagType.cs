/*
 * Refill kinds of a bullet bag; EBA_Percent is 0, the value this enum type holds by default.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// How a bullet bag refills.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BulletBagType")]
    public enum BulletBagType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"EBA_Percent")]
        EBA_Percent = 0,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
