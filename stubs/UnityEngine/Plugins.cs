// Stand-ins for the plug-ins the scripts call: Google Play Games (sign-in and leaderboard),
// Google Mobile Ads and the native sharing / rate-my-app plug-in. Sign-in, ads and sharing are
// services that are not rebuilt: they write what they would do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        // The account signed in on the device, set by the host; none: sign-in fails.
        public static string DeviceAccountId;
        public static string DeviceAccountName;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        internal static void ResetService()
        {
            instance = null;
            boards.Clear();
        }

        public static long BestScore(string board)
        {
            return boards.TryGetValue(board, out long best) ? best : 0;
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public string userName { get; private set; }
        public string id { get; private set; }
        public Texture2D image { get; private set; }

        // The service answers in a later frame, as the real one does.
        public void Authenticate(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                bool success = !string.IsNullOrEmpty(DeviceAccountId);
                if (success)
                {
                    id = DeviceAccountId;
                    userName = DeviceAccountName;
                    image = new Texture2D(96, 96) { name = "avatar" };
                }
                Console.WriteLine("Play Games sign-in " + (success ? "as " + userName : "failed"));
                callback(success);
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps the best score in memory and calls back at once with success; the real plug-in
            // sends the score to the service and answers later, possibly with failure.
            boards[board] = Math.Max(score, BestScore(board));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboard: " + string.Join(", ", boards.Select(b => b.Key + " best " + b.Value)));
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("Ads initialised for " + appId);
        }
    }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    // A banner shows once an ad has been loaded into it.
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            // Reports the banner as shown at once, with no load delay, load failure or ad events,
            // which the real SDK has.
            Console.WriteLine("Banner ad " + adUnitId + " shown at " + position);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loading finishes at once and Show leaves the ad loaded, so it can be shown again;
            // the real interstitial loads in the background and can be shown only once.
            loaded = true;
            Console.WriteLine("Interstitial ad " + adUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("Interstitial ad " + adUnitId + " shown");
        }
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }
}

namespace VoxelBusters.NativePlugins
{
    public interface IRateMyAppDelegate
    {
        bool CanShowRateMyAppDialog();
        void OnBeforeShowingRateMyAppDialog();
    }

    public enum eShareOptions { }

    public enum eShareResult { CLOSED }

    public delegate void SharingCompletion(eShareResult result);

    public class AddressBookContact
    {
    }

    public interface IShareView
    {
        string Text { get; }
        string URL { get; }
    }

    public class ShareSheet : IShareView
    {
        public string Text { get; set; }
        public string URL { get; set; }
        public eShareOptions[] ExcludedShareOptions { get; set; }
    }

    public class TwitterShareComposer : IShareView
    {
        public string Text { get; set; }
        public string URL { get; set; }
    }

    public class WhatsAppShareComposer : IShareView
    {
        public string Text { get; set; }
        public string URL { get { return null; } }
    }

    public class SharingBinding
    {
        /// <summary>
        /// Every service reports as available here; the real plug-in checks what the device
        /// supports.
        /// </summary>
        public bool IsFBShareServiceAvailable() { return true; }
        public bool IsTwitterShareServiceAvailable() { return true; }
        public bool IsWhatsAppServiceAvailable() { return true; }

        public void ShowView(IShareView view, SharingCompletion onCompletion)
        {
            Console.WriteLine("Share (" + view.GetType().Name + "): " + view.Text + (view.URL == null ? "" : " " + view.URL));
            onCompletion(eShareResult.CLOSED);
        }
    }

    public class UIBinding
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }

    public class RateMyAppBinding
    {
        public IRateMyAppDelegate Delegate { get; set; }

        // Asked by the host: the delegate may hold the dialog back, or set its message first.
        public void AskForReviewNow()
        {
            if (Delegate != null && !Delegate.CanShowRateMyAppDialog())
            {
                return;
            }
            Delegate?.OnBeforeShowingRateMyAppDialog();
            Console.WriteLine("Rate my app: " + NPSettings.Utility.RateMyApp.Message);
        }
    }

    public class UtilityBinding
    {
        public RateMyAppBinding RateMyApp { get; } = new RateMyAppBinding();
    }

    public static class NPBinding
    {
        public static UtilityBinding Utility { get; } = new UtilityBinding();
        public static SharingBinding Sharing { get; } = new SharingBinding();
        public static UIBinding UI { get; } = new UIBinding();
    }

    public class RateMyAppSettings
    {
        public string Message { get; set; } = "Enjoying the game? Please rate it.";
    }

    public class UtilitySettings
    {
        public RateMyAppSettings RateMyApp { get; } = new RateMyAppSettings();
    }

    public static class NPSettings
    {
        public static UtilitySettings Utility { get; } = new UtilitySettings();
    }
}

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}
