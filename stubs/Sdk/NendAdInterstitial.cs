// Stand-in for the nend interstitial ad service: a load finishes on the next frame and says so;
// showing prints that a blank interstitial was shown. Nobody clicks it.
using System;
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdInterstitialLoadEventArgs : EventArgs
    {
    }

    public class NendAdInterstitialClickEventArgs : EventArgs
    {
    }

    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

        public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;

        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;

        public void Load(string apiKey, string spotId) =>
            Engine.Later(() => AdLoaded?.Invoke(this, new NendAdInterstitialLoadEventArgs()));

        public void Show() => Debug.Log("[nend] blank interstitial shown");
    }
}
