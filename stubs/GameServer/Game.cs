// Stands in for the game server's rules: each request answered from the account and the config tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BeldeVia.Deploy;
using ProtoBuf;
using VALLANIA;

namespace BeldeVia.Server
{
    public static class Game
    {
        public static readonly object Lock = new object();

        private static readonly Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
        public static readonly Random Random = new Random();

        public static void Handle(Session s, MsgID id, Stream body)
        {
            switch (id)
            {
                case MsgID.CS_MSG_ACCOUNT_LOGIN_REQ: AccountLogin(s, Serializer.Deserialize<CS_PKG_ACCOUNT_LOGIN_REQ>(body)); break;
                case MsgID.CS_MSG_ROLE_LOGIN_REQ: RoleLogin(s, Serializer.Deserialize<CS_PKG_ROLE_LOGIN_REQ>(body)); break;
                case MsgID.CS_MSG_RECONNECT_REQ: Reconnect(s, Serializer.Deserialize<CS_PKG_RECONNECT_REQ>(body)); break;
                case MsgID.CS_MSG_PING_REQ: Ping(s, Serializer.Deserialize<PingReq>(body)); break;
                case MsgID.CS_MSG_LOGOUT_REQ: Logout(s); break;
                default:
                    // the rest needs a logged-in game link
                    if (s.Account != null)
                    {
                        Play(s, s.Account, id, body);
                    }
                    break;
            }
        }

        private static void Play(Session s, Account a, MsgID id, Stream body)
        {
            switch (id)
            {
                case MsgID.CS_MSG_BUY_REQ: Buy(s, a, Serializer.Deserialize<CS_PKG_BUY_REQ>(body)); break;
                case MsgID.CS_MSG_EQUIP_ITEM_REQ: Equip(s, a, Serializer.Deserialize<CS_PKG_EQUIP_ITEM_REQ>(body)); break;
                case MsgID.CS_MSG_ITEM_LVL_UP_REQ: LevelUp(s, a, Serializer.Deserialize<CS_PKG_ITEM_LVL_UP_REQ>(body)); break;
                case MsgID.CS_MSG_ITEM_STAR_UP_REQ: StarUp(s, a, Serializer.Deserialize<CS_PKG_ITEM_STAR_UP_REQ>(body)); break;
                case MsgID.CS_MSG_ASSEMBLE_REQ:
                    // ComposeInfo holds no recipe in the tables, so nothing can be composed.
                    s.Send(MsgID.SC_MSG_ASSEMBLE_RSP, new SC_PKG_ASSEMBLE_RSP { ret = RETURN_CODE.ERR_INVALID_PARAM });
                    break;
                case MsgID.CS_MSG_GET_RANK_REQ: Rank(s, a, Serializer.Deserialize<CS_PKG_GET_RANK_REQ>(body)); break;
                case MsgID.CS_MSG_GET_CHALLENGE_GROUP_REQ: ChallengeGroup(s, a); break;
                case MsgID.CS_MSG_START_MISSION_REQ: StartMission(s, a, Serializer.Deserialize<CS_PKG_START_MISSION_REQ>(body)); break;
                case MsgID.CS_MSG_MISSION_SETTLE_ACCOUNTS_REQ: Settle(s, a, Serializer.Deserialize<CS_PKG_MISSION_SETTLE_ACCOUNTS_REQ>(body)); break;
            }
        }

        #region Login

