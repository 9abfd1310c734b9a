/*
 * Lists material kinds as protobuf enum values 0 to 2. Value 0, Material_Type_Common, is what
 * MATERIAL uses when its MaterialType field is absent.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Kind of material.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"MaterialType")]
    public enum MaterialType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"Material_Type_Common")]
        Material_Type_Common = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"EMT_NVL")]
        EMT_NVL = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"EMT_Compose")]
        EMT_Compose = 2,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
