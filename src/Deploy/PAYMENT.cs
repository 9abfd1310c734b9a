#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Advert bags with a discount timer (the value is the AD id).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PAYMENT")]
    public enum PAYMENT
    {
        [global::ProtoBuf.ProtoEnum(Name = @"Window")]
        Window = 7,

        [global::ProtoBuf.ProtoEnum(Name = @"Primary")]
        Primary = 10,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
