// Stand-in for the Appodeal ad service's Unity plugin (AppodealAds.Unity): no ads are fetched or shown.
// initialize marks the asked ad types as loaded, a rewarded video "plays" by calling its listener's
// callbacks, and every call prints one line.
using System;

namespace AppodealAds.Unity.Common {

  public interface IRewardedVideoAdListener {
    void onRewardedVideoLoaded();
    void onRewardedVideoFailedToLoad();
    void onRewardedVideoShown();
    void onRewardedVideoFinished(int amount, string name);
    void onRewardedVideoClosed();
  }

}

namespace AppodealAds.Unity.Api {

  using AppodealAds.Unity.Common;

  public static class Appodeal {
    private const int REWARDED_VIDEO = 128;

    private static int loadedTypes;
    private static IRewardedVideoAdListener rewardedVideoListener;

    private static void Report(string call) {
      Console.WriteLine("[Appodeal] " + call);
    }

    public static void setTesting(bool test) {
      Report("setTesting " + test);
    }

    public static void setLogging(bool logging) {
      Report("setLogging " + logging);
    }

    public static void disableLocationPermissionCheck() {
      Report("disableLocationPermissionCheck");
    }

    public static void initialize(string appKey, int adTypes) {
      loadedTypes = adTypes;
      Report("initialize " + appKey + " " + adTypes);
    }

    public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) {
      rewardedVideoListener = listener;
      Report("setRewardedVideoCallbacks");
    }

    public static bool isLoaded(int adTypes) {
      return (loadedTypes & adTypes) == adTypes;
    }

    public static bool show(int adTypes) {
      Report("show " + adTypes);
      if (adTypes == REWARDED_VIDEO && isLoaded(REWARDED_VIDEO) && rewardedVideoListener != null) {
        rewardedVideoListener.onRewardedVideoShown();
        rewardedVideoListener.onRewardedVideoFinished(1, string.Empty);
        rewardedVideoListener.onRewardedVideoClosed();
      }
      // This stub returns true even when nothing was shown, whereas the Appodeal plugin's show
      // reports whether an ad was shown.
      return true;
    }

    public static void hide(int adTypes) {
      Report("hide " + adTypes);
    }
  }

}
