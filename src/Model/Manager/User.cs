/*
 * Keeps the player's saved counters and flags in StorageValue objects: hints, first launch, all
 * levels complete, rate-us prompt state, and interval counters for the games check and level ads.
 * Start creates every storage before CheckFirstLaunch, which grants the first-launch hints through
 * AddHint. Each TickLevelComplete call advances the counters, the IsTimeTo properties compare them
 * against GameConfig thresholds, and the Flush and RateUsAnswer methods reset them. The other
 * managers and Level read gameConfig and themeConfig from here.
 */
using UnityEngine;

namespace FenleZo.FindDiff.Model.Manager {
	public class User : Singleton<User> {
		public FenleZo.FindDiff.Gameplay.GameConfig gameConfig;
		public FenleZo.FindDiff.Gameplay.ThemeConfig themeConfig;

		#region isFirstLaunch
		private const string IS_FIRST_LAUNCH = "isFirstLaunch";
		StorageValueBool isFirstLaunchStorage;
		#endregion

		#region hints
		private const string HINTS_KEY = "userHints";
		StorageValueInt hintsStorage;
		#endregion

		#region isAllLevels
		private const string IS_ALL_LEVELS_COMPLETE = "isAllLevelsComplete";
		StorageValueBool isAllLevelsCompleteStorage;
		#endregion

		#region RateUs
		private const string RATE_US_NEXT_DATE = "rateUsNextDate";
		StorageValueDateTime rateUsNextDateStorage;
		private const string RATE_US_CURRENT_VERSION = "rateUsCurrentVersion";
		StorageValueString rateUsCurrentVersionStorage;
		private const string IS_RATE_US_RATED = "isRateUsRated";
		StorageValueBool isRateUsRatedStorage;
		private const string RATE_US_INTERVAL = "rateUsInterval";
		StorageValueInt rateUsIntervalStorage;
		#endregion

		#region CheckGames
		private const string CHECK_GAMES_INTERVAL = "checkGamesInterval";
		StorageValueInt checkGamesIntervalStorage;
		#endregion

		#region LevelAd
		private const string LEVEL_AD_INTERVAL = "levelAdInterval";
		StorageValueInt levelAdIntervalStorage;
		private const string LEVEL_AD_FILLRATE = "levelAdFillRate";
		StorageValueInt levelAdFillRateStorage;
		#endregion

		private void Start() {
			InitFirstLaunch();
			InitHints();
			InitAllLevelsComplete();
			InitRateUs();
			InitCheckGames();
			InitLevelAd();

			// Must come after the Init calls, because AddHint writes through hintsStorage.
			CheckFirstLaunch();
		}

		public void TickLevelComplete() {
			if(gameConfig.HasRateUs) { //check for AppStore mode
				AddRateUsInterval();
			}
			AddCheckGamesInterval();
			if(gameConfig.showAds) {
				AddLevelAdInterval();
			}
		}

		void InitFirstLaunch() {
			isFirstLaunchStorage = new StorageValueBool(IS_FIRST_LAUNCH);
		}

		void CheckFirstLaunch() {
			// The flag reads false until it is first set, so the hint reward and the FirstRun
			// event happen only once for a given PlayerPrefs store.
			if (!isFirstLaunchStorage.value) {
				isFirstLaunchStorage.value = true;
				AddHint(gameConfig.firstLaunchHintsReward);
				Singleton<AnalyticsMediator>.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__FIRST_RUN);
			}
		}

		public int Hints {
			get { return hintsStorage.value; }
		}

		public bool HasHints {
			get { return Hints > 0; }
		}

		void InitHints() {
			hintsStorage = new StorageValueInt(HINTS_KEY);
		}

		/// <summary>
		/// Counts below 1 are ignored and the total is capped: 4 hints plus 3, with hintsLimit 5,
		/// stores 5.
		/// </summary>
		public void AddHint(int count = 1) {
			if (count < 1) {
				return;
			}
			hintsStorage.value += count;
			if (Hints > gameConfig.hintsLimit) {
				hintsStorage.value = gameConfig.hintsLimit; //cap to limit
			}

		}

		public void UseHint() {
			// The count never drops below zero through this method.
			if (!HasHints) {
				return;
			}
			hintsStorage.value -= 1;
		}

		public bool AlreadyCompletedAllLevels {
			get { return isAllLevelsCompleteStorage.value; }
		}

		void InitAllLevelsComplete() {
			isAllLevelsCompleteStorage = new StorageValueBool(IS_ALL_LEVELS_COMPLETE);
		}
		
