/*
 * Carries one optional string, dataPath, as a protobuf-net message. It defaults to the deploy path
 * for the weapon growth super-level table and can be overridden by setting it or by reading the
 * message from a stream.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{

    [global::ProtoBuf.ProtoContract(Name = @"WEAPON_GROWTH_SUPER_LV_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class WEAPON_GROWTH_SUPER_LV_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The field initializer and the DefaultValue attribute hold the same string, and both must
        /// change together. protobuf-net omits the field on write when it equals the attribute
        /// value, and a read without the field leaves the initializer value in place.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_weapon_growth_super_lv";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_weapon_growth_super_lv")]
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
