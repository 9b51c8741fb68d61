// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that can't be had
// here, written from what AdmobSetting calls. No network and no real ads: a load succeeds for any
// ad unit id that is set, and the events are raised at once on the caller's thread.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// What the ad formats share: the events AdmobSetting subscribes, loading and IsLoaded.
    /// </summary>
    public abstract class Ad
    {
#pragma warning disable CS0067 // nobody here clicks an ad, so none leaves the application
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
#pragma warning restore CS0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Releases the ad: it shows no more.
        /// </summary>
        public void Destroy() => loaded = false;

        protected void Load(string adUnitId)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id was given" });
            }
        }

        /// <summary>
        /// A full-screen ad opens, plays and is closed by its user; one load shows once.
        /// </summary>
        protected void Play(Action playing)
        {
            if (loaded)
            {
                loaded = false;
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                playing();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd : Ad
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Load(adUnitId);
        public void Show() => Play(() => { });
    }

    /// <summary>
    /// There is no screen: Show and Hide write what it would show to standard output.
    /// </summary>
    public class BannerView : Ad
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Load(adUnitId);

        public void Show()
        {
            Console.WriteLine(IsLoaded() ? $"Screen: {size.Width}x{size.Height} banner {adUnitId} shown at the {position}" : "Screen: no banner loaded to show");
        }

        public void Hide() => Console.WriteLine($"Screen: banner {adUnitId} hidden");
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        public void Show()
        {
            Play(() =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward());
            });
        }
    }
}
