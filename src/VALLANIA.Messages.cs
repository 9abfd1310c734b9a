/*
 * Defines the protobuf-net bodies of the client–server messages: CS_ classes travel from client to
 * server, SC_ classes from server to client, and each pairs with the MsgID value of the same stem.
 * Fields are matched on the wire by their ProtoMember tag, not by name, so renaming is harmless
 * but changing a tag number breaks decoding against the other side. List fields are get-only and
 * created up front; protobuf-net adds decoded elements into the existing list, so these lists are
 * never null. Account login yields uin, tokens and a zone list, and role login and reconnect carry
 * fields of the same names and answer with a DT_WHOLE_DATA snapshot.
 */
using System.Collections.Generic;
using ProtoBuf;

// Protocol of the game server and the directory server: the message bodies, one per MsgID.
namespace VALLANIA
{
    [ProtoContract]
    public class CS_PKG_ACCOUNT_LOGIN_REQ
    {
        [ProtoMember(1)] public string accountName { get; set; }
        [ProtoMember(2)] public string password { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_ACCOUNT_LOGIN_RSP
    {
        // a game server: url "ws://ip:port?..."
        [ProtoContract]
        public class zone
        {
            [ProtoMember(1)] public string url { get; set; }
            [ProtoMember(2)] public uint onLineNum { get; set; }
        }

        /// <summary>
        /// Branch on this first; RETURN_CODE puts errors below zero, and on an error the other
        /// fields give nothing to rely on.
        /// </summary>
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public ulong uin { get; set; }
        [ProtoMember(3)] public string tokens { get; set; }
        /// <summary>
        /// Each zone holds one game-server url and its online count, in the order the server sent
        /// them.
        /// </summary>
        [ProtoMember(4)] public List<zone> zoneList { get; } = new List<zone>();
    }

    [ProtoContract]
    public class CS_PKG_ROLE_LOGIN_REQ
    {
        /// <summary>
        /// uin and tokens match SC_PKG_ACCOUNT_LOGIN_RSP by name and type.
        /// </summary>
        [ProtoMember(1)] public string accountName { get; set; }
        [ProtoMember(2)] public string tokens { get; set; }
        [ProtoMember(3)] public ulong uin { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_ROLE_LOGIN_RSP
    {
        /// <summary>
        /// This response names its code field result, while most others call it ret.
        /// </summary>
        [ProtoMember(1)] public RETURN_CODE result { get; set; }
        [ProtoMember(2)] public DT_WHOLE_DATA data { get; set; }
    }

    /// <summary>
    /// A message with no fields encodes to zero bytes, so the MsgID alone carries the request.
    /// </summary>
    [ProtoContract]
    public class CS_PKG_LOGOUT_REQ
    {
    }

    [ProtoContract]
    public class SC_PKG_LOGOUT_NOTIFY
    {
        [ProtoMember(1)] public int pad { get; set; }
    }

    [ProtoContract]
    public class PingReq
    {
        /// <summary>
        /// Shares tag 1 and type ulong with PingRsp.client_time.
        /// </summary>
        [ProtoMember(1)] public ulong client_time { get; set; }
    }

    [ProtoContract]
    public class PingRsp
    {
        // Unix milliseconds
        [ProtoMember(1)] public ulong client_time { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_RECONNECT_REQ
    {
        /// <summary>
        /// Same three fields as CS_PKG_ROLE_LOGIN_REQ, but with tags in the opposite order (uin 1,
        /// accountName 3), so they must not be copied from there.
        /// </summary>
        [ProtoMember(1)] public ulong uin { get; set; }
        [ProtoMember(2)] public string tokens { get; set; }
        [ProtoMember(3)] public string accountName { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_RECONNECT_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public DT_WHOLE_DATA data { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_BUY_REQ
    {
        [ProtoMember(1)] public string goodsId { get; set; }
        [ProtoMember(2)] public uint num { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_BUY_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_SALES_LIST_UPDATE_NOTIFY
    {
        [ProtoContract]
        public class cell
        {
            /// <summary>
            /// Tells the client how to apply this goods entry to its cached shop list: add, delete
            /// or modify it.
            /// </summary>
            [ProtoMember(1)] public GOODS_UPT_FLAG flag { get; set; }
            [ProtoMember(2)] public DT_GOODS_BASE_SALE_INFO goods { get; set; }
        }

        [ProtoMember(1)] public SHOP_TYPE type { get; set; }
        [ProtoMember(2)] public List<cell> cells { get; } = new List<cell>();
    }

    [ProtoContract]
    public class SC_PKG_REFRESH_SHOP_NOTIFY
    {
        [ProtoMember(1)] public SHOP_TYPE type { get; set; }
        [ProtoMember(2)] public RETURN_CODE ret { get; set; }
        /// <summary>
        /// A full replacement list for the shop named by type, unlike the per-cell changes of
        /// SC_PKG_SALES_LIST_UPDATE_NOTIFY.
        /// </summary>
        [ProtoMember(3)] public List<DT_GOODS_BASE_SALE_INFO> salesList { get; } = new List<DT_GOODS_BASE_SALE_INFO>();
    }

    [ProtoContract]
    public class CS_PKG_EQUIP_ITEM_REQ
    {
        [ProtoMember(1)] public List<equipMsgInfo> equipInfoList { get; } = new List<equipMsgInfo>();
    }

    [ProtoContract]
    public class SC_PKG_EQUIP_ITEM_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_ITEM_LVL_UP_REQ
    {
        [ProtoMember(1)] public ulong id { get; set; }
        /// <summary>
        /// Bag ids with counts, in DT_BASE_CELL form, sent along with the target item id.
        /// </summary>
        [ProtoMember(2)] public List<DT_BASE_CELL> items { get; } = new List<DT_BASE_CELL>();
    }

    [ProtoContract]
    public class SC_PKG_ITEM_LVL_UP_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_ITEM_STAR_UP_REQ
    {
        [ProtoMember(1)] public ulong id { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_ITEM_STAR_UP_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_ASSEMBLE_REQ
    {
        [ProtoMember(1)] public ulong materialBagId { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_ASSEMBLE_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        /// <summary>
        /// The bag id of the item produced from materialBagId.
        /// </summary>
        [ProtoMember(2)] public ulong bagId { get; set; }
    }

    // A push: bag entries added, deleted or changed.
    [ProtoContract]
    public class SC_PKG_BAG_UPDATE_ITEM_RSP
    {
        [ProtoContract]
        public class itemInfos
        {
            /// <summary>
            /// Absent on the wire it decodes as 0, which is ITEM_UPDATE_FLAG_ADD.
            /// </summary>
            [ProtoMember(1)] public ITEM_UPDATE_FLAG flag { get; set; }
            /// <summary>
            /// Picks the bag group, since ITEM_TYPE values double as DT_PKG_INFO.groups indices.
            /// </summary>
            [ProtoMember(2)] public ITEM_TYPE type { get; set; }
            [ProtoMember(3)] public ulong id { get; set; }
            /// <summary>
            /// itemid is the dictionary id string, while id is the ulong bag instance id.
            /// </summary>
            [ProtoMember(4)] public string itemid { get; set; }
            [ProtoMember(5)] public uint exp { get; set; }
            [ProtoMember(6)] public uint superLv { get; set; }
            [ProtoMember(7)] public uint star { get; set; }
            [ProtoMember(8)] public uint num { get; set; }
            [ProtoMember(9)] public uint expiringDate { get; set; }
        }

        [ProtoMember(1)] public List<itemInfos> items { get; } = new List<itemInfos>();
    }

    [ProtoContract]
    public class CS_PKG_GET_RANK_REQ
    {
        [ProtoMember(1)] public RANK_TYPE type { get; set; }
        [ProtoMember(2)] public int pageno { get; set; }
        [ProtoMember(3)] public int pagesize { get; set; }
        [ProtoMember(4)] public int size { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_GET_RANK_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public RANK_TYPE type { get; set; }
        [ProtoMember(3)] public uint rank { get; set; }
        [ProtoMember(4)] public List<DT_SHARE_DATA> item { get; } = new List<DT_SHARE_DATA>();
    }

    [ProtoContract]
    public class CS_PKG_GET_CHALLENGE_GROUP_REQ
    {
    }

    [ProtoContract]
    public class SC_PKG_GET_CHALLENGE_GROUP_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public int dailyGroupId { get; set; }
        [ProtoMember(3)] public int weeklyGroupId { get; set; }
        /// <summary>
        /// Daily and weekly mission progress arrive as separate lists, each alongside its own group
        /// id.
        /// </summary>
        [ProtoMember(4)] public List<DT_MAP_MISSION_INFO> dailyinfos { get; } = new List<DT_MAP_MISSION_INFO>();
        [ProtoMember(5)] public List<DT_MAP_MISSION_INFO> weeklyInfos { get; } = new List<DT_MAP_MISSION_INFO>();
    }

    [ProtoContract]
    public class SC_PKG_MISSION_INFO_NOTIFY
    {
        [ProtoMember(1)] public List<DT_MAP_MISSION_INFO> infos { get; } = new List<DT_MAP_MISSION_INFO>();
    }

    [ProtoContract]
    public class CS_PKG_START_MISSION_REQ
    {
        [ProtoMember(1)] public string missionId { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_START_MISSION_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public List<DT_ITEM_BASE> bases { get; } = new List<DT_ITEM_BASE>();
    }

    [ProtoContract]
    public class CS_PKG_MISSION_SETTLE_ACCOUNTS_REQ
    {
        /// <summary>
        /// Win or lose, from MISSION_REQ_CODE; score, minSecs and monsterWaves are sent together
        /// with it.
        /// </summary>
        [ProtoMember(1)] public MISSION_REQ_CODE code { get; set; }
        [ProtoMember(2)] public uint score { get; set; }
        [ProtoMember(3)] public uint minSecs { get; set; }
        [ProtoMember(4)] public uint monsterWaves { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_MISSION_SETTLE_ACCOUNTS_RSP
    {
        [ProtoMember(1)] public RETURN_CODE ret { get; set; }
        [ProtoMember(2)] public List<DT_ITEM_BASE> bases { get; } = new List<DT_ITEM_BASE>();
        /// <summary>
        /// Stars and score come back from the server rather than being taken from the request.
        /// </summary>
        [ProtoMember(3)] public uint stars { get; set; }
        [ProtoMember(4)] public uint score { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_BASE_UPDATE_NOTIFY
    {
        [ProtoMember(1)] public uint exp { get; set; }
        [ProtoMember(2)] public uint gold { get; set; }
        [ProtoMember(3)] public uint diamond { get; set; }
        [ProtoMember(4)] public uint hp { get; set; }
        [ProtoMember(5)] public uint endlesspoint { get; set; }
    }

    [ProtoContract]
    public class SC_PKG_SHARE_DATA_NOTIFY
    {
        [ProtoMember(1)] public DT_SHARE_DATA data { get; set; }
    }

    [ProtoContract]
    public class CS_PKG_GET_LOTTERY_INFO_REQ
    {
        [ProtoMember(1)] public string id { get; set; }
    }

    /// <summary>
    /// A response with no fields: only its arrival under SC_MSG_GET_LOTTERY_INFO_RSP carries
    /// information.
    /// </summary>
    [ProtoContract]
    public class SC_PKG_GET_LOTTERY_INFO_RSP
    {
    }

    // Sent after a lottery purchase; the items drawn arrive as bag and base updates.
    [ProtoContract]
    public class SC_PKG_LOTTERY_NOTIFY
    {
    }
}
