/*
 * Keeps the client's catalogue of buyable goods and keeps it in step with the game server.
 * AllGoods is built lazily from the GOODS config table. SetData and the server notifications
 * registered by Init then add, change or remove entries in it. The recommended, recharge, prop and
 * mysterious lists are filtered views of AllGoods; each is cached and rebuilt on the next read
 * after it is set to null. Purchases go out through BuyGood, which holds one pending callback that
 * the buy response handler calls with the server's return code. Release drops the cached views and
 * unregisters the handlers that Init added.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;
using static PackageTransceiver;
using static VALLANIA.MsgID;
using static VALLANIA.SHOP_TYPE;
using static BeldeVia.BaseBuyableItem;

namespace BeldeVia
{
    /// <summary>
    /// 负责保存并处理中所有物品的数据。这些数据有：是否推荐，打折。
    /// </summary>
    public class ShopManager : Singleton<ShopManager>
    {

        #region 商品数据
        /// <summary>
        /// Goods keyed by ID. It stays null until AllGoods is first read, and that read fills it
        /// from config.
        /// </summary>
        private Dictionary<string, BaseBuyableItem> _allGoods;
        private List<ShopItem> _lotteryGoods;
        /// <summary>
        /// The four filtered lists are caches over _allGoods; setting one to null is how the code
        /// marks it stale.
        /// </summary>
        private List<ShopItem> _recommendedGoods;
        private List<ShopItem> _rechargeGoods;
        private List<ShopItem> _propGoods;
        private List<ShopItem> _mysteriousGoods;

        public Dictionary<string, BaseBuyableItem> AllGoods
        {
            get
            {
                // Built once on first read. Only the endless point, gold, HP, lottery and refresh
                // shop types create an entry. Any other ShopType leaves goods null and is skipped,
                // so server-driven goods arrive only later through AddItem.
                if (_allGoods == null)
                {
                    _allGoods = new Dictionary<string, BaseBuyableItem>();

                    foreach (var item in DataContainer<string, GOODS>.Instance.Items)
                    {
                        BaseBuyableItem goods = null;
                        switch ((VALLANIA.SHOP_TYPE)item.Value.ShopType)
                        {
                            case SHOP_TYPE_ENDLESSPOINT:
                                goods = new BaseBuyableItem(item.Key, 0, false);
                                // The Quick properties are assigned only here, so they stay null
                                // until AllGoods has been read once. Before that, the quick buy
                                // methods log an error instead of sending a request.
                                QuickEndlessPoint = goods;
                                break;
                            case SHOP_TYPE_GOLD:
                                goods = new BaseBuyableItem(item.Key, 0, false);
                                QuickGold = goods;
                                break;
                            case SHOP_TYPE_HP:
                                goods = new BaseBuyableItem(item.Key, 0, false);
                                QuickHP = goods;
                                break;
                            case SHOP_TYPE_LOTTERY:
                                ShopItem shopItem = new ShopItem(item.Key, 0, false);
                                goods = shopItem;
                                // Lottery goods are also kept in LotteryGoods. Nothing in this
                                // class rebuilds or clears that list, so removing a lottery entry
                                // from AllGoods later leaves it there.
                                LotteryGoods.Add(shopItem);
                                break;
                            case SHOP_TYPE_REFRESH:
                                goods = new BaseBuyableItem(item.Key, 0, false);
                                QuickRefreshMysterious = goods;
                                break;
                        }
                        if (goods != null)
                        {
                            // Dictionary.Add throws ArgumentException if two config rows produce
                            // the same ID.
                            _allGoods.Add(goods.ID, goods);
                        }
                    }
                }

                return _allGoods;
            }
            private set
            {
                _allGoods = value;
            }
        }

        public BaseBuyableItem QuickGold { get; private set; }

        public BaseBuyableItem QuickHP { get; private set; }

        public BaseBuyableItem QuickEndlessPoint { get; private set; }

        public BaseBuyableItem QuickRefreshMysterious { get; private set; }

        // v3.3.0添加：抽卡商品
        public List<ShopItem> LotteryGoods
        {
            get
            {
                // Created on demand; it is filled only while AllGoods is first built.
                if (_lotteryGoods == null)
                {
                    _lotteryGoods = new List<ShopItem>();
                }
                return _lotteryGoods;
            }
        }

        /// <summary>
        /// 推荐的商品
        /// </summary>
        public List<ShopItem> RecommendedGoods
        {
            get
            {
                // Rebuilt from AllGoods after InvalidGoods or Release nulls it. Recommended goods
                // that are not ShopItem instances are left out, because the list holds ShopItem
                // only.
                if (_recommendedGoods == null)
                {
                    _recommendedGoods = new List<ShopItem>();
                    foreach (var item in AllGoods)
                    {
                        if (item.Value.IsRecommended)
                        {
                            var recommendedItem = item.Value as ShopItem;
                            if (recommendedItem != null)
                            {
                                _recommendedGoods.Add(recommendedItem);
                            }
                        }
                    }
                }

                return _recommendedGoods;
            }
            private set
            {
                _recommendedGoods = value;
            }
        }

        /// <summary>
        /// 充值的商品
        /// </summary>
        public List<ShopItem> RechargeGoods
        {
            get
            {
                // Selects by ClassifyType, not by the server shop type. InvalidGoods resets this
                // cache when a diamond shop update arrives.
                if (_rechargeGoods == null)
                {
                    _rechargeGoods = new List<ShopItem>();

                    foreach (var item in AllGoods)
                    {
                        if (item.Value.ClassifyType == ShopClassType.RechargeShop)
                        {
                            _rechargeGoods.Add(item.Value as ShopItem);
                        }
                    }
                }

                return _rechargeGoods;
            }
            private set
            {
                _rechargeGoods = value;
            }
        }

        /// <summary>
        /// 道具药草的商品
        /// </summary>
        public List<ShopItem> PropGoods
        {
            get
            {
                if (_propGoods == null)
                {
                    _propGoods = new List<ShopItem>();

                    foreach (var item in AllGoods)
                    {
                        if (item.Value.ClassifyType == ShopClassType.PropShop)
                        {
                            _propGoods.Add(item.Value as ShopItem);
                        }
                    }
                }

                return _propGoods;
            }
            private set
            {
                _propGoods = value;
            }
        }

        /// <summary>
        /// 神秘商店的商品
        /// </summary>
        public List<ShopItem> MysteriousGoods
        {
            get
            {
                if (_mysteriousGoods == null)
                {
                    _mysteriousGoods = new List<ShopItem>();

                    foreach (var item in AllGoods)
                    {
                        if (item.Value.ClassifyType == ShopClassType.MysteriousShop)
                        {
                            _mysteriousGoods.Add(item.Value as ShopItem);
                        }
                    }
                }

                return _mysteriousGoods;
            }
            private set
            {
                _mysteriousGoods = value;
            }
        }

        #endregion

        /// <summary>
        /// Loads a sales snapshot. Each shop list that is present is merged into AllGoods, and an
        /// ID already there is replaced. A null shop list is skipped. The cached views are not
        /// reset here, so a view that was already read keeps its old contents until something nulls
        /// it.
        /// </summary>
        public void SetData(VALLANIA.DT_SHOP_SALES_INFO data)
        {
            if (data.diamondShopList != null)
            {
                AddItems(SHOP_TYPE_DIAMOND, data.diamondShopList.goodsList);
            }
            
            if (data.mysteriousShopList != null)
            {
                AddItems(SHOP_TYPE_MYSTERIOUS, data.mysteriousShopList.goodsList);
            }

            if (data.propShopList != null)
            {
                AddItems(SHOP_TYPE_PROP, data.propShopList.goodsList);
            }
        }

        public void Init()
        {
            // Each listener maps a server message to its packet type and handler; Release removes
            // the same three.
            GameServer.RegisterListener(SC_MSG_SALES_LIST_UPDATE_NOTIFY, typeof (VALLANIA.SC_PKG_SALES_LIST_UPDATE_NOTIFY), UpdateGoodsRSP);
            GameServer.RegisterListener(SC_MSG_REFRESH_SHOP_NOTIFY, typeof(VALLANIA.SC_PKG_REFRESH_SHOP_NOTIFY), RefreshGoodsRSP);
            GameServer.RegisterListener(SC_MSG_BUY_RSP, typeof (VALLANIA.SC_PKG_BUY_RSP), BuyGoodRSP);
        }

        public void Release()
        {
            // Nulling the views makes the next read rebuild them. AllGoods, LotteryGoods and the
            // Quick properties are kept.
            RecommendedGoods = null;
            RechargeGoods = null;
            PropGoods = null;
            MysteriousGoods = null;

            GameServer.RemoveListener(SC_MSG_SALES_LIST_UPDATE_NOTIFY, UpdateGoodsRSP);
            GameServer.RemoveListener(SC_MSG_REFRESH_SHOP_NOTIFY, RefreshGoodsRSP);
            GameServer.RemoveListener(SC_MSG_BUY_RSP, BuyGoodRSP);
        }
        
        /// <summary>
        /// Only one purchase callback is held. A second BuyGood before the first response replaces
        /// it, and BuyGoodRSP then calls only the latest one.
        /// </summary>
        private Action<VALLANIA.RETURN_CODE> _buyCallback;
        private BaseBuyableItem _buyShopItem;

        /// <summary>
        /// 购买物品
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="number"></param>
        public void BuyGood(string ID, uint number, Action<VALLANIA.RETURN_CODE> callback)
        {
            // The indexer throws KeyNotFoundException for an ID not in AllGoods, before any
            // request is sent.
            _buyShopItem = AllGoods[ID];
            _buyCallback = callback;

            VALLANIA.CS_PKG_BUY_REQ protocol = new VALLANIA.CS_PKG_BUY_REQ();
            protocol.goodsId = ID;
            protocol.num = number;

            // The timeout handler is bound to the buy response message and gets the same callback
            // as BuyGoodRSP.
            MsgTimeout handler = new MsgTimeout(SC_MSG_BUY_RSP, 5, _buyCallback, true, 0.5f);
            GameServer.Request(CS_MSG_BUY_REQ, protocol, handler);
        }

        // 快速购买金币
        public void QuickBuyGold(Action<VALLANIA.RETURN_CODE> callback)
        {
            if (QuickGold != null)
            {
                // Quick buys always request a count of one.
                BuyGood(QuickGold.ID, 1, callback);
            }
            else
            {
                Debug.LogError("没配置");
            }
        }

        // 快速购买生命值
        public void QuickBuyHP(Action<VALLANIA.RETURN_CODE> callback)
        {
            if (QuickHP != null)
            {
                BuyGood(QuickHP.ID, 1, callback);
            }
            else
            {
                Debug.LogError("没配置");
            }
        }

        // 购买神秘商店刷新次数
        public void BuyRefresh(Action<VALLANIA.RETURN_CODE> callback)
        {
            if (QuickRefreshMysterious != null)
            {
                BuyGood(QuickRefreshMysterious.ID, 1, callback);
            }
            else
            {
                Debug.LogError("没配置");
            }
        }

        #region 请求

        private void BuyGoodRSP(object obj)
        {
            // The stored callback is not cleared after use, so any later buy response also goes to
            // it.
            VALLANIA.SC_PKG_BUY_RSP info = obj as VALLANIA.SC_PKG_BUY_RSP;

            if (_buyCallback != null)
            {
                _buyCallback(info.ret);
            }
        }

        private void UpdateGoodsRSP(object obj)
        {
            VALLANIA.SC_PKG_SALES_LIST_UPDATE_NOTIFY info = obj as VALLANIA.SC_PKG_SALES_LIST_UPDATE_NOTIFY;

            // Cells are applied in order. A MOD cell for an ID not in AllGoods throws
            // KeyNotFoundException, while a DEL for a missing ID does nothing.
            foreach (var item in info.cells)
            {
                switch (item.flag)
                {
                    case VALLANIA.GOODS_UPT_FLAG.GOODS_UPT_FLAG_ADD:
                        AddItem(info.type, item.goods);
                        break;
                    case VALLANIA.GOODS_UPT_FLAG.GOODS_UPT_FLAG_DEL:
                        DeleteItem(item.goods);
                        break;
                    case VALLANIA.GOODS_UPT_FLAG.GOODS_UPT_FLAG_MOD:
                        ModifyItem(item.goods);
                        break;
                }
            }

            // Runs after all cells, so the affected view and the recommended list are rebuilt
            // once, on their next read. For example, a prop update that deletes one item and adds
            // another leaves PropGoods null; its next read scans AllGoods and finds only the new
            // item.
            InvalidGoods(info.type);
        }

        private void RefreshGoodsRSP(object obj)
        {
            VALLANIA.SC_PKG_REFRESH_SHOP_NOTIFY info = obj as VALLANIA.SC_PKG_REFRESH_SHOP_NOTIFY;

            if (info.type == SHOP_TYPE_MYSTERIOUS && info.ret >= 0)
            {
                // Reading MysteriousGoods rebuilds it first if it was null, so this loop drops
                // every current mysterious-classified entry from AllGoods.
                foreach (var item in MysteriousGoods)
                {
                    if(AllGoods.ContainsKey(item.ID))
                        AllGoods.Remove(item.ID);
                }

                // Nulling the list makes the next MysteriousGoods read rebuild it from the entries
                // added below. The old goods are dropped only when ret is not negative, so a failed
                // refresh keeps the current mysterious shop.
                _mysteriousGoods.Clear();
                _mysteriousGoods = null;
            }

            // Goods from a successful refresh are added under whatever type the packet names, not
            // only the mysterious type.
            if (info.ret >= 0)
            {
                AddItems(info.type, info.salesList);
            }
            else
            {
                Debug.LogError(info.ret);
            }
        }

        #endregion

        #region 数据仓库&处理

        private void AddItems(VALLANIA.SHOP_TYPE type, List<VALLANIA.DT_GOODS_BASE_SALE_INFO> items)
        {
            foreach (var item in items)
            {
                AddItem(type, item);
            }
        }

        /// <summary>
        /// The three server shop types build the same ShopItem. Any nonzero discountFlag counts as
        /// a discount (2 gives true, 0 gives false). The indexer adds or replaces, so a repeated ID
        /// overwrites the old entry, and other types are ignored.
        /// </summary>
        private void AddItem(VALLANIA.SHOP_TYPE type, VALLANIA.DT_GOODS_BASE_SALE_INFO item)
        {
            switch (type)
            {
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_MYSTERIOUS:
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_PROP:
                    AllGoods[item.id] = new ShopItem(item.id, item.counts, item.discountFlag != 0);
                    break;
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_DIAMOND:
                    AllGoods[item.id] = new ShopItem(item.id, item.counts, item.discountFlag != 0);
                    break;
                   
            }
        }

        private void ModifyItems(List<VALLANIA.DT_GOODS_BASE_SALE_INFO> items)
        {
            foreach (var item in items)
            {
                ModifyItem(item);
            }
        }

        private void ModifyItem(VALLANIA.DT_GOODS_BASE_SALE_INFO item)
        {
            // Changes the existing object in place, so lists already holding it see the new count
            // and discount without a rebuild.
            BaseBuyableItem shopItem = AllGoods[item.id];
            shopItem.IsDiscount = item.discountFlag != 0;
            shopItem.BuyCount = item.counts;
        }

        private void DeleteItems(List<VALLANIA.DT_GOODS_BASE_SALE_INFO> items)
        {
            foreach (var item in items)
            {
                DeleteItem(item);
            }
        }

        private void DeleteItem(VALLANIA.DT_GOODS_BASE_SALE_INFO item)
        {
            // Remove returns false for an unknown ID. The cached views keep the removed item until
            // they are nulled.
            AllGoods.Remove(item.id);
        }

        private void InvalidGoods(VALLANIA.SHOP_TYPE type)
        {
            // Diamond updates reset the recharge view. Other types, such as lottery, reset no
            // typed view.
            switch (type)
            {
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_PROP:
                    _propGoods = null;
                    break;
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_MYSTERIOUS:
                    _mysteriousGoods = null;
                    break;
                case VALLANIA.SHOP_TYPE.SHOP_TYPE_DIAMOND:
                    _rechargeGoods = null;
                    break;
            }

            // Recommended goods can come from any shop, so this list is reset on every update.
            _recommendedGoods = null;
        }

        #endregion
    }
}
