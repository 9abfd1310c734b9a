// Stand-in for the real-money store (in-app billing): it always answers unpaid.
using System;
using UnityEngine;

namespace BeldeVia
{
    public static class Store
    {
        /// <summary>Asks the store to buy <paramref name="sdkId"/>; onResult(true) only when paid.</summary>
        public static void Purchase(string sdkId, Action<bool> onResult)
        {
            Debug.Log("Store: purchase " + sdkId + " not paid");
            if (onResult != null) onResult(false);
        }
    }
}
