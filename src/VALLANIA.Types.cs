/*
 * Holds the numeric vocabulary and data blocks that the message bodies use. MsgID numbers identify
 * each body, RETURN_CODE reports outcomes, and further enums give meaning to int fields and list
 * indices. The DT_ classes nest into DT_WHOLE_DATA, the snapshot carried by the role login and
 * reconnect responses. Enum values and ProtoMember tags are what travels on the wire, so
 * renumbering either breaks agreement with the server.
 */
using System.Collections.Generic;
using ProtoBuf;

// Protocol of the game server and the directory server: ids, codes and the data blocks of the messages.
namespace VALLANIA
{
    /// <summary>
    /// For ids 1–30, each odd CS request is answered by the SC id one above it (1→2 … 29→30); the
    /// pushes from 101 up have no request.
    /// </summary>
    public enum MsgID
    {
        CS_MSG_ACCOUNT_LOGIN_REQ = 1,
        SC_MSG_ACCOUNT_LOGIN_RSP = 2,
        CS_MSG_ROLE_LOGIN_REQ = 3,
        SC_MSG_ROLE_LOGIN_RSP = 4,
        CS_MSG_PING_REQ = 5,
        /// <summary>
        /// Spelled RES, although its body class is PingRsp.
        /// </summary>
        SC_MSG_PING_RES = 6,
        CS_MSG_RECONNECT_REQ = 7,
        SC_MSG_RECONNECT_RSP = 8,
        CS_MSG_LOGOUT_REQ = 9,
        SC_MSG_LOGOUT_NOTIFY = 10,
        CS_MSG_BUY_REQ = 11,
        SC_MSG_BUY_RSP = 12,
        CS_MSG_EQUIP_ITEM_REQ = 13,
        SC_MSG_EQUIP_ITEM_RSP = 14,
        CS_MSG_ITEM_LVL_UP_REQ = 15,
        SC_MSG_ITEM_LVL_UP_RSP = 16,
        CS_MSG_ITEM_STAR_UP_REQ = 17,
        SC_MSG_ITEM_STAR_UP_RSP = 18,
        CS_MSG_ASSEMBLE_REQ = 19,
        SC_MSG_ASSEMBLE_RSP = 20,
        CS_MSG_GET_RANK_REQ = 21,
        SC_MSG_GET_RANK_RSP = 22,
        CS_MSG_GET_CHALLENGE_GROUP_REQ = 23,
        SC_MSG_GET_CHALLENGE_GROUP_RSP = 24,
        CS_MSG_START_MISSION_REQ = 25,
        SC_MSG_START_MISSION_RSP = 26,
        CS_MSG_MISSION_SETTLE_ACCOUNTS_REQ = 27,
        SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP = 28,
        CS_MSG_GET_LOTTERY_INFO_REQ = 29,
        SC_MSG_GET_LOTTERY_INFO_RSP = 30,
        // pushes
        SC_MSG_BAG_UPDATE_ITEM_RSP = 101,
        SC_MSG_BASE_UPDATE_NOTIFY = 102,
        SC_MSG_SHARE_DATA_NOTIFY = 103,
        SC_MSG_MISSION_INFO_NOTIFY = 104,
        SC_MSG_SALES_LIST_UPDATE_NOTIFY = 105,
        SC_MSG_REFRESH_SHOP_NOTIFY = 106,
        SC_MSG_LOTTERY_NOTIFY = 107,
    }

    // Success is >= 0, every error < 0.
    public enum RETURN_CODE
    {
        /// <summary>
        /// ERR_NONE, SUCCESS and OK are aliases of 0, so they compare equal, and ToString on 0 may
        /// print any of the three names.
        /// </summary>
        ERR_NONE = 0,
        SUCCESS = 0,
        OK = 0,
        /// <summary>
        /// A success code above 0, so callers should test ret &gt;= 0; a test of ret == OK would
        /// count this result as a failure.
        /// </summary>
        CODE_SUPER_LVL_UP_SUCCESS = 1,
        ERR_NETWORK_FAILECONNECT = -1,
        ERR_NETWORK_TIMEOUT = -2,
        ERR_INVALID_PARAM = -3,
        ERR_WRONG_PASSWORD = -4,
        ERR_RECONN_ONLINE_TOKEN_INVALID = -5,
        ERR_NOT_ENOUGH_DIAMOND = -6,
        ERR_NOT_ENOUGH_GOLD = -7,
        ERR_NOT_ENOUGH_ITEM = -8,
        ERR_BUY_LIMIT = -9,
        ERR_NEED_PAYMENT = -10,
        ERR_UNLOCK_CHAPTER = -11,
        ERR_PLAYER_LEVEL_NOT_ENOUGH = -12,
        ERR_MAX_LEVEL = -13,
    }