        // Finds the account by name, or makes it with this password.
        private static void AccountLogin(Session s, CS_PKG_ACCOUNT_LOGIN_REQ req)
        {
            var rsp = new SC_PKG_ACCOUNT_LOGIN_RSP();
            string name = req.accountName ?? string.Empty;
            Account a;
            if (!mAccounts.TryGetValue(name, out a))
            {
                a = new Account(name, req.password ?? string.Empty);
                mAccounts.Add(name, a);
            }
            if (a.Password != (req.password ?? string.Empty))
            {
                rsp.ret = RETURN_CODE.ERR_WRONG_PASSWORD;
            }
            else
            {
                a.Token = Guid.NewGuid().ToString("N");
                rsp.uin = a.Uin;
                rsp.tokens = a.Token;
                // the game server is this same port, in the zone url format that LoginManager reads
                rsp.zoneList.Add(new SC_PKG_ACCOUNT_LOGIN_RSP.zone
                {
                    url = "ws://127.0.0.1:" + Program.Port + "/websocket?ws_type=ih",
                    onLineNum = (uint)mAccounts.Values.Count(x => x.Session != null),
                });
            }
            s.Send(MsgID.SC_MSG_ACCOUNT_LOGIN_RSP, rsp);
        }

        // The account whose directory login gave this token, bound to the link; null if none.
        private static Account Bind(Session s, string name, ulong uin, string token)
        {
            Account a;
            if (name == null || !mAccounts.TryGetValue(name, out a) || a.Uin != uin || a.Token == null || a.Token != token)
            {
                return null;
            }
            if (a.Session != null && a.Session != s)
            {
                // logged in on another link: that one is told to log out
                a.Session.Send(MsgID.SC_MSG_LOGOUT_NOTIFY, new SC_PKG_LOGOUT_NOTIFY());
                a.Session.Account = null;
            }
            Logout(s);
            a.Session = s;
            s.Account = a;
            return a;
        }

        private static void RoleLogin(Session s, CS_PKG_ROLE_LOGIN_REQ req)
        {
            Account a = Bind(s, req.accountName, req.uin, req.tokens);
            var rsp = new SC_PKG_ROLE_LOGIN_RSP { result = a == null ? RETURN_CODE.ERR_RECONN_ONLINE_TOKEN_INVALID : RETURN_CODE.SUCCESS };
            rsp.data = a == null ? null : a.Whole();
            s.Send(MsgID.SC_MSG_ROLE_LOGIN_RSP, rsp);
        }

        private static void Reconnect(Session s, CS_PKG_RECONNECT_REQ req)
        {
            Account a = Bind(s, req.accountName, req.uin, req.tokens);
            var rsp = new SC_PKG_RECONNECT_RSP { ret = a == null ? RETURN_CODE.ERR_RECONN_ONLINE_TOKEN_INVALID : RETURN_CODE.SUCCESS };
            rsp.data = a == null ? null : a.Whole();
            s.Send(MsgID.SC_MSG_RECONNECT_RSP, rsp);
        }

        // The client sends .NET ticks; the reply is Unix milliseconds.
        private static void Ping(Session s, PingReq req)
        {
            s.Send(MsgID.SC_MSG_PING_RES, new PingRsp { client_time = (req.client_time - 621355968000000000UL) / 10000 });
        }

        public static void Logout(Session s)
        {
            if (s.Account != null)
            {
                s.Account.Session = null;
                s.Account = null;
            }
        }

        #endregion

        #region Shop

        private static void Buy(Session s, Account a, CS_PKG_BUY_REQ req)
        {
            GOODS goods = req.goodsId == null ? null : DataContainer<string, GOODS>.Instance[req.goodsId];
            var bag = new SC_PKG_BAG_UPDATE_ITEM_RSP();
            RETURN_CODE ret = BuyCheck(a, goods, req.num);
            if (ret >= 0)
            {
                var type = (SHOP_TYPE)goods.ShopType;
                uint cost = (uint)Cost(goods, req.num);
                if (goods.Currency == 2)
                {
                    a.Diamond -= cost;
                }
                else
                {
                    a.Gold -= cost;
                }
                if (goods.Count != 0)
                {
                    a.Allowance[goods.ID] = a.Remaining(goods) - req.num;
                    var sales = new SC_PKG_SALES_LIST_UPDATE_NOTIFY { type = type };
                    sales.cells.Add(new SC_PKG_SALES_LIST_UPDATE_NOTIFY.cell { flag = GOODS_UPT_FLAG.GOODS_UPT_FLAG_MOD, goods = a.Sale(goods) });
                    s.Send(MsgID.SC_MSG_SALES_LIST_UPDATE_NOTIFY, sales);
                }
                Deliver(s, a, goods, req.num, bag);
            }
            Push(s, a, bag);
            s.Send(MsgID.SC_MSG_BUY_RSP, new SC_PKG_BUY_RSP { ret = ret });
        }

