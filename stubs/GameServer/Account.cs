// Stands in for the game server's account store: one account per name, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeVia.Deploy;
using VALLANIA;

namespace BeldeVia.Server
{
    public class Account
    {
        private const int MysteriousSize = 6;

        private static ulong mNextUin = 10000;

        public string Name;
        public string Password;
        public ulong Uin = ++mNextUin;
        public string Token;
        public Session Session;

        public uint Exp;
        public uint Gold = 5000;
        public uint Diamond = 50;
        public uint Hp = 50;
        public uint EndlessTimes = 5;
        public uint Score;
        public uint MonsterWaves;
        public uint MinSecs;
        public uint WeeklyScore;

        public Dictionary<ulong, SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos> Bag = new Dictionary<ulong, SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos>();
        // bag ids by AVATAR_ITEM_SLOT
        public ulong[] Avatar = new ulong[4];
        public Dictionary<string, DT_MAP_MISSION_INFO> Missions = new Dictionary<string, DT_MAP_MISSION_INFO>();
        // remaining allowance of limited goods
        public Dictionary<string, uint> Allowance = new Dictionary<string, uint>();
        public List<string> Mysterious = new List<string>();
        public string Mission;

        private ulong mNextBagId;

        /// <summary>
        /// A new account holds what the game starts with offline: role "1", weapons "WQ02001" and
        /// "WQ14003", strategic prop "1", and the first level open.
        /// </summary>
        public Account(string name, string password)
        {
            Name = name;
            Password = password;
            Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_ROLE] = Add(ITEM_TYPE.ITEM_TYPE_HERO, "1", 1).id;
            Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI] = Add(ITEM_TYPE.ITEM_TYPE_WEAPON, "WQ02001", 1).id;
            Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC] = Add(ITEM_TYPE.ITEM_TYPE_WEAPON, "WQ14003", 1).id;
            Avatar[(int)AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP] = Add(ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP, "1", 1).id;
            Open("level_dj01");
            RefreshMysterious();
        }

        public SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos Add(ITEM_TYPE type, string itemid, uint num)
        {
            var item = new SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos { flag = ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_ADD, type = type, id = ++mNextBagId, itemid = itemid, num = num };
            Bag.Add(item.id, item);
            return item;
        }

        // The record of a level, added (open, never finished) when missing.
        public DT_MAP_MISSION_INFO Open(string level)
        {
            DT_MAP_MISSION_INFO record;
            if (!Missions.TryGetValue(level, out record))
            {
                record = new DT_MAP_MISSION_INFO { id = level };
                Missions.Add(level, record);
            }
            return record;
        }

        // A new draw of the mysterious shop's goods.
        public List<DT_GOODS_BASE_SALE_INFO> RefreshMysterious()
        {
            Mysterious = Goods(SHOP_TYPE.SHOP_TYPE_MYSTERIOUS).Select(g => g.ID).OrderBy(id => Game.Random.Next()).Take(MysteriousSize).OrderBy(id => id, StringComparer.Ordinal).ToList();
            foreach (string id in Mysterious)
            {
                Allowance.Remove(id);
            }
            return Sales(Mysterious);
        }

        public static IEnumerable<GOODS> Goods(SHOP_TYPE type)
        {
            return DataContainer<string, GOODS>.Instance.Items.Values.Where(g => g.ShopType == (uint)type);
        }

        // The goods the shop lists offer this account now.
        public bool Offers(GOODS goods)
        {
            switch ((SHOP_TYPE)goods.ShopType)
            {
                case SHOP_TYPE.SHOP_TYPE_MYSTERIOUS:
                    return Mysterious.Contains(goods.ID);
                default:
                    return true;
            }
        }

        public uint Remaining(GOODS goods)
        {
            uint left;
            return Allowance.TryGetValue(goods.ID, out left) ? left : goods.Count;
        }

        // Listed goods show their discount; a discount is 1..9 tenths.
        public static bool Discounted(GOODS goods)
        {
            return goods.Discount > 0 && goods.Discount < 10;
        }

        public DT_GOODS_BASE_SALE_INFO Sale(GOODS goods)
        {
            return new DT_GOODS_BASE_SALE_INFO { id = goods.ID, counts = Remaining(goods), discountFlag = Discounted(goods) ? 1u : 0u };
        }

        private List<DT_GOODS_BASE_SALE_INFO> Sales(IEnumerable<string> ids)
        {
            return ids.Select(id => Sale(DataContainer<string, GOODS>.Instance[id])).ToList();
        }

        private DT_SHOP_SALES_INFO.shop_list List(IEnumerable<string> ids)
        {
            var list = new DT_SHOP_SALES_INFO.shop_list();
            list.goodsList.AddRange(Sales(ids));
            return list;
        }

        public DT_SHARE_DATA Share()
        {
            return new DT_SHARE_DATA
            {
                uin = Uin, name = Name, picture = string.Empty, level = Game.PlayerLevel(Exp), fight = Game.Fight(this),
                score = Score, monsterWaves = MonsterWaves, minSecs = MinSecs, weeklyChallengeScore = WeeklyScore,
            };
        }

        public SC_PKG_BASE_UPDATE_NOTIFY Base()
        {
            return new SC_PKG_BASE_UPDATE_NOTIFY { exp = Exp, gold = Gold, diamond = Diamond, hp = Hp, endlesspoint = EndlessTimes };
        }

        public DT_WHOLE_DATA Whole()
        {
            var baseInfo = new DT_BASE_INFO { uin = Uin, roleName = Name, exp = Exp, hp = Hp, gold = Gold, diamond = Diamond, endlessTimes = EndlessTimes, curAvatar = new DT_AVATAR() };
            baseInfo.curAvatar.avatarItemId.AddRange(Avatar);

            var pkg = new DT_PKG_INFO { curMaxGridNum = 200 };
            for (var type = ITEM_TYPE.ITEM_TYPE_WEAPON; type <= ITEM_TYPE.ITEM_TYPE_NONBAG; type++)
            {
                var group = new DT_PKG_INFO.group();
                group.items.AddRange(Bag.Values.Where(i => i.type == type).Select(i => new DT_AVATAR_ITEM
                {
                    id = i.id, itemid = i.itemid, num = i.num, expiringDate = i.expiringDate, exp = i.exp, superLv = i.superLv, star = i.star,
                }));
                pkg.groups.Add(group);
            }

            var misc = new DT_MISC_INFO
            {
                shop = new DT_SHOP_SALES_INFO
                {
                    diamondShopList = List(Goods(SHOP_TYPE.SHOP_TYPE_DIAMOND).Select(g => g.ID)),
                    propShopList = List(Goods(SHOP_TYPE.SHOP_TYPE_PROP).Select(g => g.ID)),
                    mysteriousShopList = List(Mysterious),
                },
                mapMission = new DT_MISC_INFO.map_mission(),
            };
            misc.mapMission.missionAchi.AddRange(Missions.Values);

            return new DT_WHOLE_DATA { baseInfo = baseInfo, shareData = Share(), pkgInfo = pkg, miscInfo = misc };
        }

        /// <summary>
        /// Gives num of the ITEM_MAP row: currencies to the base values, bag items as new entries or
        /// onto a stack; changed bag entries go into bag.
        /// </summary>
        public void Grant(string itemMapId, uint num, SC_PKG_BAG_UPDATE_ITEM_RSP bag)
        {
            ITEM_MAP row = DataContainer<string, ITEM_MAP>.Instance[itemMapId];
            var type = (ITEM_TYPE)row.TypeValue;
            switch (type)
            {
                case ITEM_TYPE.ITEM_TYPE_NONBAG:
                    switch ((NONBAG_ITEM_TYPE)row.SubTypeValue)
                    {
                        case NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_GOLD: Gold += num; break;
                        case NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_DIAMOND: Diamond += num; break;
                        case NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_EXP: Exp += num; break;
                        case NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_HP: Hp += num; break;
                    }
                    break;
                case ITEM_TYPE.ITEM_TYPE_PROP:
                case ITEM_TYPE.ITEM_TYPE_MATERIAL:
                    var stack = Bag.Values.FirstOrDefault(i => i.type == type && i.itemid == row.BagItemResID);
                    if (stack == null)
                    {
                        bag.items.Add(Add(type, row.BagItemResID, num));
                    }
                    else
                    {
                        stack.num += num;
                        bag.items.Add(Change(stack));
                    }
                    break;
                case ITEM_TYPE.ITEM_TYPE_HERO:
                case ITEM_TYPE.ITEM_TYPE_WEAPON:
                case ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP:
                    for (uint i = 0; i < num; i++)
                    {
                        var item = Add(type, row.BagItemResID, 1);
                        if (row.GrowthInfo != null)
                        {
                            item.superLv = row.GrowthInfo.SuperLevel;
                            item.star = row.GrowthInfo.Star;
                        }
                        bag.items.Add(item);
                    }
                    break;
                // equipment: the client keeps none from the server
            }
        }

        // Takes one from an entry: a stack shrinks, anything else goes.
        public SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos Take(SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item, uint num)
        {
            bool stack = item.type == ITEM_TYPE.ITEM_TYPE_PROP || item.type == ITEM_TYPE.ITEM_TYPE_MATERIAL;
            if (stack && item.num > num)
            {
                item.num -= num;
                return Change(item);
            }
            Bag.Remove(item.id);
            return Copy(item, ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_DEL);
        }

        public SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos Change(SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item)
        {
            return Copy(item, ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_UPT);
        }

        private static SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos Copy(SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos item, ITEM_UPDATE_FLAG flag)
        {
            return new SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos
            {
                flag = flag, type = item.type, id = item.id, itemid = item.itemid, exp = item.exp, superLv = item.superLv, star = item.star, num = item.num, expiringDate = item.expiringDate,
            };
        }
    }
}