		public void SetAllLevelsComplete() {
			isAllLevelsCompleteStorage.value = true;
			Singleton<AnalyticsMediator>.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__ALL_LEVELS_COMPLETE);
		}
		
		public void ResetAllLevelsComplete() {
			isAllLevelsCompleteStorage.value = false;
		}

		#region RateUs
		/// <summary>
		/// True once more than 24 hours have passed since the stored date; a date that was never
		/// stored or can't be parsed reads as DateTime.MinValue and counts as passed.
		/// </summary>
		private bool IsRateUsNextTimeOut {
			get { return rateUsNextDateStorage.value.AddHours(24) < System.DateTime.Now; }
		}

		private bool IsRateUsRated {
			get { return isRateUsRatedStorage.value; }
		}

		private bool IsRateUsIntervalOut {
			get { return rateUsIntervalStorage.value >= gameConfig.rateUsInteval; }
		}

		/// <summary>
		/// All three must hold: not yet rated, the date wait is over, and at least rateUsInteval
		/// AddRateUsInterval calls have happened since the last flush.
		/// </summary>
		public bool IsTimeToRateUs {
			get { return !IsRateUsRated && IsRateUsNextTimeOut && IsRateUsIntervalOut; }
		}

		void InitRateUs() {
			rateUsNextDateStorage = new StorageValueDateTime(RATE_US_NEXT_DATE);
			rateUsCurrentVersionStorage = new StorageValueString(RATE_US_CURRENT_VERSION);
			isRateUsRatedStorage = new StorageValueBool(IS_RATE_US_RATED);
			rateUsIntervalStorage = new StorageValueInt(RATE_US_INTERVAL);
			CheckVersion();
		}

		/// <summary>
		/// A new bundleVersion clears the rated flag and the counter, and backdates the stored date
		/// by 48 hours, so the 24-hour check passes at once and only the level counter holds back
		/// the prompt.
		/// </summary>
		private void CheckVersion() {
			if (rateUsCurrentVersionStorage.value != gameConfig.bundleVersion) {
				rateUsCurrentVersionStorage.value = gameConfig.bundleVersion;
				isRateUsRatedStorage.value = false;
				FlushRateUsInterval();
				rateUsNextDateStorage.value = System.DateTime.Now.AddHours(-48); //tell its the first time
			}
		}

		private void AddRateUsInterval() {
			rateUsIntervalStorage.value++;
		}

		private void FlushRateUsInterval() {
			rateUsIntervalStorage.value = 0;
		}

		public void RateUsAnswerNo() {
			// Storing now plus 24 hours, with a further 24 hours added in IsRateUsNextTimeOut,
			// delays the next prompt by 48 hours.
			rateUsNextDateStorage.value = System.DateTime.Now.AddHours(24);
			FlushRateUsInterval();
		}

		public void RateUsAnswerLater() {
			rateUsNextDateStorage.value = System.DateTime.Now.AddHours(24);
			FlushRateUsInterval();
		}

		public void RateUsAnswerRate() {
			isRateUsRatedStorage.value = true;
			FlushRateUsInterval();
		}
		#endregion

		#region CheckGames
		private bool IsCheckGamesIntervalOut {
			get { return checkGamesIntervalStorage.value >= gameConfig.checkGamesInteval; }
		}

		public bool IsTimeToCheckGames {
			get { return IsCheckGamesIntervalOut; }
		}

		void InitCheckGames() {
			checkGamesIntervalStorage = new StorageValueInt(CHECK_GAMES_INTERVAL);
		}

		private void AddCheckGamesInterval() {
			checkGamesIntervalStorage.value++;
		}

		public void FlushCheckGamesInterval() {
			checkGamesIntervalStorage.value = 0;
		}
		#endregion

		#region LevelAd
		private bool IsLevelAdIntervalOut {
			get { return levelAdIntervalStorage.value >= gameConfig.levelAdInteval; }
		}

		public bool IsTimeToShowLevelAd {
			get { return IsLevelAdIntervalOut; }
		}

		/// <summary>
		/// The fill-rate counter decides the ad kind: with levelAdInterstitialFillRate 2 and
		/// levelAdVideoFillRate 1, counts 0 and 1 mean interstitial, 2 means video, and higher
		/// counts mean neither.
		/// </summary>
		public bool IsTimeToShowLevelInterstitialAd {
			get { return levelAdFillRateStorage.value < gameConfig.levelAdInterstitialFillRate; }
		}

		/// <summary>
		/// Excluding the interstitial range keeps at most one of the two ad flags true.
		/// </summary>
		public bool IsTimeToShowLevelVideolAd {
			get { return !IsTimeToShowLevelInterstitialAd && levelAdFillRateStorage.value < (gameConfig.levelAdInterstitialFillRate + gameConfig.levelAdVideoFillRate); } //second option
		}

		private bool IsLevelAdFillRateOut {
			get { return levelAdFillRateStorage.value >= gameConfig.LevelAdTotalFillRate; }
		}


	    void InitLevelAd() {
			levelAdIntervalStorage = new StorageValueInt(LEVEL_AD_INTERVAL);
			levelAdFillRateStorage = new StorageValueInt(LEVEL_AD_FILLRATE);
		}

		/// <summary>
		/// The interval counter grows until FlushLevelAdInterval resets it, while the fill-rate
		/// counter goes back to 0 on reaching LevelAdTotalFillRate, cycling through the ad kinds.
		/// </summary>
		private void AddLevelAdInterval() {
			levelAdIntervalStorage.value++;
            levelAdFillRateStorage.value++;
			if(IsLevelAdFillRateOut) {
				levelAdFillRateStorage.value = 0;
			}
		}

		public void FlushLevelAdInterval() {
			levelAdIntervalStorage.value = 0;
        }
        #endregion
	}
}
