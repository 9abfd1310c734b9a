#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Kind of strategic prop; the weapon kind is 0, the value PropType.PT_Weapon is compared with.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"StrategicType")]
    public enum StrategicType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"EST_Weapon")]
        EST_Weapon = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"EST_Item")]
        EST_Item = 1,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
