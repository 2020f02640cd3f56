// Stand-in for the Adstir video reward ad service: a load finishes on the next frame; a show prints,
// then the blank video counts as watched to the end and closed.
using System;
using UnityEngine;

public class AdstirVideoReward
{
    public static Action<int> OnLoad;
    public static Action<int> OnFailToLoad;
    public static Action<int> OnComplete;
    public static Action<int> OnCancel;
    public static Action<int> OnClose;

    public static void SetMediaUserID(string userId)
    {
    }

    public static void Init(string media, int[] spots) => Debug.Log("[adstir] init " + media);

    public static void Load(int spot) => Engine.Later(() => OnLoad?.Invoke(spot));

    public static void Show(int spot)
    {
        Debug.Log("[adstir] blank video shown, spot " + spot);
        OnComplete?.Invoke(spot);
        OnClose?.Invoke(spot);
    }
}
