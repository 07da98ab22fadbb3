/*
 * Holds the game's editor-set settings as a ScriptableObject asset: effect prefabs, the target
 * Android store, per-store analytics, ad, rate-us and more-games values, and numbers for hints and
 * ad pacing. Computed properties switch on androidStore to return the value for that store, so
 * callers read one property instead of choosing among the per-store fields. HasRateUs and
 * AnalyticsPrefix build on these switches and on a label array that must stay in step with the
 * AndroidStores enum. OnValidate keeps levelsCount at 1 or more whenever the asset is edited.
 */
using UnityEngine;

namespace FenleZo.FindDiff.Gameplay
{
	[CreateAssetMenu(fileName = "GameConfig", menuName = "FindDiff/GameConfig", order = 1)]
	public class GameConfig : ScriptableObject
	{
		[Space(20f)]
		public GameObject hintParticlePrefab;
		[Space(10f)]
		public GameObject levelDoneParticlePrefab;

		/// <summary>
		/// Member order matters: AnalyticsPrefix compares against the third member and indexes
		/// androidStoresLabels by each member's integer value.
		/// </summary>
		public enum AndroidStores
		{
			GooglePlay,
			Amazon,
			OtherLgworld,
			OtherSamsungGalaxyApps,
			OtherUptodown,
			OtherAptoide,
			OtherItch,
			OtherGetjar,
			OtherMobango,
			OtherYandex,
			OtherCloudMoolah
		}

		[Space(20f)]
		[Header("Platform specific")]
		public AndroidStores androidStore;

		/// <summary>
		/// One label for each AndroidStores member, in the same order. A new store needs its label
		/// at the matching position, or AnalyticsPrefix reads the wrong label or runs past the end
		/// of the array.
		/// </summary>
		private string[] androidStoresLabels = new string[]
		{
			"GooglePlay",
			"Amazon",
			"Lgworld",
			"SamsungGalaxyApps",
			"Uptodown",
			"Aptoide",
			"Itch",
			"Getjar",
			"Mobango",
			"Yandex",
			"CloudMoolah"
		};


		[Space(10f)]
		[Header("Google analytics")]
		public string productName;
		public string bundleIdentifier;
		public string bundleVersion;

		[Space(5f)]
		public string otherGaCode;
		public string appstoreGaCode;
		public string googlePlayGaCode;
		public string amazonGaCode;
		public string otherAndroidGaCode;
		
		[Space(10f)]
		[Header("Appodeal ads")]
		public bool testAdsAppodeal;
		public string amazonAppodealCode;
		public string appstoreAppodealCode;
		public string googleplayAppodealCode;
		public string otherAppodealCode;

		[Space(10f)]
		[Header("Unity ads")]
		public string googlePlayUnityAds;
		public string appstoreUnityAds;

		[Space(10f)]
		[Header("Rate us")]
		public string googlePlayRateUsUrl;
		public string amazonRateUsUrl;
		public string appstoreRateUsUrl;
		
		[Space(20f)]
		[Header("Game parameters")]

		public int levelsCount = 1;
		[Space(10f)]
		[Range(1, 10)]
		public int firstLaunchHintsReward = 3;
		[Range(1, 10)]
		public int levelCompleteHintsReward = 2;
		[Range(1, 10)]
		public int adVideoHintsReward = 2;
		[Range(3, 100)]
		public int hintsLimit = 10;
		[Range(0.5f, 20f)]
		public float hintParticleDuration = 5f;

		[Space(10f)]
		[Header("More games links")]
		public string allGames = "https://games.example/find-differences-colorful-series";
		public string appstoreGames = "https://itunes.apple.com/us/developer/sample-studio/id000000000";
		public string googlePlayGames = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		public string amazonGames = "https://www.amazon.com/s/ref=bl_sr_mobile-apps?_encoding=UTF8&field-brandtextbin=Sample%20Studio&node=2350149011";
		
		[Space(10f)]
		[Header("Global ads")]
		public bool showAds = true;
		[Range(1, 10)]
		public int levelAdInteval = 2;
		[Range(1, 10)]
		public int levelAdInterstitialFillRate = 2;
		[Range(1, 10)]
		public int levelAdVideoFillRate = 1;

		[Space(5f)]
		[Range(2, 50)]
		public int rateUsInteval = 10;
		[Range(2, 50)]
		public int checkGamesInteval = 15;


		public int LevelHintsReward
		{
			get
			{
				// Returns 1 when showAds is set and 2 when it is not.
				return (showAds) ? 1 : 2;
			}
		}
		public int LevelAdTotalFillRate
		{
			get
			{
				// With the default values 2 and 1, this gives 3.
				return levelAdInterstitialFillRate + levelAdVideoFillRate;
			}
		}

		public string[] AndroidStoresLabels
		{
			get
			{
				return androidStoresLabels;
			}
		}

		public string AndroidGaCode
		{
			get
			{
				// The switch has a default branch, so this first value is always replaced: the
				// first two stores get their own codes and every other store gets
				// otherAndroidGaCode.
				string key = otherGaCode;
				switch(androidStore)
				{
					case AndroidStores.GooglePlay: key = googlePlayGaCode; break;
					case AndroidStores.Amazon: key = amazonGaCode; break;
					default: key = otherAndroidGaCode; break;
				}
				return key;
			}
		}

		public string UnityAds
		{
			get
			{
				return googlePlayUnityAds;
			}
		}
		public string AppodealCode
		{
			get
			{
				// The switch has no default branch, so every store other than the first two keeps
				// otherAppodealCode.
				string key = otherAppodealCode;
				switch(androidStore)
				{
					case AndroidStores.GooglePlay: key = googleplayAppodealCode; break;
					case AndroidStores.Amazon: key = amazonAppodealCode; break;
				}
				return key;
			}
		}

		public string MoreGamesUrl
		{
			get
			{
				// The first two stores get their own developer pages, and every other store gets
				// allGames.
				string s = allGames;
				switch(androidStore)
				{
					case AndroidStores.GooglePlay: s = googlePlayGames; break;
					case AndroidStores.Amazon: s = amazonGames; break;
					default: s = allGames; break;
				}
				return s; 
			}
		}
		public string RateUsUrl
		{
			get
			{
				// Only the first two stores set a link. Every other store returns an empty string,
				// which HasRateUs reads as having no rate-us option.
				string s = string.Empty;
				switch(androidStore)
				{
					case AndroidStores.GooglePlay: s = googlePlayRateUsUrl; break;
					case AndroidStores.Amazon: s = amazonRateUsUrl; break;
				}
				return s; 
			}
		}
		public bool HasRateUs
		{
			get
			{
				// This is also false for one of the first two stores when its URL field is left
				// empty in the inspector.
				return RateUsUrl != string.Empty;
			}
		}

		public string AnalyticsPrefix
		{
			get
			{
				string prefix = string.Empty;
				// The first two stores get no prefix. Any later store gets its label followed by
				// ": ", so enum value 4 yields androidStoresLabels[4] + ": ".
				if(androidStore < AndroidStores.OtherLgworld)
				{
					prefix = string.Empty;
				}
				else
				{
					prefix = androidStoresLabels[(int)androidStore] + ": ";
				}

				return prefix; 
			}
		}

		void OnValidate()
		{
			// Unity calls this in the editor when values change, so a typed 0 or negative value
			// becomes 1.
			if(levelsCount < 1) levelsCount = 1;
		}
	}
}
