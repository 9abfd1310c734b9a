// Stand-in for the real-money store (in-app billing): it always answers unpaid, unless a test's own call
// sets PaidForTest.
using System;
using UnityEngine;

namespace BeldeVia
{
    public static class Store
    {
        /// <summary>For tests only: every purchase answers paid.</summary>
        public static bool PaidForTest;

        /// <summary>Asks the store to buy <paramref name="sdkId"/>; onResult(true) only when paid.</summary>
        public static void Purchase(string sdkId, Action<bool> onResult)
        {
            Debug.Log("Store: purchase " + sdkId + (PaidForTest ? " paid" : " not paid"));
            if (onResult != null) onResult(PaidForTest);
        }
    }
}
