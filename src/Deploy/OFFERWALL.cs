#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Advert bag shown by each main-window gift button (the value is the AD id).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"OFFERWALL")]
    public enum OFFERWALL
    {
        [global::ProtoBuf.ProtoEnum(Name = @"WindowItem0")]
        WindowItem0 = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"RWEAPON")]
        RWEAPON = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"WindowItem1")]
        WindowItem1 = 9,

        [global::ProtoBuf.ProtoEnum(Name = @"Window")]
        Window = 7,

        [global::ProtoBuf.ProtoEnum(Name = @"RPrimaryWeapon")]
        RPrimaryWeapon = 10,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
