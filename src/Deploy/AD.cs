/*
 * Describes one row of the advert bag table and the two protobuf wrappers that DataContainer needs
 * to load it. AD is a row keyed by its string ID, and AD_ARRAY holds the rows in its items field.
 * AD_ARRAY_DATAPATH carries the resource path of the table's file. DataContainer.Load finds the
 * wrappers by adding _ARRAY and _ARRAY_DATAPATH to AD's full name, so renaming any of the three
 * classes breaks loading. The member numbers are what the file stores, so changing one reads
 * existing data into the wrong member.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One advert bag; a Price of 0 means it is bought with real money through SDKId.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AD")]
    [global::System.Serializable]
    public class AD : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// ID is the table key; DataContainer skips a row whose ID is null and keeps only the first
        /// row of a repeated ID.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// A string field missing from the file keeps the initializer's empty string. protobuf-net
        /// also leaves out a value equal to its DefaultValue when writing, so the initializer and
        /// the attribute must agree.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private uint _Price;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        private string _SDKId = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"SDKId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SDKId
        {
            get { return _SDKId; }
            set { _SDKId = value; }
        }

        private uint _Gold;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        /// <summary>
        /// Repeated fields have only a getter: protobuf-net adds the decoded entries to the list
        /// that already exists, so the list must be created here.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _Weapons = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(6, Name = @"Weapons", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Weapons
        {
            get { return _Weapons; }
        }

        private readonly global::System.Collections.Generic.List<string> _Roles = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(7, Name = @"Roles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Roles
        {
            get { return _Roles; }
        }

        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo> _Items = new global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo>();
        [global::ProtoBuf.ProtoMember(8, Name = @"Items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo> Items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.ToGiftBagInfo _ToGiftBag = new BeldeVia.Deploy.ToGiftBagInfo();
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"ToGiftBag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.ToGiftBagInfo ToGiftBag
        {
            get { return _ToGiftBag; }
            set { _ToGiftBag = value; }
        }

        /// <summary>
        /// Keeps the fields of a message that this contract has no member for; the helper creates
        /// it only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"AD_ARRAY")]
    [global::System.Serializable]
    public class AD_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// DataContainer reads this list by reflection under the exact name items.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.AD> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.AD>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.AD> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"AD_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class AD_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// DataContainer creates this class with Activator and reads dataPath without deserializing
        /// anything, so the initializer alone sets the resource path loaded by Resources.Load.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_ad";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_ad")]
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
