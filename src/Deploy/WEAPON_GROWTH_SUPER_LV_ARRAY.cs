/*
 * Wraps a list of WEAPON_GROWTH_SUPER_LV rows as one protobuf-net message, so a whole table reads
 * or writes in a single call. Each row is written as its own tag 1 entry.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{

    [global::ProtoBuf.ProtoContract(Name = @"WEAPON_GROWTH_SUPER_LV_ARRAY")]
    [global::System.Serializable]
    public class WEAPON_GROWTH_SUPER_LV_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created at construction and has only a getter, so it is never null.
        /// protobuf-net adds parsed rows to this same list, and callers change its contents rather
        /// than replace it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON_GROWTH_SUPER_LV> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON_GROWTH_SUPER_LV>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON_GROWTH_SUPER_LV> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