    // Values of GOODS.ShopType.
    public enum SHOP_TYPE
    {
        SHOP_TYPE_DIAMOND = 1,
        SHOP_TYPE_PROP = 2,
        SHOP_TYPE_MYSTERIOUS = 3,
        SHOP_TYPE_GOLD = 4,
        SHOP_TYPE_HP = 5,
        SHOP_TYPE_ENDLESSPOINT = 6,
        SHOP_TYPE_REFRESH = 7,
        SHOP_TYPE_LOTTERY = 8,
    }

    public enum GOODS_UPT_FLAG
    {
        /// <summary>
        /// Zero is ADD, so a flag missing from the wire decodes as an add.
        /// </summary>
        GOODS_UPT_FLAG_ADD = 0,
        GOODS_UPT_FLAG_DEL = 1,
        GOODS_UPT_FLAG_MOD = 2,
    }

    public enum ITEM_UPDATE_FLAG
    {
        ITEM_UPDATE_FLAG_ADD = 0,
        ITEM_UPDATE_FLAG_DEL = 1,
        /// <summary>
        /// The "modify" value is named UPT here but MOD in GOODS_UPT_FLAG.
        /// </summary>
        ITEM_UPDATE_FLAG_UPT = 2,
    }

    // Values of ITEM_MAP.TypeValue; also the bag group index.
    public enum ITEM_TYPE
    {
        /// <summary>
        /// Used as the index into DT_PKG_INFO.groups, e.g. weapons live in groups[0] and materials
        /// in groups[4].
        /// </summary>
        ITEM_TYPE_WEAPON = 0,
        ITEM_TYPE_EQUIPMENT = 1,
        ITEM_TYPE_PROP = 2,
        ITEM_TYPE_HERO = 3,
        ITEM_TYPE_MATERIAL = 4,
        ITEM_TYPE_STRATEGIC_PROP = 5,
        ITEM_TYPE_NONBAG = 6,
    }

    // Values of ITEM_MAP.SubTypeValue for ITEM_TYPE_NONBAG.
    public enum NONBAG_ITEM_TYPE
    {
        NONBAG_ITEM_TYPE_GOLD = 0,
        NONBAG_ITEM_TYPE_DIAMOND = 1,
        NONBAG_ITEM_TYPE_EXP = 2,
        NONBAG_ITEM_TYPE_HP = 3,
        NONBAG_ITEM_TYPE_BULLTE = 4,
    }

    // Index in DT_AVATAR.avatarItemId.
    public enum AVATAR_ITEM_SLOT
    {
        /// <summary>
        /// avatarItemId[0] therefore holds the role's bag id, and [1] and [2] hold the two weapons.
        /// </summary>
        ITEM_SLOT_ROLE = 0,
        ITEM_SLOT_WEAPON_PRI = 1,
        ITEM_SLOT_WEAPON_SEC = 2,
        ITEM_SLOT_WEAPON_PROP = 3,
    }

    public enum RANK_TYPE
    {
        RANK_TYPE_ENDLESS = 0,
        RANK_TYPE_WEEKLY = 1,
    }

    // Outcome of a played mission.
    public enum MISSION_REQ_CODE
    {
        MISSION_WIN = 0,
        MISSION_LOSE = 1,
    }

    /// <summary>
    /// WeaponDataEntity.ItemType compares WEAPON.WeaponType against these values; only WEAPON_SEC
    /// yields the secondary slot.
    /// </summary>
    public enum WEAPON_TYPE
    {
        WEAPON_PRI = 0,
        WEAPON_SEC = 1,
    }

    /// <summary>
    /// In protobuf-net, a sub-message absent on the wire leaves its property null, so each of these
    /// four blocks may be null after decoding.
    /// </summary>
    [ProtoContract]
    public class DT_WHOLE_DATA
    {
        [ProtoMember(1)] public DT_BASE_INFO baseInfo { get; set; }
        [ProtoMember(2)] public DT_SHARE_DATA shareData { get; set; }
        [ProtoMember(3)] public DT_PKG_INFO pkgInfo { get; set; }
        [ProtoMember(4)] public DT_MISC_INFO miscInfo { get; set; }
    }

    [ProtoContract]
    public class DT_BASE_INFO
    {
        [ProtoMember(1)] public ulong uin { get; set; }
        [ProtoMember(2)] public string roleName { get; set; }
        [ProtoMember(3)] public uint exp { get; set; }
        [ProtoMember(4)] public uint hp { get; set; }
        [ProtoMember(5)] public uint gold { get; set; }
        [ProtoMember(6)] public uint diamond { get; set; }
        [ProtoMember(7)] public uint endlessTimes { get; set; }
        [ProtoMember(8)] public DT_AVATAR curAvatar { get; set; }
    }

