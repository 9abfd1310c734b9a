/*
 * Maps each server-side level group to a protobuf enum value, with each ProtoEnum name fixing the
 * label used in schema text. The numbers run 0 through 8 with no gaps, and 0 is the value an
 * absent enum field reads as.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Group of a server-side level.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LevelType")]
    public enum LevelType
    {
        /// <summary>
        /// The integer, not the member name, is what goes on the wire, so renumbering a member
        /// changes how stored data reads back.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapEasyNormal")]
        ELT_MapEasyNormal = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapEasyBoss")]
        ELT_MapEasyBoss = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapMiddleNormal")]
        ELT_MapMiddleNormal = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapMiddleBoss")]
        ELT_MapMiddleBoss = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapHardNormal")]
        ELT_MapHardNormal = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_MapHardBoss")]
        ELT_MapHardBoss = 5,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_Daily")]
        ELT_Daily = 6,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_Week")]
        ELT_Week = 7,

        [global::ProtoBuf.ProtoEnum(Name = @"ELT_Endless")]
        ELT_Endless = 8,
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
