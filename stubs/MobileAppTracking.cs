// Stand-in for the MobileAppTracking (MAT) Unity SDK, written for Crazy Escape: only the members the game calls.
// Keeps and logs the calls; sends nothing.
using UnityEngine;

namespace MATSDK
{
    public static class MATBinding
    {
        public static string advertiserId, conversionKey;
        public static int sessions;

        public static void Init(string advertiserId, string conversionKey)
        {
            MATBinding.advertiserId = advertiserId;
            MATBinding.conversionKey = conversionKey;
            Debug.Log("MAT Init " + advertiserId);
        }

        public static void MeasureSession()
        {
            sessions++;
            Debug.Log("MAT MeasureSession " + sessions);
        }
    }
}