        private static RETURN_CODE BuyCheck(Account a, GOODS goods, uint num)
        {
            if (goods == null || num == 0 || !a.Offers(goods))
            {
                return RETURN_CODE.ERR_INVALID_PARAM;
            }
            // Recharge goods are paid in the store, and no store payment comes here.
            if ((SHOP_TYPE)goods.ShopType == SHOP_TYPE.SHOP_TYPE_DIAMOND)
            {
                return RETURN_CODE.ERR_NEED_PAYMENT;
            }
            if (goods.Count != 0 && a.Remaining(goods) < num)
            {
                return RETURN_CODE.ERR_BUY_LIMIT;
            }
            ulong cost = Cost(goods, num);
            if (goods.Currency == 2 && a.Diamond < cost)
            {
                return RETURN_CODE.ERR_NOT_ENOUGH_DIAMOND;
            }
            if (goods.Currency != 2 && a.Gold < cost)
            {
                return RETURN_CODE.ERR_NOT_ENOUGH_GOLD;
            }
            return RETURN_CODE.SUCCESS;
        }

        // The client's CurrentPrice times num: the listed shops show their discount.
        private static ulong Cost(GOODS goods, uint num)
        {
            var type = (SHOP_TYPE)goods.ShopType;
            bool listed = type == SHOP_TYPE.SHOP_TYPE_PROP || type == SHOP_TYPE.SHOP_TYPE_MYSTERIOUS;
            return (ulong)(uint)(goods.Price * ((listed && Account.Discounted(goods) ? goods.Discount : 10) / 10.0f)) * num;
        }

        // What a paid purchase gives, by the goods' type.
        private static void Deliver(Session s, Account a, GOODS goods, uint num, SC_PKG_BAG_UPDATE_ITEM_RSP bag)
        {
            switch ((SHOP_TYPE)goods.ShopType)
            {
                case SHOP_TYPE.SHOP_TYPE_REFRESH:
                    var refresh = new SC_PKG_REFRESH_SHOP_NOTIFY { type = SHOP_TYPE.SHOP_TYPE_MYSTERIOUS };
                    refresh.salesList.AddRange(a.RefreshMysterious());
                    s.Send(MsgID.SC_MSG_REFRESH_SHOP_NOTIFY, refresh);
                    return;
                case SHOP_TYPE.SHOP_TYPE_LOTTERY:
                    // The chest a lottery good opens: the first LOTTERY row of the good's currency and price.
                    LOTTERY lottery = DataContainer<string, LOTTERY>.Instance.Items.Values.FirstOrDefault(l => l.Type == goods.Currency && l.Cost == goods.Price);
                    if (lottery != null)
                    {
                        for (uint i = 0; i < num * Math.Max(1, lottery.Times); i++)
                        {
                            Draw(a, lottery.Box, bag);
                        }
                        s.Send(MsgID.SC_MSG_LOTTERY_NOTIFY, new SC_PKG_LOTTERY_NOTIFY());
                    }
                    return;
            }
            if (goods.GoodsType == 1)
            {
                a.Grant(goods.ItemMapId, goods.Num * num, bag);
                return;
            }
            switch ((SHOP_TYPE)goods.ShopType)
            {
                case SHOP_TYPE.SHOP_TYPE_GOLD: a.Gold += goods.Num * num; break;
                case SHOP_TYPE.SHOP_TYPE_HP: a.Hp += goods.Num * num; break;
                case SHOP_TYPE.SHOP_TYPE_ENDLESSPOINT: a.EndlessTimes += goods.Num * num; break;
            }
        }

