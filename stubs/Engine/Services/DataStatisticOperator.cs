// Stand-in for the project's game-analytics wrapper (DataStatisticOperator): every call is only logged.
using UnityEngine;

namespace BeldeVia
{
    public static class DataStatisticOperator
    {
        public static void SetAccount(string account)
        {
            Debug.Log("Statistic: account " + account);
        }

        public static void OnTutorialNew(string group, string step)
        {
            Debug.Log("Statistic: tutorial " + group + "-" + step);
        }

        public static void StartMission(string missionId)
        {
            Debug.Log("Statistic: start mission " + missionId);
        }

        /// <summary><paramref name="failed"/> true = the mission was lost, for <paramref name="cause"/>.</summary>
        public static void EndMission(string missionId, bool failed, string cause)
        {
            Debug.Log("Statistic: end mission " + missionId + (failed ? " failed (" + cause + ")" : " completed"));
        }

        public static void OnPurchase(string item, int count, int price)
        {
            Debug.Log("Statistic: purchase " + item + " x" + count + " for " + price);
        }

        public static void OnReward(int amount, string reason)
        {
            Debug.Log("Statistic: reward " + amount + " (" + reason + ")");
        }
    }
}
