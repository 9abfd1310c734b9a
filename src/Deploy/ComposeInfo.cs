/*
 * Declares a protobuf-net message type with no fields of its own; any fields the data carries are
 * kept in an extension object, so they survive a read and rewrite.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// How a material is composed; no field is read yet.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ComposeInfo")]
    [global::System.Serializable]
    public class ComposeInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Stays null until protobuf-net asks with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