        // One weighted draw from a box "{{group,itemMapId,count,weight},...}".
        private static void Draw(Account a, string box, SC_PKG_BAG_UPDATE_ITEM_RSP bag)
        {
            var entries = (box ?? string.Empty).Replace("{", string.Empty).Split('}', StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Split(',', StringSplitOptions.RemoveEmptyEntries))
                .Where(e => e.Length == 4).ToList();
            int total = entries.Sum(e => int.Parse(e[3], CultureInfo.InvariantCulture));
            if (total <= 0)
            {
                return;
            }
            int pick = Random.Next(total);
            foreach (var e in entries)
            {
                pick -= int.Parse(e[3], CultureInfo.InvariantCulture);
                if (pick < 0)
                {
                    a.Grant(e[1].Trim(), uint.Parse(e[2], CultureInfo.InvariantCulture), bag);
                    return;
                }
            }
        }

        #endregion

        #region Bag

        private static readonly ITEM_TYPE[] mSlotTypes = { ITEM_TYPE.ITEM_TYPE_HERO, ITEM_TYPE.ITEM_TYPE_WEAPON, ITEM_TYPE.ITEM_TYPE_WEAPON, ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP };

        // Each slot takes a bag entry of its type; a weapon slot may be emptied with id 0. A change
        // sends the account's share data again, its fight recomputed.
        private static void Equip(Session s, Account a, CS_PKG_EQUIP_ITEM_REQ req)
        {
            bool valid = req.equipInfoList.All(e =>
            {
                SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item;
                if (e.slotId < 0 || e.slotId >= mSlotTypes.Length)
                {
                    return false;
                }
                if (e.id == 0)
                {
                    return mSlotTypes[e.slotId] == ITEM_TYPE.ITEM_TYPE_WEAPON;
                }
                return a.Bag.TryGetValue(e.id, out item) && item.type == mSlotTypes[e.slotId];
            });
            if (valid)
            {
                foreach (var e in req.equipInfoList)
                {
                    a.Avatar[e.slotId] = e.id;
                }
                s.Send(MsgID.SC_MSG_SHARE_DATA_NOTIFY, new SC_PKG_SHARE_DATA_NOTIFY { data = a.Share() });
            }
            s.Send(MsgID.SC_MSG_EQUIP_ITEM_RSP, new SC_PKG_EQUIP_ITEM_RSP { ret = valid ? RETURN_CODE.SUCCESS : RETURN_CODE.ERR_INVALID_PARAM });
        }

        // The client's entity of a bag entry, which reads its growth from the tables.
        private static IBagItem Entity(SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos i)
        {
            switch (i.type)
            {
                case ITEM_TYPE.ITEM_TYPE_HERO: return new RoleDataEntity(i.id, i.itemid, i.exp, i.superLv, i.star, true);
                case ITEM_TYPE.ITEM_TYPE_WEAPON: return new WeaponDataEntity(i.id, i.itemid, i.exp, i.superLv, i.star, true);
                case ITEM_TYPE.ITEM_TYPE_PROP: return new PropDataEntity(i.id, i.itemid, i.num);
                case ITEM_TYPE.ITEM_TYPE_MATERIAL: return new MaterialDataEntity(i.id, i.itemid, i.num);
                default: return new StrategicPropDataEntity(i.id, i.itemid, i.expiringDate);
            }
        }

