// Stand-in for the i-mobile ad service: each call prints what it was given.
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    public static void registerFullScreen(string publisherId, string mediaId, string spotId) =>
        Debug.Log($"[i-mobile] register {publisherId} {mediaId} {spotId}");

    public static void start(string spotId) => Debug.Log("[i-mobile] start " + spotId);

    public static void show(string spotId) => Debug.Log("[i-mobile] show " + spotId);
}
