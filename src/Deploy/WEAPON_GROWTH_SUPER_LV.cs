/*
 * Describes one row of weapon super-level growth data as a protobuf-net message. The row holds an
 * ID, a weapon ID, a level, a gold amount, four attack values and a fight point. Tags 1 to 4 and 9
 * are required, and tags 5 to 8 are optional with a zero default. The class implements
 * IExtensible, so protobuf-net can keep fields it does not recognise and write them back out.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{

    [global::ProtoBuf.ProtoContract(Name = @"WEAPON_GROWTH_SUPER_LV")]
    [global::System.Serializable]
    public class WEAPON_GROWTH_SUPER_LV : global::ProtoBuf.IExtensible
    {
        private uint _ID;
        /// <summary>
        /// IsRequired = true makes protobuf-net write tag 1 even when ID is 0, so it is always in
        /// the output. TwosComplement writes the uint as a plain varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _WeaponID;
        /// <summary>
        /// Tag 2 stores the weapon identifier as a length-prefixed string. Unlike the uint fields,
        /// it stays null until something assigns it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"WeaponID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string WeaponID
        {
            get { return _WeaponID; }
            set { _WeaponID = value; }
        }

        private uint _Level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private uint _Gold;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        private uint _PhysicalAttack;
        /// <summary>
        /// Tags 5 to 8 are optional and declare DefaultValue 0. protobuf-net skips them on write
        /// when the value is 0, and a row read without them keeps 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"PhysicalAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PhysicalAttack
        {
            get { return _PhysicalAttack; }
            set { _PhysicalAttack = value; }
        }

        private uint _IceAttack;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"IceAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint IceAttack
        {
            get { return _IceAttack; }
            set { _IceAttack = value; }
        }

        private uint _FireAttack;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"FireAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FireAttack
        {
            get { return _FireAttack; }
            set { _FireAttack = value; }
        }

        private uint _ThunderAttack;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"ThunderAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ThunderAttack
        {
            get { return _ThunderAttack; }
            set { _ThunderAttack = value; }
        }

        private uint _FightPoint;
        /// <summary>
        /// FightPoint goes back to required, so tag 9 is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"FightPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FightPoint
        {
            get { return _FightPoint; }
            set { _FightPoint = value; }
        }
        /// <summary>
        /// Holds fields with unknown tags read from the stream so they are written back on
        /// re-serialization. GetExtensionObject creates it only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
