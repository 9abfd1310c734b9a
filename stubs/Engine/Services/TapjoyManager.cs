// Stand-in for the project's Tapjoy wrapper: the offer wall is only logged.
using UnityEngine;

namespace BeldeVia
{
    public class TapjoyManager
    {
        private static TapjoyManager mInstance;

        public static TapjoyManager Instance
        {
            get
            {
                if (mInstance == null) mInstance = new TapjoyManager();
                return mInstance;
            }
        }

        public void ShowOfferWall()
        {
            Debug.Log("Tapjoy: offer wall (not shown)");
        }
    }
}