        private static SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos Growable(Account a, ulong id)
        {
            SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item;
            if (a.Bag.TryGetValue(id, out item) && (item.type == ITEM_TYPE.ITEM_TYPE_HERO || item.type == ITEM_TYPE.ITEM_TYPE_WEAPON))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Feeds bag entries (one of each) to a role or weapon: it gains the exp they provide and
        /// pays the target's level gold for each.
        /// </summary>
        private static void LevelUp(Session s, Account a, CS_PKG_ITEM_LVL_UP_REQ req)
        {
            var target = Growable(a, req.id);
            var food = req.items.Select(c => a.Bag.TryGetValue(c.id, out var i) ? i : null).ToList();
            var bag = new SC_PKG_BAG_UPDATE_ITEM_RSP();
            RETURN_CODE ret = RETURN_CODE.SUCCESS;
            if (target == null || food.Count == 0 || food.Any(i => i == null || i == target || a.Avatar.Take(3).Contains(i.id)) || food.Distinct().Count() != food.Count)
            {
                ret = RETURN_CODE.ERR_INVALID_PARAM;
            }
            else
            {
                IBagItem entity = Entity(target);
                uint gold = (entity is RoleDataEntity ? ((RoleDataEntity)entity).Gold__ROLE_GROWTH_LV : ((WeaponDataEntity)entity).Gold__WEAPON_GROWTH_LV) * (uint)food.Count;
                uint exp = (uint)food.Sum(i => Entity(i).GetExpOfProvide(entity.ItemType));
                if (exp == 0)
                {
                    ret = RETURN_CODE.ERR_INVALID_PARAM;
                }
                else if (a.Gold < gold)
                {
                    ret = RETURN_CODE.ERR_NOT_ENOUGH_GOLD;
                }
                else
                {
                    a.Gold -= gold;
                    foreach (var i in food)
                    {
                        // the client's fill-in may feed the equipped strategic prop: its slot empties
                        if (a.Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP] == i.id)
                        {
                            a.Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP] = 0;
                        }
                        bag.items.Add(a.Take(i, 1));
                    }
                    target.exp += exp;
                    bag.items.Add(a.Change(target));
                }
            }
            Push(s, a, bag);
            s.Send(MsgID.SC_MSG_ITEM_LVL_UP_RSP, new SC_PKG_ITEM_LVL_UP_RSP { ret = ret });
        }

        // Raises a role's or weapon's star, taking the materials its star row asks for.
        private static void StarUp(Session s, Account a, CS_PKG_ITEM_STAR_UP_REQ req)
        {
            var target = Growable(a, req.id);
            var bag = new SC_PKG_BAG_UPDATE_ITEM_RSP();
            RETURN_CODE ret = RETURN_CODE.SUCCESS;
            if (target == null)
            {
                ret = RETURN_CODE.ERR_INVALID_PARAM;
            }
            else
            {
                IBagItem entity = Entity(target);
                var role = entity as RoleDataEntity;
                var weapon = entity as WeaponDataEntity;
                uint star = role != null ? role.CurrentStarLevel : weapon.CurrentStarLevel;
                uint limit = role != null ? role.CurrentStarLevelLimit : weapon.CurrentStarLevelLimit;
                List<MaterialItem> needs = (role != null ? role.MaterialsToNext : weapon.MaterialToNext) ?? new List<MaterialItem>();
                if (star >= limit)
                {
                    ret = RETURN_CODE.ERR_MAX_LEVEL;
                }
                else if (needs.Any(n => Stacks(a, n.ID).Sum(i => (long)i.num) < n.Number))
                {
                    ret = RETURN_CODE.ERR_NOT_ENOUGH_ITEM;
                }
                else
                {
                    foreach (var need in needs)
                    {
                        uint left = need.Number;
                        foreach (var stack in Stacks(a, need.ID).ToList())
                        {
                            if (left == 0)
                            {
                                break;
                            }
                            uint take = Math.Min(left, stack.num);
                            left -= take;
                            bag.items.Add(a.Take(stack, take));
                        }
                    }
                    target.star = star + 1;
                    bag.items.Add(a.Change(target));
                }
            }
            Push(s, a, bag);
            s.Send(MsgID.SC_MSG_ITEM_STAR_UP_RSP, new SC_PKG_ITEM_STAR_UP_RSP { ret = ret });
        }

        private static IEnumerable<SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos> Stacks(Account a, string material)
        {
            return a.Bag.Values.Where(i => i.type == ITEM_TYPE.ITEM_TYPE_MATERIAL && i.itemid == material);
        }

        #endregion

        #region Levels

