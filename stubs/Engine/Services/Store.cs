// Stand-in for the real-money store (in-app billing): it always answers unpaid unless a test's own code says otherwise.
using System;
using UnityEngine;

namespace BeldeVia
{
    public static class Store
    {
        private static bool mPayForTest;

        /// <summary>Asks the store to buy <paramref name="sdkId"/>; onResult(true) only when paid.</summary>
        public static void Purchase(string sdkId, Action<bool> onResult)
        {
            bool paid = mPayForTest;
            Debug.Log("Store: purchase " + sdkId + (paid ? " paid (test)" : " not paid"));
            if (onResult != null) onResult(paid);
        }

        /// <summary>For tests only: makes the following purchases report paid (true) or unpaid (false).</summary>
        public static void PayForTest(bool pay)
        {
            mPayForTest = pay;
        }
    }
}
