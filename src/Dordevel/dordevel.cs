/*
 * Wraps the running Android activity for ads. DordevelAds fetches that activity in Start, asks it
 * whether an ad is ready and tells it to load a button or show an ad, and turns string messages it
 * receives into static events. The namespace's own Debug class logs only while
 * DordevelSettings.Logging is on.
 */
using UnityEngine;
using System;

namespace Dordevel
{
    /// <summary>
    /// Hides UnityEngine.Debug inside this namespace, so these calls log only while
    /// DordevelSettings.Logging is on.
    /// </summary>
    public static class Debug
    {
        public static void Log(string message)
        {
            if (DordevelSettings.Logging)
            {
                UnityEngine.Debug.Log(message);
            }
        }
        public static void LogError(System.Object message)
        {
            if (DordevelSettings.Logging)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
    }

    public class DordevelAds : MonoBehaviour
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public static event Action AdClosed = delegate { };
        public static event Action AdLeftApplication = delegate { };
        public static event Action ButtonLoaded = delegate { };
        public static event Action PushReceived = delegate { };
        private static DordevelAds instance;
        public bool isAdReady
        {
            get
            {
                if (DordevelSDKObject != null)
                {
                    // Reads the Java field named isAdReady on the activity object; before Start
                    // has run, the object is null and the result is false.
                    return DordevelSDKObject.Get<bool>("isAdReady");
                }
                return false;
            }
        }

        public DordevelAds Instance
        {
            get
            {
                // Unlike the static field it fills, this property is per instance: the first
                // instance to read it becomes the stored one.
                if (instance == null)
                {
                    instance = this;
                }
                return instance;
            }
        }

        void Start()
        {
            // The object survives scene loads, so the activity reference and the static events
            // stay in use across scenes.
            DontDestroyOnLoad(gameObject);
            InitSDK();
        }

        private AndroidJavaObject DordevelSDKObject;
        void InitSDK()
        {
            // UnityPlayer.currentActivity is the running Android activity, and the SDK calls below
            // are made on it directly.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            DordevelSDKObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        public void MessageHandler(string message)
        {
            // Only "ad_closed" is recognised and raises AdClosed; any other string is logged as an
            // error and dropped.
            switch (message)
            {
                case "ad_closed":
                    AdClosed();
                    break;
                default:
                    Dordevel.Debug.LogError("Unhandled message : " + message);
                    break;

            }
        }

        public void ButtonReceiver(string buttonData)
        {
            Dordevel.Debug.Log("ButtonReceived : " + buttonData);
            ButtonLoaded();

        }

        public void PushReceiver(string message)
        {
            Dordevel.Debug.Log("PushReceived : " + message);
            PushReceived();

        }

        public void LoadButton()
        {
            if (DordevelSDKObject != null)
            {
                DordevelSDKObject.Call("LoadButton");
            }
        }

        public void ShowAd() 
        {
            if (DordevelSDKObject != null)
            {
                DordevelSDKObject.Call("ShowAd");
            }
        }
        private bool DummyAdShow;

        public void OnGUI()
        {
            if (DummyAdShow)
            {
                // Integer division sizes the box: on a 1000x500 screen it starts at (100, 50) with
                // size 800x400, and the button below starts at (200, 300) with size 600x50.
                GUI.Box(new Rect(Screen.width / 10, Screen.height / 10, 0.8f * Screen.width, 0.8f * Screen.height), "Dordevel waz here");

                if (GUI.Button(new Rect(Screen.width / 5, 3 * Screen.height / 5, 0.6f * Screen.width, 0.1f * Screen.height), "Close"))
                {
                    DummyAdShow = false;
                    AdClosed();

                }
            }
        }

    }
}