        // Accounts by score, best first; rank counts from 1.
        private static void Rank(Session s, Account a, CS_PKG_GET_RANK_REQ req)
        {
            Func<Account, uint> score = req.type == RANK_TYPE.RANK_TYPE_WEEKLY ? (x => x.WeeklyScore) : (x => x.Score);
            var ranked = mAccounts.Values.OrderByDescending(score).ToList();
            var rsp = new SC_PKG_GET_RANK_RSP { type = req.type, rank = (uint)(ranked.IndexOf(a) + 1) };
            int size = req.pagesize > 0 ? req.pagesize : ranked.Count;
            rsp.item.AddRange(ranked.Skip(Math.Max(0, req.pageno) * size).Take(size).Select(x => x.Share()));
            s.Send(MsgID.SC_MSG_GET_RANK_RSP, rsp);
        }

        // Today's daily group and this week's weekly group, with the account's records of their levels.
        private static void ChallengeGroup(Session s, Account a)
        {
            var daily = LevelArchive.Instance.ChallengeDailyLevelGroup;
            var weekly = LevelArchive.Instance.ChallengeWeekLevelGroup;
            var rsp = new SC_PKG_GET_CHALLENGE_GROUP_RSP();
            if (daily.Count == 0 || weekly.Count == 0)
            {
                rsp.ret = RETURN_CODE.ERR_INVALID_PARAM;
            }
            else
            {
                DateTime today = DateTime.Today;
                rsp.dailyGroupId = today.DayOfYear % daily.Count;
                rsp.weeklyGroupId = ISOWeek.GetWeekOfYear(today) % weekly.Count;
                rsp.dailyinfos.AddRange(daily[rsp.dailyGroupId].Where(l => a.Missions.ContainsKey(l.ID)).Select(l => a.Missions[l.ID]));
                rsp.weeklyInfos.AddRange(weekly[rsp.weeklyGroupId].Where(l => a.Missions.ContainsKey(l.ID)).Select(l => a.Missions[l.ID]));
            }
            s.Send(MsgID.SC_MSG_GET_CHALLENGE_GROUP_RSP, rsp);
        }

        // The map group a level belongs to, in play order; null for challenge and endless levels.
        private static List<LEVEL> MapGroup(string level)
        {
            var archive = LevelArchive.Instance;
            return new[] { archive.MapEasyLevelGroup, archive.MapMiddleLevelGroup, archive.MapHardLevelGroup }
                .FirstOrDefault(g => g.Any(l => l.ID == level));
        }

        /// <summary>
        /// A map level needs its record (opened by finishing the one before); a level costs its
        /// PConsume of hp, an endless run one endless count. The reply tells the level's pay (its drops).
        /// </summary>
        private static void StartMission(Session s, Account a, CS_PKG_START_MISSION_REQ req)
        {
            LEVEL level = req.missionId == null ? null : DataContainer<string, LEVEL>.Instance[req.missionId];
            var rsp = new SC_PKG_START_MISSION_RSP();
            bool endless = level != null && level.Type == LevelType.ELT_Endless;
            if (level == null)
            {
                rsp.ret = RETURN_CODE.ERR_INVALID_PARAM;
            }
            else if (MapGroup(level.ID) != null && !a.Missions.ContainsKey(level.ID))
            {
                rsp.ret = RETURN_CODE.ERR_UNLOCK_CHAPTER;
            }
            else if (a.Hp < level.PConsume || (endless && a.EndlessTimes == 0))
            {
                rsp.ret = RETURN_CODE.ERR_NOT_ENOUGH_ITEM;
            }
            else
            {
                a.Hp -= level.PConsume;
                if (endless)
                {
                    a.EndlessTimes--;
                }
                a.Mission = level.ID;
                rsp.bases.AddRange(Pay(level));
                s.Send(MsgID.SC_MSG_BASE_UPDATE_NOTIFY, a.Base());
            }
            s.Send(MsgID.SC_MSG_START_MISSION_RSP, rsp);
        }