    // Bag ids by AVATAR_ITEM_SLOT; 0 = empty.
    [ProtoContract]
    public class DT_AVATAR
    {
        [ProtoMember(1)] public List<ulong> avatarItemId { get; } = new List<ulong>();
    }

    [ProtoContract]
    public class DT_SHARE_DATA
    {
        [ProtoMember(1)] public ulong uin { get; set; }
        [ProtoMember(2)] public string name { get; set; }
        [ProtoMember(3)] public string picture { get; set; }
        [ProtoMember(4)] public uint level { get; set; }
        [ProtoMember(5)] public uint fight { get; set; }
        [ProtoMember(6)] public uint score { get; set; }
        [ProtoMember(7)] public uint monsterWaves { get; set; }
        [ProtoMember(8)] public uint minSecs { get; set; }
        [ProtoMember(9)] public uint weeklyChallengeScore { get; set; }
    }

    // The bag: one group per ITEM_TYPE, by its value.
    [ProtoContract]
    public class DT_PKG_INFO
    {
        [ProtoContract]
        public class group
        {
            [ProtoMember(1)] public List<DT_AVATAR_ITEM> items { get; } = new List<DT_AVATAR_ITEM>();
        }

        [ProtoMember(1)] public int curMaxGridNum { get; set; }
        /// <summary>
        /// groups[(int)ITEM_TYPE] is only valid when the list has that many entries; nothing here
        /// pads missing groups.
        /// </summary>
        [ProtoMember(2)] public List<group> groups { get; } = new List<group>();
    }

    [ProtoContract]
    public class DT_AVATAR_ITEM
    {
        /// <summary>
        /// id is the bag instance, itemid the dictionary row; WeaponDataEntity takes them as bagID
        /// and resID, with exp read as accumulated exp.
        /// </summary>
        [ProtoMember(1)] public ulong id { get; set; }
        [ProtoMember(2)] public string itemid { get; set; }
        [ProtoMember(3)] public uint num { get; set; }
        [ProtoMember(4)] public uint expiringDate { get; set; }
        [ProtoMember(5)] public uint exp { get; set; }
        [ProtoMember(6)] public uint superLv { get; set; }
        [ProtoMember(7)] public uint star { get; set; }
    }

    [ProtoContract]
    public class DT_BASE_CELL
    {
        /// <summary>
        /// A bag id with a count, as in CS_PKG_ITEM_LVL_UP_REQ.items.
        /// </summary>
        [ProtoMember(1)] public ulong id { get; set; }
        [ProtoMember(2)] public uint num { get; set; }
    }

    [ProtoContract]
    public class DT_MISC_INFO
    {
        [ProtoContract]
        public class map_mission
        {
            [ProtoMember(1)] public List<DT_MAP_MISSION_INFO> missionAchi { get; } = new List<DT_MAP_MISSION_INFO>();
        }

        [ProtoMember(1)] public DT_SHOP_SALES_INFO shop { get; set; }
        [ProtoMember(2)] public map_mission mapMission { get; set; }
    }

    [ProtoContract]
    public class DT_MAP_MISSION_INFO
    {
        [ProtoMember(1)] public string id { get; set; }
        [ProtoMember(2)] public uint score { get; set; }
        [ProtoMember(3)] public uint star { get; set; }
        [ProtoMember(4)] public uint dailyFinishTimes { get; set; }
        [ProtoMember(5)] public uint finishTimes { get; set; }
    }

    [ProtoContract]
    public class DT_SHOP_SALES_INFO
    {
        [ProtoContract]
        public class shop_list
        {
            [ProtoMember(1)] public List<DT_GOODS_BASE_SALE_INFO> goodsList { get; } = new List<DT_GOODS_BASE_SALE_INFO>();
        }

        /// <summary>
        /// Only the diamond, mysterious and prop shops have a list here; the other SHOP_TYPE values
        /// have no slot in this block.
        /// </summary>
        [ProtoMember(1)] public shop_list diamondShopList { get; set; }
        [ProtoMember(2)] public shop_list mysteriousShopList { get; set; }
        [ProtoMember(3)] public shop_list propShopList { get; set; }
    }

    [ProtoContract]
    public class DT_GOODS_BASE_SALE_INFO
    {
        [ProtoMember(1)] public string id { get; set; }
        // remaining allowance of a limited goods
        [ProtoMember(2)] public uint counts { get; set; }
        [ProtoMember(3)] public uint discountFlag { get; set; }
    }

    // An ITEM_MAP id and a count.
    [ProtoContract]
    public class DT_ITEM_BASE
    {
        [ProtoMember(1)] public string itemMapId { get; set; }
        [ProtoMember(2)] public uint num { get; set; }
    }

    [ProtoContract]
    public class equipMsgInfo
    {
        [ProtoMember(1)] public int slotId { get; set; }
        [ProtoMember(2)] public ulong id { get; set; }
    }
}
