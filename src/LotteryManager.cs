/*
 * Exposes the four lottery shop entries, gold and diamond in single and ten-draw forms, by looking
 * them up in a map keyed by each good's LotteryIndex. The map is built on first access from
 * ShopManager's LotteryGoods. Init and Release register and remove game-server listeners for the
 * lottery notify and lottery-info reply messages.
 */
using System.Collections.Generic;
using VALLANIA;

namespace BeldeVia
{
    public class LotteryManager : Singleton<LotteryManager>
    {
        private class LotteryChest{
            public ShopItem shopItem;
            public uint freeCD;
        }

        #region Property

        /// <summary>
        /// These keys must match LotteryIndex values in the shop data; a missing key makes the
        /// matching property throw KeyNotFoundException.
        /// </summary>
        private const string goldSingleLotteryID = "lottery_1";
        private const string goldTenLotteryID = "lottery_2";
        private const string diamondSingleLotteryID = "lottery_3";
        private const string diamondTenLotteryID = "lottery_4";


        private Dictionary<string,ShopItem> _shopMap;
        public ShopItem GoldSingleLottery { get { return ShopMap[goldSingleLotteryID]; } }
        public ShopItem GoldTenLottery { get { return ShopMap[goldTenLotteryID]; } }
        public ShopItem DiamondSingleLottery { get { return ShopMap[diamondSingleLotteryID]; } }
        public ShopItem DiamondTenLottery { get { return ShopMap[diamondTenLotteryID]; } }

        private Dictionary<string, ShopItem> ShopMap {
            get {

                // Built once and then cached, so lottery goods that ShopManager gains later are
                // not picked up. Two goods with the same LotteryIndex make Add throw on first
                // access.
                if (_shopMap == null)
                {
                    _shopMap = new Dictionary<string, ShopItem>();
                    foreach (var item in Singleton<ShopManager>.Instance.LotteryGoods) { 
                        _shopMap.Add(item.Good.LotteryIndex,item);
                    }
                } 
                return _shopMap;
            }
        }
        #endregion

        #region Operator


        public void Init() {

            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_LOTTERY_NOTIFY, typeof(SC_PKG_LOTTERY_NOTIFY), LotteryNotifyRSP);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_GET_LOTTERY_INFO_RSP, typeof(SC_PKG_GET_LOTTERY_INFO_RSP), GetLotteryInfoRSP);
        }

        public void Release() {

            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_LOTTERY_NOTIFY, LotteryNotifyRSP);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_GET_LOTTERY_INFO_RSP, GetLotteryInfoRSP);
           
        }

        private void LotteryNotifyRSP(object obj) { 
            var ln = obj as SC_PKG_LOTTERY_NOTIFY;
        }

        public void GetLotteryInfo(string id) {
            var req = new CS_PKG_GET_LOTTERY_INFO_REQ();
            req.id = id;
        }
        private void GetLotteryInfoRSP(object obj) { 
            var ret = obj as SC_PKG_GET_LOTTERY_INFO_RSP;
        }
        #endregion
    }
}
