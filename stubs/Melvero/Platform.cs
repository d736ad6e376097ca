// Stand-in for the device services (Melvero.Platform): no ads, share sheet or vibration on this machine; tests set what a user would do.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Melvero.Platform
{
    public static class Ad
    {
        public enum Type { INTERSTITIAL, REWARDED, Banner }

        // Whether a shown ad counts as watched; only a test sets it.
        public static bool rewarded;

        public static void OnMenu()
        {
        }

        public static void OnGame()
        {
        }

        public static void OnFinish(Action<bool> callback, Action<bool> process) => callback?.Invoke(false);

        public static bool Display(Type type) => false;

        public static void Hide(Type type)
        {
        }

        public static void Show(Type type, Action<bool> callback, Action<bool> process)
        {
            process?.Invoke(true);
            process?.Invoke(false);
            callback?.Invoke(rewarded);
        }
    }

    public static class Media
    {
        // Whether a share counts as done; only a test sets it.
        public static bool shared;

        public static string review = "https://play.google.com/store/apps/developer?id=Melvero";
        public static string facebook = "https://www.facebook.com/melvero";
        public static string twitter = "https://twitter.com/melvero";
        public static string instagram = "https://www.instagram.com/melvero";

        public static void MakeScreenshot(RenderTexture texture, Action before, Action render, Action after, float x, float y)
        {
            before?.Invoke();
            render?.Invoke();
            after?.Invoke();
        }

        public static void Share(Texture texture, string text, Action<bool> callback) => callback?.Invoke(shared);

        public static void OpenReview() => UnityEngine.Application.OpenURL(review);

        public static void OpenPublisherFacebook() => UnityEngine.Application.OpenURL(facebook);

        public static void OpenPublisherTwitter() => UnityEngine.Application.OpenURL(twitter);

        public static void OpenPublisherInstagram() => UnityEngine.Application.OpenURL(instagram);
    }

    public static class Vibration
    {
        public enum Style { SMALL, MEDIUM, HARD, WEIGHT }

        public static void Vibrate(Style style)
        {
        }
    }

    public static class Internet
    {
        public enum Type { NONE, WIFI, MOBILE }

        // Set by tests to pretend a network status.
        public static Type? status;

        public static Type Status()
        {
            return status ?? (NetworkInterface.GetAllNetworkInterfaces().Any(network =>
                network.OperationalStatus == OperationalStatus.Up && network.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? Type.WIFI : Type.NONE);
        }
    }
}
