/*
 * Holds the player's account values (identity, currency, HP, experience and endless and weekly
 * challenge results) and keeps them current from server pushes. SetDate fills every property from
 * a full data snapshot. Init registers two game-server listeners that overwrite parts of the same
 * properties when base-update or share-data notifications arrive, and Release removes those
 * listeners. Only the base-update path broadcasts an ACCOUNT_UPDATE message afterwards.
 */
using VALLANIA;
namespace BeldeVia
{
    public sealed class AccountDataManager : Singleton<AccountDataManager>
    {
        /// <summary>
        /// SetDate builds this from the snapshot's experience, and the two level-progress
        /// properties read through it, so SetDate must run before they are read.
        /// </summary>
        private PlayerDataEntity entity;
        public AccountDataManager()
        {
        }

        public void SetDate(DT_WHOLE_DATA data)
        {
            DT_BASE_INFO baseInfo = data.baseInfo;

            entity = new PlayerDataEntity("normal", baseInfo.exp);

            // The token comes from the login manager's bill, not from the snapshot, so LoginBill
            // must already hold a value when this runs.
            Token = Singleton<LoginManager>.Instance.LoginBill.token;
            UIN = baseInfo.uin;
            Name = baseInfo.roleName;
            Exp = baseInfo.exp;
            HP = baseInfo.hp;
            Gold = baseInfo.gold;
            Diamond = baseInfo.diamond;
            RemainEndlessCount = baseInfo.endlessTimes;

            // Picture, level, fight points and the endless and weekly results come from the share
            // section, not from the base section.
            DT_SHARE_DATA shareData = data.shareData;
            Picture = shareData.picture;
            EndlessScore = shareData.score;
            EndlessWaves = shareData.monsterWaves;
            EndlessMinSeconds = shareData.minSecs;
            WeeklyChallengeScore = shareData.weeklyChallengeScore;
            Level = shareData.level;
            FightPoint = shareData.fight;
        }

        public void Init()
        {
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_BASE_UPDATE_NOTIFY, typeof(SC_PKG_BASE_UPDATE_NOTIFY), BaseDataUpdateCallback);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_SHARE_DATA_NOTIFY, typeof(SC_PKG_SHARE_DATA_NOTIFY), ShareDateUpdateCallback);
        }

        public void Release()
        {
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_BASE_UPDATE_NOTIFY, BaseDataUpdateCallback);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_SHARE_DATA_NOTIFY, ShareDateUpdateCallback);
        }

        public ulong UIN { get; private set; }
        public string Token { get; private set; }
        public string Name { get; private set; }
        public string Picture{ get; private set; }
        public uint Exp{ get; private set; }
        public uint ExpToNextLevel{ get { return entity.Exp; } }
        public uint ExpToPreLevel{ get { return entity.CurrentLevelLeastExp; } }
        public uint Level { get; private set; }
        public uint Gold{ get; private set; }
        public uint Diamond{ get; private set; }
        public uint HP{ get; private set; }
        public uint RemainEndlessCount{ get; private set; }
        public uint FightPoint { get; private set; }
        public uint EndlessScore{ get; private set; }
        public uint EndlessWaves{ get; private set; }
        public uint EndlessMinSeconds{ get; private set; }
        public uint WeeklyChallengeScore{ get; private set; }

        /// <summary>
        /// Handles SC_MSG_BASE_UPDATE_NOTIFY. It replaces exp, gold, diamond, HP and the remaining
        /// endless count (taken from the endlesspoint field), then sends ACCOUNT_UPDATE so
        /// listeners can refresh.
        /// </summary>
        private void BaseDataUpdateCallback(object obj)
        {
            SC_PKG_BASE_UPDATE_NOTIFY updateNotify = obj as SC_PKG_BASE_UPDATE_NOTIFY;

            Exp = updateNotify.exp;
            Gold = updateNotify.gold;
            Diamond = updateNotify.diamond;
            HP = updateNotify.hp;
            RemainEndlessCount = updateNotify.endlesspoint;
            Message msg = new Message("ACCOUNT_UPDATE");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Handles SC_MSG_SHARE_DATA_NOTIFY. Unlike the base handler, it also overwrites Name and
        /// UIN, and it sends no message afterwards.
        /// </summary>
        private void ShareDateUpdateCallback(object obj)
        {
            SC_PKG_SHARE_DATA_NOTIFY updateNotify = obj as SC_PKG_SHARE_DATA_NOTIFY;
            DT_SHARE_DATA shareData = updateNotify.data;
            EndlessScore = shareData.score;
            EndlessWaves = shareData.monsterWaves;
            EndlessMinSeconds = shareData.minSecs;
            WeeklyChallengeScore = shareData.weeklyChallengeScore;
            FightPoint = shareData.fight;

            Picture = shareData.picture;
            Level = shareData.level;
            Name = shareData.name;
            UIN = shareData.uin;
        }
    }
}
