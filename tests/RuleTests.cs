/*
 * Checks the model rules directly on User.Instance, Level, GameConfig, the StorageValue types and
 * ThemeConfig, using the fresh scene and prefs that SceneTest builds. Stored values are read
 * through PlayerPrefs under the fenlezo.finddiff. prefix. Some tests write prefs and then restart
 * or build a new object, which shows that a value is read back from storage rather than kept in
 * memory.
 */
using System;
using UnityEngine;
using Xunit;
using FenleZo.FindDiff.Gameplay;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.Tests {
	/// <summary>
	/// The rules that the jobs rest on: the user's counters, levels, store settings, storage and theme.
	/// </summary>
	public class RuleTests : SceneTest {
		[Fact]
		public void HintsStayWithinZeroAndTheLimit() {
			// AddHint(0) leaves the starting 3, and adding hintsLimit caps the count at the limit.
			// The loop runs from 0 to the limit, so it spends limit + 1 hints and still leaves 0,
			// never below.
			User user = User.Instance;
			user.AddHint(0);
			Assert.Equal(3, Hints);
			user.AddHint(scene.gameConfig.hintsLimit);
			Assert.Equal(scene.gameConfig.hintsLimit, Hints);
			for (int i = 0; i <= scene.gameConfig.hintsLimit; i++) {
				user.UseHint();
			}
			Assert.Equal(0, Hints);
		}

		[Fact]
		public void RateUsComesAfterItsIntervalAndADayPastTheStoredDate() {
			// One completion is not enough for rate-us, and the second makes it due.
			User user = User.Instance;
			user.TickLevelComplete();
			Assert.False(user.IsTimeToRateUs);
			user.TickLevelComplete();
			Assert.True(user.IsTimeToRateUs);

			// "Later" pushes rate-us off even after two more completions. A next date stored 25
			// hours back, more than a day, makes it due after the restart.
			user.RateUsAnswerLater();
			user.TickLevelComplete();
			user.TickLevelComplete();
			Assert.False(user.IsTimeToRateUs);
			PlayerPrefs.SetString("fenlezo.finddiff.rateUsNextDate", DateTime.Now.AddHours(-25).ToString());
			PlayerPrefs.Save();
			Restart();
			Assert.True(User.Instance.IsTimeToRateUs);
		}

		[Fact]
		public void GamesAndLevelAdsComeDueAtTheirIntervalsAndAdsCycleByFillRate() {
			User user = User.Instance;
			string slots = string.Empty;
			// For each count from 0 to 5, games and level ads are due once the count reaches their
			// interval. Each slot is read before the tick.
			for (int i = 0; i < 6; i++) {
				Assert.Equal(i >= scene.gameConfig.checkGamesInteval, user.IsTimeToCheckGames);
				Assert.Equal(i >= scene.gameConfig.levelAdInteval, user.IsTimeToShowLevelAd);
				// Each slot records the ad kind due at that count: i for interstitial, v for
				// video, - for none. The expected "iiviiv" repeats every three completions.
				slots += user.IsTimeToShowLevelInterstitialAd ? "i" : user.IsTimeToShowLevelVideolAd ? "v" : "-";
				user.TickLevelComplete();
			}
			Assert.Equal("iiviiv", slots);

			// Flushing resets both intervals. With showAds false, two further completions still
			// leave the level ad not due.
			user.FlushCheckGamesInterval();
			user.FlushLevelAdInterval();
			Assert.False(user.IsTimeToCheckGames);
			Assert.False(user.IsTimeToShowLevelAd);
			scene.gameConfig.showAds = false;
			user.TickLevelComplete();
			user.TickLevelComplete();
			Assert.False(user.IsTimeToShowLevelAd);
		}

		[Fact]
		public void AMissingLevelConfigGivesAnEmptyCompleteLevel() {
			// Level 99 has no config. It reports a load error and 0 answers, counts as fully
			// solved with nothing left, and has no preview sprite.
			Level level = new Level(99);
			Assert.True(level.IsLoadError);
			Assert.Equal(0, level.AnswersCount);
			Assert.True(level.IsAllAnswersSolved);
			Assert.Null(level.ImagePreviewSprite);
		}

		[Fact]
		public void LevelProgressIgnoresRepeatsAndUnknownIdsAndGoesThroughStorage() {
			// A repeated 3 and the unknown id 7 (level 2 uses 0 to 6) are ignored, so only [3] is
			// solved and stored.
			Level level = new Level(2);
			level.MarkAnswerAsSolved(3);
			level.MarkAnswerAsSolved(3);
			level.MarkAnswerAsSolved(7);
			Assert.Equal(new[] { 3 }, level.SolvedAnswers);
			Assert.Equal("[3]", Stored("solvedAnswers2"));

			// A new Level(2) reads back the same solved and rewarded answers. LoadProgress rereads
			// the prefs after they change.
			Level again = new Level(2);
			Assert.Equal(new[] { 3 }, again.SolvedAnswers);
			Assert.Equal(level.RewardedAnswers, again.RewardedAnswers);
			PlayerPrefs.SetString("fenlezo.finddiff.solvedAnswers2", "[1,2]");
			again.LoadProgress();
			Assert.Equal(new[] { 1, 2 }, again.SolvedAnswers);
		}

		[Fact]
		public void NextHintWrapsAroundTheUnsolvedAnswers() {
			// With 1 and 3 solved, the first hint is 0, the hint after 0 is 2, and the hint after
			// 6 wraps around to 0.
			Level level = new Level(1);
			level.MarkAnswerAsSolved(1);
			level.MarkAnswerAsSolved(3);
			Assert.Equal(0, level.GetNextAnswerHint());
			Assert.Equal(2, level.GetNextAnswerHint(0));
			Assert.Equal(0, level.GetNextAnswerHint(6));
		}

		[Fact]
		public void StoreDependentValuesFollowTheStore() {
			GameConfig config = scene.gameConfig;
			Func<string> values = () => string.Join("|", config.AndroidGaCode, config.AppodealCode, config.MoreGamesUrl, config.RateUsUrl, config.HasRateUs, config.AnalyticsPrefix);
			Assert.Equal(string.Join("|", "UA-GOOGLEPLAY-1", "appodeal-googleplay-key", config.googlePlayGames, config.googlePlayRateUsUrl, true, ""), values());
			config.androidStore = GameConfig.AndroidStores.Amazon;
			Assert.Equal(string.Join("|", "UA-AMAZON-1", "appodeal-amazon-key", config.amazonGames, config.amazonRateUsUrl, true, ""), values());
			config.androidStore = GameConfig.AndroidStores.OtherLgworld;
			Assert.Equal(string.Join("|", "UA-OTHER-1", "appodeal-other-key", config.allGames, "", false, "Lgworld: "), values());
			config.androidStore = GameConfig.AndroidStores.OtherCloudMoolah;
			Assert.Equal("CloudMoolah: ", config.AnalyticsPrefix);

			// The hints reward is 1 with ads and 2 without them. The total fill rate is the
			// interstitial rate plus the video rate.
			Assert.Equal(1, config.LevelHintsReward);
			config.showAds = false;
			Assert.Equal(2, config.LevelHintsReward);
			Assert.Equal(config.levelAdInterstitialFillRate + config.levelAdVideoFillRate, config.LevelAdTotalFillRate);
		}

		[Fact]
		public void StorageValuesCacheUntilResetAndPublishTemporaryValues() {
			// temp_value is held in memory until Publish writes it. After that, value stays cached
			// at 5 even though the prefs hold 9, and only Reset rereads them.
			StorageValueInt number = new StorageValueInt("test.int");
			number.temp_value = 5;
			Assert.Equal(5, number.temp_value);
			Assert.Equal(0, StoredInt("test.int"));
			number.Publish();
			Assert.Equal(5, StoredInt("test.int"));
			PlayerPrefs.SetInt("fenlezo.finddiff.test.int", 9);
			Assert.Equal(5, number.value);
			number.Reset();
			Assert.Equal(9, number.value);

			// Reset drops an unpublished string draft and leaves the empty string. A published
			// bool can be read by a new instance.
			StorageValueString text = new StorageValueString("test.string");
			text.temp_value = "draft";
			text.Reset();
			Assert.Equal(string.Empty, text.value);
			StorageValueBool flag = new StorageValueBool("test.bool");
			flag.temp_value = true;
			flag.Publish();
			Assert.True(new StorageValueBool("test.bool").value);

			// A DateTime round-trips through storage, and a key that was never stored reads as
			// DateTime.MinValue.
			DateTime when = new DateTime(2026, 3, 4, 5, 6, 7);
			new StorageValueDateTime("test.date").value = when;
			Assert.Equal(when, new StorageValueDateTime("test.date").value);
			Assert.Equal(DateTime.MinValue, new StorageValueDateTime("test.none").value);
		}

		[Fact]
		public void ThemeLookupsGiveWhiteAndAFreshGradientForUnknownNames() {
			// An unknown colour name gives white. An unknown gradient name gives a new Gradient,
			// not one of the theme's, while known names return the theme's own values. The loop
			// checks that every listed colour name resolves without throwing.
			ThemeConfig theme = scene.themeConfig;
			Assert.Equal(Color.white, theme.GetColorByName("noSuchColor"));
			Gradient unknown = theme.GetGradientByName("noSuchGradient");
			Assert.NotNull(unknown);
			Assert.NotSame(theme.lobbyParticle, unknown);
			Assert.NotSame(theme.answerParticle, unknown);
			Assert.Same(theme.answerParticle, theme.GetGradientByName("answerParticle"));
			Assert.Equal(theme.darkColor, theme.GetColorByName("darkColor"));
			foreach (string name in ThemeConfig.colors) {
				theme.GetColorByName(name);
			}
		}
	}
}
