/*
 * Describes one row of the buff table and its wrappers for DataContainer. BuffDataEntity reads
 * rows through DataContainer<string, BUFF> by ID. When a row is missing it falls back to a new
 * BUFF, so its getters then return an empty string or 0. The naming and member number rules of the
 * advert table apply here the same way.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One buff: the attribute it raises and by how much.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BUFF")]
    [global::System.Serializable]
    public class BUFF : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// The ID's type must be string, because DataContainer&lt;string, BUFF&gt; checks that ID's
        /// type matches its key type and throws when it does not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private uint _TargetVariable;
        /// <summary>
        /// Numeric fields missing from the file read as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"TargetVariable", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint TargetVariable
        {
            get { return _TargetVariable; }
            set { _TargetVariable = value; }
        }

        private int _AddValue;
        /// <summary>
        /// AddValue is signed; with TwosComplement a negative value is written as a ten-byte varint
        /// rather than a zigzag one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"AddValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int AddValue
        {
            get { return _AddValue; }
            set { _AddValue = value; }
        }

        /// <summary>
        /// A row without WeaponID reads as the empty string, which BuffDataEntity documents as
        /// meaning any weapon.
        /// </summary>
        private string _WeaponID = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"WeaponID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string WeaponID
        {
            get { return _WeaponID; }
            set { _WeaponID = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"BUFF_ARRAY")]
    [global::System.Serializable]
    public class BUFF_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This list must keep the name items, because DataContainer reads it by reflection.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.BUFF> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.BUFF>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.BUFF> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"BUFF_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class BUFF_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This initializer is the path DataContainer loads from, because the class is built with
        /// Activator and never deserialized.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_buff";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_buff")]
        public string dataPath
        {
            get { return _dataPath; }
            set { _dataPath = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