        /// <summary>
        /// Ends the running mission. A win counts a finish, keeps the best score, gives 3 stars,
        /// opens the next level of its map group and pays the level; endless keeps its best run,
        /// weekly adds its score.
        /// </summary>
        private static void Settle(Session s, Account a, CS_PKG_MISSION_SETTLE_ACCOUNTS_REQ req)
        {
            var rsp = new SC_PKG_MISSION_SETTLE_ACCOUNTS_RSP();
            LEVEL level = a.Mission == null ? null : DataContainer<string, LEVEL>.Instance[a.Mission];
            a.Mission = null;
            if (level == null)
            {
                rsp.ret = RETURN_CODE.ERR_INVALID_PARAM;
                s.Send(MsgID.SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP, rsp);
                return;
            }
            var missions = new SC_PKG_MISSION_INFO_NOTIFY();
            var bag = new SC_PKG_BAG_UPDATE_ITEM_RSP();
            if (req.code == MISSION_REQ_CODE.MISSION_WIN)
            {
                rsp.bases.AddRange(Pay(level));
                rsp.bases.ForEach(b => a.Grant(b.itemMapId, b.num, bag));
                DT_MAP_MISSION_INFO record = a.Open(level.ID);
                record.finishTimes++;
                record.dailyFinishTimes++;
                record.score = Math.Max(record.score, req.score);
                record.star = rsp.stars = 3;
                missions.infos.Add(record);
                List<LEVEL> group = MapGroup(level.ID);
                int next = group == null ? -1 : group.FindIndex(l => l.ID == level.ID) + 1;
                if (next > 0 && next < group.Count && !a.Missions.ContainsKey(group[next].ID))
                {
                    missions.infos.Add(a.Open(group[next].ID));
                }
            }
            if (level.Type == LevelType.ELT_Endless && req.score > a.Score)
            {
                a.Score = req.score;
                a.MonsterWaves = req.monsterWaves;
                a.MinSecs = req.minSecs;
            }
            if (level.Type == LevelType.ELT_Week)
            {
                a.WeeklyScore += req.score;
            }
            rsp.score = req.score;
            s.Send(MsgID.SC_MSG_MISSION_INFO_NOTIFY, missions);
            Push(s, a, bag);
            s.Send(MsgID.SC_MSG_SHARE_DATA_NOTIFY, new SC_PKG_SHARE_DATA_NOTIFY { data = a.Share() });
            s.Send(MsgID.SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP, rsp);
        }

        // A level's pay: its gold (GoldStack, as WndActivityDaily tells it) and one of each drop it names.
        private static IEnumerable<DT_ITEM_BASE> Pay(LEVEL level)
        {
            yield return new DT_ITEM_BASE { itemMapId = "1", num = level.GoldStack };
            foreach (string drop in level.Drops)
            {
                yield return new DT_ITEM_BASE { itemMapId = drop, num = 1 };
            }
        }

        #endregion

        // Bag changes (if any) and the base values go out before a reply.
        private static void Push(Session s, Account a, SC_PKG_BAG_UPDATE_ITEM_RSP bag)
        {
            if (bag.items.Count > 0)
            {
                s.Send(MsgID.SC_MSG_BAG_UPDATE_ITEM_RSP, bag);
            }
            s.Send(MsgID.SC_MSG_BASE_UPDATE_NOTIFY, a.Base());
        }

        // The shown level: the entity's is 0-based.
        public static uint PlayerLevel(uint exp)
        {
            return (uint)new PlayerDataEntity("normal", exp).CurrentLevel + 1;
        }

        // Fight points of the role and weapons on.
        public static uint Fight(Account a)
        {
            uint fight = 0;
            for (int slot = 0; slot < 3; slot++)
            {
                SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item;
                if (a.Bag.TryGetValue(a.Avatar[slot], out item))
                {
                    IBagItem entity = Entity(item);
                    fight += entity is RoleDataEntity ? ((RoleDataEntity)entity).FightPoint : ((WeaponDataEntity)entity).FightPoint;
                }
            }
            return fight;
        }
    }
}
