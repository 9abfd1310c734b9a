/*
 * Sets up, fills and shuts down the account-related singleton managers as one group. Init prepares
 * nine managers, and Release shuts down the same nine in the same order. SetData hands parts of
 * one DT_WHOLE_DATA snapshot to five of them.
 */
namespace BeldeVia
{
    public class AccountAssetHelper
    {
         public static void Init()
         {
             Singleton<AccountDataManager>.Instance.Init();
             Singleton<BagManager>.Instance.Init();
             Singleton<CurrentEquip>.Instance.Init();
             Singleton<CareerManager>.Instance.Init();
             Singleton<ShopManager>.Instance.Init();
             Singleton<SettleAccountManager>.Instance.Init();
             Singleton<EndlessRankManager>.Instance.Init();
             Singleton<WeeklyChallengeRankManager>.Instance.Init();
             Singleton<LotteryManager>.Instance.Init();

         }

         /// <summary>
         /// Only the account, bag, current-equipment, career and shop managers get data here. The
         /// settle, rank and lottery managers are set up in Init but receive nothing from this
         /// call.
         /// </summary>
         public static void SetData(VALLANIA.DT_WHOLE_DATA data)
         {
             Singleton<AccountDataManager>.Instance.SetDate(data);
             Singleton<BagManager>.Instance.SetData(data.pkgInfo);
             Singleton<CurrentEquip>.Instance.SetData(data.baseInfo.curAvatar);
             Singleton<CareerManager>.Instance.SetData(data.miscInfo);
             Singleton<ShopManager>.Instance.SetData(data.miscInfo.shop);
         }

         public static void Release()
         {
             Singleton<AccountDataManager>.Instance.Release();
             Singleton<BagManager>.Instance.Release();
             Singleton<CurrentEquip>.Instance.Release();
             Singleton<CareerManager>.Instance.Release();
             Singleton<ShopManager>.Instance.Release();
             Singleton<SettleAccountManager>.Instance.Release();
             Singleton<EndlessRankManager>.Instance.Release();
             Singleton<WeeklyChallengeRankManager>.Instance.Release();
             Singleton<LotteryManager>.Instance.Release();
         }
    }
}
