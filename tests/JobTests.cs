/*
 * Drives the loaded game scene with text commands such as play, tap, hint, next and back, then
 * checks the visible screen state, UI components, stored prefs, hint count and the lines printed
 * to the console log. Each test starts from the empty prefs and fresh scene that the SceneTest
 * base builds. Restart reloads the scene but keeps the prefs file, which is how the tests check
 * persistence. Logged also asserts that both analytics outputs agree, so a count of 1 means one
 * hit and one matching log line. Many tests chain steps, because earlier completions and hint
 * spending change which popup or ad later appears.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using FenleZo.FindDiff.Gameplay;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;
using FenleZo.FindDiff.UI;
using FenleZo.FindDiff.UI.Actors;
using FenleZo.UItools;

namespace FenleZo.FindDiff.Tests {
	/// <summary>
	/// One test a job of shared/JOBS.md, driven as the example's commands drive the scene.
	/// </summary>
	public class JobTests : SceneTest {
		/// <summary>
		/// Returns the answer counter a lobby tile currently shows. The tile keeps separate texts
		/// for its complete and incomplete looks, and the mirror state item's CurrentState picks
		/// between them. For example, after level 2 is solved the mirror is "Complete" and the
		/// complete text reads "7/7".
		/// </summary>
		private string TileAnswers(int levelId) {
			UIStateItemMirror mirror = scene.Tile(levelId).imageStateItemMirror;
			return (mirror.CurrentState == "Complete" ? scene.Tile(levelId).completeAnswersText : scene.Tile(levelId).incompleteAnswersText).text;
		}

		/// <summary>
		/// Looks for the hint particle instantiated under an answer zone, matching its clone name,
		/// and returns null when none is there. The hints test relies on the null result to check
		/// that the particle object is removed after its time runs out.
		/// </summary>
		private GameObject HintParticleOn(int answerId) {
			Transform zone = scene.Zone(answerId).transform;
			return Enumerable.Range(0, zone.childCount).Select(i => zone.GetChild(i).gameObject).FirstOrDefault(child => child.name == "HintParticle(Clone)");
		}

		[Fact]
		public void StartUpGivesFirstLaunchHintsOnceAndStartsEveryManager() {
			// On a first launch the user starts with 3 hints, and the Lobby screen and the
			// FirstRun event are each logged once.
			Assert.Equal(3, Hints);
			Assert.Equal(1, Logged("Lobby", "FirstRun"));
			Assert.Equal(1, Logged("Lobby"));
			// The default Restart store is GooglePlay, so the initialize line must carry that
			// store's key, and no setTesting line may appear.
			Assert.Contains("[Appodeal] initialize appodeal-googleplay-key 133", Log);
			Assert.DoesNotContain("setTesting", Log);
			Assert.Contains("[AudioSource] Music Play theme-music", Log);
			Assert.True(scene.mainParticle.isPlaying);
			// Only the last Appodeal line counts here, so this checks the final ad call after
			// startup, whatever calls came before it.
			Assert.Equal("[Appodeal] hide 4", Log.Split('\n').Last(line => line.StartsWith("[Appodeal]")).Trim());
			Assert.Equal("Level 1", scene.Tile(1).levelLocalizedText.GetComponent<Text>().text);

			// The UI culture is swapped only around Restart and put back in finally, so a failing
			// restart cannot leak Ukrainian texts into later tests that expect English.
			CultureInfo culture = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = new CultureInfo("uk-UA");
			try {
				Restart();
			} finally {
				CultureInfo.CurrentUICulture = culture;
			}
			// The prefs file carries over, so the second launch still has 3 hints and does not log
			// FirstRun again. ClearLog inside Restart makes the zero count cover only this launch.
			Assert.Equal(3, Hints);
			Assert.Equal(0, Logged("Lobby", "FirstRun"));
			Assert.Equal("Рівень 1", scene.Tile(1).levelLocalizedText.GetComponent<Text>().text);
		}

		[Fact]
		public void LobbyShowsATilePerLevelAndRefreshesWhenComingBack() {
			// The lobby holds three level tiles plus a fourth child carrying MoreGames, which
			// makes 4 children.
			Assert.Equal(4, scene.levelsParent.transform.childCount);
			Assert.NotNull(scene.levelsParent.transform.GetChild(3).GetComponent<MoreGames>());
			Assert.Equal("Level 3", scene.Tile(3).levelLocalizedText.GetComponent<Text>().text);
			// An untouched level 3 shows 0 of its 7 answers, and its preview sprite name follows
			// Levels/<id>/preview.
			Assert.Equal("0/7", TileAnswers(3));
			Assert.Equal("Incomplete", scene.Tile(3).imageStateItem.CurrentState);
			Assert.Equal("Levels/3/preview", scene.Tile(3).levelPreviewImage.overrideSprite.name);

			// Solve opens level 2 and taps all seven zones. The extra "tap 0" repeats a found
			// answer before going back. Coming back must refresh the tile to Complete, show the
			// complete text and hide the incomplete one.
			Solve(2);
			Do("tap 0", "back");
			Assert.Equal("Complete", scene.Tile(2).imageStateItem.CurrentState);
			Assert.Equal("Complete", scene.Tile(2).imageStateItemMirror.CurrentState);
			Assert.Equal("7/7", TileAnswers(2));
			Assert.True(scene.Tile(2).completeAnswersText.gameObject.activeSelf);
			Assert.False(scene.Tile(2).incompleteAnswersText.gameObject.activeSelf);
		}

		[Fact]
		public void PlayingALevelShowsItsPicturesZonesAndCounters() {
			// The first visit finds answer 3. The log is then cleared, so the PlayLevel count
			// below covers only the second opening.
			Do("play 2", "tap 3", "back");
			ClearLog();
			Do("play 2");
			LevelController level = scene.levelController;
			Assert.Equal("Level", Screen);
			Assert.Equal(1, Logged("Lobby", "PlayLevel"));
			// Both pictures show the level image, the answers layer overlays the answers sprite,
			// and each picture holds one child per answer, 7 here.
			Assert.Equal("Levels/2/image", level.image.overrideSprite.name);
			Assert.Equal("Levels/2/image", level.answers.overrideSprite.name);
			Assert.Equal("Levels/2/answers", level.answersLayer.overrideSprite.name);
			Assert.Equal(7, level.image.transform.childCount);
			Assert.Equal(7, level.answers.transform.childCount);
			// Zone "4" is found by name. Its anchors must equal Level(2).Answers[4]: x and y give
			// anchorMin, and z and w give anchorMax.
			RectTransform zone = (RectTransform)level.answers.transform.Find("4");
			Vector4 rectangle = new Level(2).Answers[4];
			Assert.Equal(new Vector2(rectangle.x, rectangle.y), zone.anchorMin);
			Assert.Equal(new Vector2(rectangle.z, rectangle.w), zone.anchorMax);
			// Answer 3, found on the earlier visit, comes back active. Unfound answer 4 stays
			// inactive, and the counter reads 1/7.
			Assert.Equal("active", scene.Zone(3).GetComponent<UIStateItem>().CurrentState);
			Assert.Equal("inactive", scene.Zone(4).GetComponent<UIStateItem>().CurrentState);
			Assert.Equal("1/7", level.answersText.text);
			Assert.Equal(Hints.ToString(), level.hintsText.text);
			Assert.Contains("[Appodeal] show 16", Log);
		}

		[Fact]
		public void ReplayClearsTheLevelsProgressAndOpensIt() {
			// Replaying after finding answers 0 and 1 resets the counter to 0/7 and the stored
			// solvedAnswers1 to an empty string. Level 1 still keeps exactly one rewarded answer.
			Do("play 1", "tap 0", "tap 1", "back", "replay 1");
			Assert.Equal(1, Logged("Lobby", "ReplayLevel"));
			Assert.Equal("Level", Screen);
			Assert.Equal("0/7", scene.levelController.answersText.text);
			Assert.Empty(Stored("solvedAnswers1"));
			Assert.Single(scene.lobbyController.Levels[0].RewardedAnswers);
		}

		[Fact]
		public void FindingTheRewardedDifferenceKeepsItsRewardAcrossTripsToTheLobby() {
			// The rewarded answer is read from level 1 in the lobby. Leaving and reopening the
			// level twice must not change which answer it is.
			Level level = scene.lobbyController.Levels[0];
			int rewarded = level.RewardedAnswers.Single();
			Do("play 1", "back", "play 1", "back", "play 1");
			Assert.Equal(new[] { rewarded }, level.RewardedAnswers);
			ClearLog();
			// Tapping the rewarded answer logs FoundAnswer with answerCode 100 plus the id (answer
			// 2 gives 102). It stores the id as a bracketed list, activates the zone and raises
			// the hints from 3 to 4, shown as "+1".
			Do("tap " + rewarded);
			Assert.Equal(1, Logged("Level", "FoundAnswer"));
			Assert.Contains("FoundAnswer answerCode=" + (100 + rewarded), Log);
			Assert.Equal("[" + rewarded + "]", Stored("solvedAnswers1"));
			Assert.Equal("active", scene.levelController.answers.transform.Find(rewarded.ToString()).GetComponent<UIStateItem>().CurrentState);
			Assert.True(scene.levelController.answersCounterAnimations.activeSelf);
			Assert.Equal("1", scene.levelController.currentAnswersText.text);
			Assert.Equal(4, Hints);
			Assert.Equal("+1", scene.levelController.hintsRewardText.text);
			Assert.Contains("[AudioSource] " + rewarded + " Play", Log);
			Assert.True(scene.Zone(rewarded).foundEffectsParticleSystem.isPlaying);
		}

		[Fact]
		public void CompletingLevelsCelebratesTicksCountersAndLogsAllLevelsOnce() {
			// Solving level 1 logs the Level.Hooray screen and LevelComplete, plays the first
			// particle under /Dynamic Objects and raises each of the three stored intervals to 1.
			Solve(1);
			Assert.Equal(1, Logged("Level.Hooray"));
			Assert.Equal(1, Logged("Level", "LevelComplete"));
			GameObject dynamicObjects = GameObject.Find("/Dynamic Objects");
			ParticleSystem done = dynamicObjects.transform.GetChild(0).GetComponent<ParticleSystem>();
			Assert.True(done.isPlaying);
			Assert.Equal(1, StoredInt("rateUsInterval"));
			Assert.Equal(1, StoredInt("checkGamesInterval"));
			Assert.Equal(1, StoredInt("levelAdInterval"));
			// AllLevelsComplete is not logged while levels 2 and 3 are still open.
			Assert.Equal(0, Logged("Level", "AllLevelsComplete"));

			// Each next followed by TapAll solves the following level. The event fires once, when
			// level 3 is finished.
			Do("next");
			TapAll();
			Do("next");
			TapAll();
			Assert.Equal(1, Logged("Level", "AllLevelsComplete"));
			// Replaying and solving level 3 again must not log AllLevelsComplete a second time, so
			// the count stays 1.
			Do("back");
			Solve(3, "replay");
			Assert.Equal(1, Logged("Level", "AllLevelsComplete"));
		}

		[Fact]
		public void WrongAndFoundSoundsPlayOnlyWhenSoundIsOn() {
			// With sound on, a miss plays the Level audio source.
			Do("play 1", "miss");
			Assert.Contains("[AudioSource] Level Play", Log);
			// After "sound off" the log is cleared. Neither a miss nor a found answer may then
			// print any audio line, yet the found particle still plays.
			Do("back", "sound off", "play 1");
			ClearLog();
			Do("miss", "tap 0");
			Assert.DoesNotContain("[AudioSource]", Log);
			Assert.True(scene.Zone(0).foundEffectsParticleSystem.isPlaying);
		}

		[Fact]
		public void HintsPointAtUnsolvedDifferencesInTurnAndStopAfterTheirDuration() {
			// Answer 0 is solved and the pictures are zoomed to 1.5 first, so the hint must skip
			// answer 0 and bring the zoom back to 1.
			Do("play 1", "tap 0", "zoom 1.5");
			int hints = Hints;
			Do("hint");
			// A hint costs one, and the UseHint event reports the count before it was spent.
			Assert.Equal(hints - 1, Hints);
			Assert.Contains("UseHint leftHints=" + hints, Log);
			Assert.Equal(1, Logged("Level", "UseHint"));
			Assert.Equal(1f, scene.pictureContents[1].localScale.x);
			ParticleSystem first = HintParticleOn(1).GetComponent<ParticleSystem>();
			Assert.True(first.isPlaying);
			// A second hint moves on to the next unsolved answer, 2.
			Do("hint");
			Assert.NotNull(HintParticleOn(2));
			// The wait is formatted with the invariant culture so the number always uses a dot.
			// Waiting just past hintParticleDuration stops the first particle, and after 1.1 more
			// seconds its object is gone from zone 1.
			Do("wait " + (scene.gameConfig.hintParticleDuration + 0.1f).ToString(CultureInfo.InvariantCulture));
			Assert.False(first.isPlaying);
			Do("wait 1.1");
			Assert.Null(HintParticleOn(1));
		}

		[Fact]
		public void NoHintIsSpentOnASolvedLevelAndZeroHintsOfferAVideo() {
			// On a solved level a hint command leaves the count unchanged.
			Solve(1);
			int hints = Hints;
			Do("hint");
			Assert.Equal(hints, Hints);
			// On level 2 hints are spent down to zero, and the hints state item then switches to
			// offering the reward.
			Do("next");
			while (Hints > 0) {
				Do("hint");
			}
			Assert.Equal("Available hints reward", scene.levelController.hintsStateItem.CurrentState);
		}

		[Fact]
		public void HintsPopupGivesHintsForAWatchedVideoAndCloses() {
			// Three hints take the starting 3 down to 0, which makes the reward button available.
			// The popup then offers 2 hints.
			Do("play 1", "hint", "hint", "hint", "reward");
			Assert.Equal(1, Logged("Popup.AvailableHintsReward"));
			Assert.Equal(1, Logged("Level", "HintRewardClick"));
			Assert.True(scene.hintsPopup.IsVisible);
			Assert.Equal("+2", scene.hintsPopup.rewardText.text);
			Assert.Equal("Watch a video and get 2 hints", scene.hintsPopup.rewardMessageText.GetComponent<Text>().text);
			// Accepting logs Watched and prints the Appodeal show line. It gives 2 hints, hides
			// the popup and moves the state item off the reward offer.
			Do("hints yes");
			Assert.Contains("[Appodeal] show 128", Log);
			Assert.Equal(1, Logged("Popup.AvailableHintsReward", "Watched"));
			Assert.Equal(2, Hints);
			Assert.Equal("No hints reward", scene.levelController.hintsStateItem.CurrentState);
			Assert.False(scene.hintsPopup.IsVisible);

			// After spending both hints again, declining logs No. Escape also closes the popup
			// after a short wait, but the level screen stays open and the hints stay at 0.
			Do("hint", "hint", "reward", "hints no");
			Assert.Equal(1, Logged("Popup.AvailableHintsReward", "No"));
			Assert.False(scene.hintsPopup.IsVisible);
			Do("reward", "escape", "wait 0.1");
			Assert.False(scene.hintsPopup.IsVisible);
			Assert.Equal("Level", Screen);
			Assert.Equal(0, Hints);
		}

		[Fact]
		public void NextLevelShowsAtMostOneDueOfferAfterACompletedLevel() {
			// Next on an unfinished level logs SkipToTheNextLevel and opens level 2. Next after a
			// completed level logs PlayNextLevel.
			Do("play 1", "next");
			Assert.Equal(1, Logged("Level", "SkipToTheNextLevel"));
			Assert.Equal("Levels/2/image", scene.levelController.image.overrideSprite.name);
			TapAll();
			Do("next");
			Assert.Equal(1, Logged("Level", "PlayNextLevel"));
			// One completed level is not enough for the rate-us popup.
			Assert.False(scene.rateUsPopup.IsVisible);
			TapAll();
			ClearLog();
			// Level 3 is now complete, and next from it prints the OpenURL line for the games
			// link.
			Do("next");
			Assert.Contains("[Application] OpenURL " + scene.gameConfig.googlePlayGames, Log);

			// The rate-us popup comes first, though the level ad is due too.
			Do("back", "play 1");
			// Reopening level 1 shows the rate-us popup, and that Appodeal show line must not
			// appear.
			Assert.True(scene.rateUsPopup.IsVisible);
			Assert.DoesNotContain("[Appodeal] show 128", Log);
			// After "rate later", completing level 1 brings up the more-games popup on its own.
			Do("rate later");
			TapAll();
			Do("next");
			Assert.True(scene.moreGamesPopup.IsVisible);
			Assert.False(scene.rateUsPopup.IsVisible);
			Do("games later", "back");
			// A replayed and solved level 2 shows no popup on next. Instead it prints the show
			// line and resets levelAdInterval to 0. Carriage returns are removed so the trailing
			// "\n" keeps this show line from matching longer show lines.
			Solve(2, "replay");
			ClearLog();
			Do("next");
			Assert.False(scene.moreGamesPopup.IsVisible || scene.rateUsPopup.IsVisible);
			Assert.Contains("[Appodeal] show 1\n", Log.Replace("\r", ""));
			Assert.Equal(0, StoredInt("levelAdInterval"));
		}

		[Fact]
		public void BackButtonAndEscapeReturnToTheLobbyWhereEscapeQuits() {
			// The back button logs BackToLobby. Escape inside a level returns to the lobby without
			// quitting, and escape in the lobby requests a quit.
			Do("play 1", "back");
			Assert.Equal("Lobby", Screen);
			Assert.Equal(1, Logged("Level", "BackToLobby"));
			Do("play 1", "escape");
			Assert.Equal("Lobby", Screen);
			Assert.False(Engine.QuitRequested);
			Do("escape");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void RateUsAnswersDecideWhenItAsksAgain() {
			// Level 1 is solved, next opens level 2, and TapAll solves it. Those two completions
			// make the rate-us popup appear on the following next.
			Solve(1);
			Do("next");
			TapAll();
			Do("next");
			Assert.True(scene.rateUsPopup.IsVisible);
			// "rate sure" logs Yes, opens the rate URL and closes the popup. Two more completions
			// then do not make rate-us due again.
			Do("rate sure");
			Assert.Equal(1, Logged("Popup.RateUs", "Yes"));
			Assert.Contains("[Application] OpenURL " + scene.gameConfig.googlePlayRateUsUrl, Log);
			Assert.False(scene.rateUsPopup.IsVisible);
			User.Instance.TickLevelComplete();
			User.Instance.TickLevelComplete();
			Assert.False(User.Instance.IsTimeToRateUs);

			// A new version asks again.
			PlayerPrefs.SetString("fenlezo.finddiff.rateUsCurrentVersion", "0.9");
			// Save writes the changed version to the prefs file, which Restart reads back.
			PlayerPrefs.Save();
			Restart();
			User.Instance.TickLevelComplete();
			User.Instance.TickLevelComplete();
			// With the stored version changed, two completions make rate-us due again.
			Assert.True(User.Instance.IsTimeToRateUs);

			// The popup is shown directly on level 3. "rate no" keeps it from coming due after two
			// completions, while "rate later" and escape only close it.
			Do("play 3");
			scene.rateUsPopup.Show();
			Do("rate no");
			Assert.Equal(1, Logged("Popup.RateUs", "No"));
			User.Instance.TickLevelComplete();
			User.Instance.TickLevelComplete();
			Assert.False(User.Instance.IsTimeToRateUs);
			scene.rateUsPopup.Show();
			Do("rate later");
			Assert.Equal(1, Logged("Popup.RateUs", "MaybeLater"));
			Assert.False(scene.rateUsPopup.IsVisible);
			scene.rateUsPopup.Show();
			Do("escape", "wait 0.1");
			Assert.False(scene.rateUsPopup.IsVisible);
			Assert.Equal("Level", Screen);
		}

		[Fact]
		public void MoreGamesPopupOpensTheStoreOrWaits() {
			// Two completions and a rate answer come first, so rate-us cannot take the place of
			// more-games. Solving level 1 is the third completion, and next then shows more-games
			// and resets checkGamesInterval to 0.
			User.Instance.TickLevelComplete();
			User.Instance.TickLevelComplete();
			User.Instance.RateUsAnswerRate();
			Solve(1);
			Do("next");
			Assert.True(scene.moreGamesPopup.IsVisible);
			Assert.Equal(1, Logged("Popup.MoreGames"));
			Assert.Equal(0, StoredInt("checkGamesInterval"));
			// "games now" logs Yes, opens the games URL and hides the popup. "games later" and
			// escape only close it and leave the level open.
			Do("games now");
			Assert.Equal(1, Logged("Popup.MoreGames", "Yes"));
			Assert.Contains("[Application] OpenURL " + scene.gameConfig.googlePlayGames, Log);
			Assert.False(scene.moreGamesPopup.IsVisible);

			scene.moreGamesPopup.Show();
			Do("games later");
			Assert.Equal(1, Logged("Popup.MoreGames", "MaybeLater"));
			scene.moreGamesPopup.Show();
			Do("escape", "wait 0.1");
			Assert.False(scene.moreGamesPopup.IsVisible);
			Assert.Equal("Level", Screen);
		}

		[Fact]
		public void LogoAndPlusTileOpenMoreGames() {
			// The logo and the plus tile each log their own event and each print one OpenURL line,
			// so exactly 2 such trimmed lines are expected.
			Do("logo", "plus");
			Assert.Equal(1, Logged("Lobby", "MoreGames.Logo"));
			Assert.Equal(1, Logged("Lobby", "MoreGames.Plus"));
			Assert.Equal(2, Log.Split('\n').Count(line => line.Trim() == "[Application] OpenURL " + scene.gameConfig.googlePlayGames));
		}

		[Fact]
		public void SoundButtonSwitchesAndKeepsTheSetting() {
			// "sound off" sets the item inactive, stores 1 and pauses the music. After a restart
			// the stored setting keeps the music stopped. "sound on" resumes the music and stores
			// 0.
			Do("sound off");
			Assert.Equal("inactive", scene.soundStateItem.CurrentState);
			Assert.Equal(1, StoredInt("soundSettingsOff"));
			Assert.Contains("[AudioSource] Music Pause", Log);
			Restart();
			Assert.Equal("inactive", scene.soundStateItem.CurrentState);
			Assert.True(Sound.Instance.IsSoundOff);
			Assert.False(Sound.Instance.musicAudioSource.isPlaying);
			Do("sound on");
			Assert.Equal("active", scene.soundStateItem.CurrentState);
			Assert.True(Sound.Instance.musicAudioSource.isPlaying);
			Assert.Equal(0, StoredInt("soundSettingsOff"));
		}

		[Fact]
		public void PinchZoomsBothPicturesWithinOneAndZoomMax() {
			// A pinch from 100 to 150 scales both pictures to 1.5 (checked to 3 decimals). A pinch
			// from 100 to 400 is held at zoomMax. Two pinches from 400 to 50 bring the scale down
			// to no less than 1.
			Do("play 1", "pinch 100 150");
			Assert.Equal(1.5f, scene.pictureContents[0].localScale.x, 3);
			Assert.Equal(1.5f, scene.pictureContents[1].localScale.x, 3);
			Do("pinch 100 400");
			Assert.Equal(scene.levelController.zoomMax, scene.pictureContents[1].localScale.x);
			Do("pinch 400 50", "pinch 400 50");
			Assert.Equal(1f, scene.pictureContents[0].localScale.x);
			Assert.Equal(1f, scene.pictureContents[1].localScale.x);
		}

		[Fact]
		public void DraggingOnePictureScrollsTheOther() {
			// Dragging picture 0 moves its horizontal scrollbar above 0, and picture 1's
			// scrollbars must take the same values.
			Do("play 1", "drag -64 -60");
			ScrollRect[] pictures = scene.pictures;
			Assert.True(pictures[0].horizontalScrollbar.value > 0);
			Assert.Equal(pictures[0].horizontalScrollbar.value, pictures[1].horizontalScrollbar.value);
			Assert.Equal(pictures[0].verticalScrollbar.value, pictures[1].verticalScrollbar.value);
		}

		[Fact]
		public void ResizingSwitchesLayoutsAndZonesKeepTheirRectangles() {
			// A portrait size gives the grid the portrait cell size and puts the picture's
			// anchorMin at (0, 0.5). The zone anchors still match the level rectangle.
			Do("play 1", "resize 720 1280");
			Assert.Equal(scene.levelsFixer.portrait.cellSize, scene.levelsParent.GetComponent<GridLayoutGroup>().cellSize);
			RectTransform picture = scene.pictures[0].GetComponent<RectTransform>();
			Assert.Equal(new Vector2(0, 0.5f), picture.anchorMin);
			RectTransform zone = scene.Zone(2).GetComponent<RectTransform>();
			Vector4 rectangle = scene.lobbyController.Levels[0].Answers[2];
			Assert.Equal(new Vector2(rectangle.z, rectangle.w), zone.anchorMax);
			// A landscape size gives the grid the landscape padding and puts the picture's
			// anchorMax at (0.5, 1). The zone has zero offsets, so its anchors alone place it.
			Do("resize 1280 720");
			Assert.Equal(scene.levelsFixer.landscape.padding, scene.levelsParent.GetComponent<GridLayoutGroup>().padding);
			Assert.Equal(new Vector2(0.5f, 1), picture.anchorMax);
			Assert.Equal(Vector2.zero, zone.offsetMin);
		}

		[Fact]
		public void LocalizedTextsFollowALanguageChange() {
			// "lang ru" changes the tile text. The popup message puts the reward count, 2, into
			// the Russian text.
			Do("lang ru");
			Assert.Equal("Уровень 2", scene.Tile(2).levelLocalizedText.GetComponent<Text>().text);
			Do("play 1", "hint", "hint", "hint", "reward");
			Assert.Equal("Посмотрите видео и получите подсказки: 2", scene.hintsPopup.rewardMessageText.GetComponent<Text>().text);
		}

		[Fact]
		public void ThemeColoursTheSceneAndSetsTheHeaderSpace() {
			// Texts, outlines and images take the theme's colours. Assert.Same requires the
			// particle modules to hold the theme's own Gradient instance.
			ThemeConfig theme = scene.themeConfig;
			Assert.Equal(theme.lightColor, scene.themed[0].GetComponent<Text>().color);
			Assert.Equal(theme.darkOutlineColor, scene.themed[0].GetComponent<Outline>().effectColor);
			Assert.Equal(theme.middleColor, scene.themed[1].GetComponent<Image>().color);
			Assert.Same(theme.lobbyParticle, scene.mainParticle.colorBySpeed.color);
			Assert.Same(theme.lobbyParticle, scene.mainParticle.colorOverLifetime.color);
			// Inside a level the body takes the bodyWithHeader anchors, not the bodyNoHeader ones.
			Do("play 1");
			Assert.Equal(scene.levelController.bodyWithHeader.anchorMax, scene.levelController.body.anchorMax);
			Assert.NotEqual(scene.levelController.bodyNoHeader.anchorMax, scene.levelController.body.anchorMax);
		}

		[Fact]
		public void StoreSettingsReachAdsAnalyticsAndUrls() {
			// Restarting with another store changes the key in the initialize line and the link
			// the logo opens.
			Restart(GameConfig.AndroidStores.Amazon);
			Assert.Contains("[Appodeal] initialize appodeal-amazon-key 133", Log);
			Do("logo");
			Assert.Contains("[Application] OpenURL " + scene.gameConfig.amazonGames, Log);

			// OtherItch adds "Itch: " before both the category and the action. With this store
			// rateUsInterval stays 0 after a completion, and the logo opens allGames.
			Restart(GameConfig.AndroidStores.OtherItch);
			Assert.Contains("[Appodeal] initialize appodeal-other-key 133", Log);
			Assert.Equal(1, Logged("Lobby", null, "Itch: "));
			Solve(1);
			Assert.Equal(1, Logged("Level", "LevelComplete", "Itch: "));
			Assert.Equal(0, StoredInt("rateUsInterval"));
			Do("back", "logo");
			Assert.Contains("[Application] OpenURL " + scene.gameConfig.allGames, Log);
		}

		[Fact]
		public void ProgressHintsAndSettingsSurviveARestart() {
			// Answer 5 on level 3 is found, one hint is spent and sound is turned off. After a
			// restart the tile shows 1/7, the hints are the same and the sound is still off.
			Do("play 3", "tap 5", "hint", "back", "sound off");
			int hints = Hints;
			Restart();
			Assert.Equal("1/7", TileAnswers(3));
			Assert.Equal(hints, Hints);
			Assert.True(Sound.Instance.IsSoundOff);
		}

		[Fact]
		public void DebugToolsSolveEverythingOrReplayWithMaxHints() {
			// "solveall" marks all three levels 7/7, yet AlreadyCompletedAllLevels stays false.
			// "cheat" on level 2 resets it to 0/7 with hintsLimit hints and zone 0 inactive.
			Do("solveall");
			Assert.All(new[] { 1, 2, 3 }, id => Assert.Equal("7/7", TileAnswers(id)));
			Assert.False(User.Instance.AlreadyCompletedAllLevels);
			Do("play 2", "cheat");
			Assert.Equal("0/7", scene.levelController.answersText.text);
			Assert.Equal(scene.gameConfig.hintsLimit, Hints);
			Assert.Equal("inactive", scene.Zone(0).GetComponent<UIStateItem>().CurrentState);
		}

		[Fact]
		public void UIHelpersPlaceInstancesAndTurnOffsetsIntoAnchors() {
			// The done particle is placed without a RectTransform, at the prefab's local position.
			// Answer zones keep a scale of one.
			Solve(1);
			Transform done = GameObject.Find("/Dynamic Objects").transform.GetChild(0);
			Assert.Null(done.GetComponent<RectTransform>());
			Assert.Equal(scene.gameConfig.levelDoneParticlePrefab.transform.localPosition, done.localPosition);
			Assert.Equal(Vector3.one, scene.Zone(0).transform.localScale);

			// The header anchor is 1 - 120/720 = 1 - 0.1667 = 0.8333, checked to 4 decimals, with
			// zero offsetMax.
			RectTransform header = scene.levelController.bodyWithHeader;
			Assert.Equal(1 - 120f / 720f, header.anchorMax.y, 4);
			Assert.Equal(Vector2.zero, header.offsetMax);
			// Passing null must return without throwing.
			UIHelpers.SetAnchorsToObjectSize(null);
		}
	}
}
