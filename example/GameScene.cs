/*
 * Builds a small find-the-differences scene in code from GameObjects and the game's components
 * (managers, a lobby screen, a level screen and three popups), wires its orientation events, and
 * then drives it from text commands. Load creates every root switched off, switches the roots on
 * together and runs one frame, so no component wakes before all fields are wired. Command turns a
 * line into a verb and numbers and calls what a tap, gesture or key would call. A tap on a missing
 * or hidden target is refused; otherwise a few frames run. Describe and DescribeTheme print what
 * the screen shows, walking only active objects, plus zoom, scroll and layout figures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FenleZo.FindDiff.Gameplay;
using FenleZo.FindDiff.Model.Manager;
using FenleZo.FindDiff.UI;
using FenleZo.FindDiff.UI.Actors;
using FenleZo.UItools;
using SmartLocalization;
using TouchScript.Gestures;

namespace FenleZo.FindDiff.Example {
	/// <summary>
	/// The engine's part: builds the scene that the engine would load, with the game's own classes,
	/// and passes taps, gestures and keys to them as typed commands.
	/// </summary>
	public class GameScene {
		/// <summary>
		/// Command prints this text for any first word it does not know.
		/// </summary>
		public const string HELP =
			"play N | replay N       open level N from its tile, or replay it\n" +
			"tap N | miss | hint     tap difference N, tap a wrong place, use a hint\n" +
			"reward                  tap the hints badge (hints for a video)\n" +
			"hints yes|no            answer the hints popup\n" +
			"rate sure|no|later      answer the rate-us popup\n" +
			"games now|later         answer the more-games popup\n" +
			"next | back | escape    next level, back to the lobby, the Escape key\n" +
			"sound on|off | logo | plus   lobby buttons: sound, the logo, the more-games tile\n" +
			"pinch FROM TO | zoom F  pinch between finger distances, or set the zoom\n" +
			"drag DX DY              drag the first picture\n" +
			"resize W H | wait S     resize the screen, let S seconds pass\n" +
			"lang CODE               change the language (en, ru, uk)\n" +
			"solveall | cheat        debug: solve every level, replay this level with max hints\n" +
			"help";

		public GameConfig gameConfig;
		public ThemeConfig themeConfig;
		public GameObject canvas;
		public Screens screens;
		public LobbyController lobbyController;
		public LevelController levelController;
		public GameObject levelsParent;
		public OrientationFixer levelsFixer;
		public UIStateItem soundStateItem;
		public SoundController soundController;
		public MoreGames logo;
		public TransformGesture gesture;
		/// <summary>
		/// Index 0 is the first picture area, which Drag and Describe's anchors use, and index 1 is
		/// the second.
		/// </summary>
		public ScrollRect[] pictures = new ScrollRect[2];
		public RectTransform[] pictureContents = new RectTransform[2];
		public PopupAvailableHintsRewardController hintsPopup;
		public PopupRateUsController rateUsPopup;
		public PopupMoreGamesController moreGamesPopup;
		/// <summary>
		/// The order is the title, then the logo, then the main particle; DescribeTheme reads them
		/// by these indices.
		/// </summary>
		public ThemeController[] themed;
		public ParticleSystem mainParticle;

		/// <summary>
		/// Parentless objects in creation order: Managers, Canvas, then Dynamic Objects. Load
		/// switches them on and Describe walks them in this order.
		/// </summary>
		private readonly List<GameObject> roots = new List<GameObject>();

		/////////////////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Builds the scene, wakes it and runs its first frame.
		/// </summary>
		public static GameScene Load(GameConfig.AndroidStores store = GameConfig.AndroidStores.GooglePlay) {
			GameScene scene = new GameScene();
			scene.Build(store);
			// Switching all roots on in one pass wakes every component only after Build has set
			// every reference they read.
			foreach (GameObject root in scene.roots) {
				root.SetActive(true);
			}
			// One frame lets the Start methods run, so the first Describe already shows initial
			// states.
			Engine.Frame();
			return scene;
		}

		/// <summary>
		/// A root starts switched off, so that nothing wakes before the whole scene is set.
		/// </summary>
		private GameObject Make(string name, GameObject parent, bool rect = true) {
			// With rect false the object keeps a plain Transform instead of a RectTransform; only
			// the Dynamic Objects root is made this way.
			GameObject gameObject = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent == null) {
				gameObject.SetActive(false);
				roots.Add(gameObject);
			} else {
				// A child keeps its own active flag and wakes when its switched-off root is turned
				// on in Load.
				gameObject.transform.SetParent(parent.transform);
			}
			return gameObject;
		}

		/// <summary>
		/// Returns the added component, not the object, for the places where only the component is
		/// kept.
		/// </summary>
		private T Make<T>(string name, GameObject parent) where T : Component {
			return Make(name, parent).AddComponent<T>();
		}

		/// <summary>
		/// Anchors are fractions of the parent's rectangle, from 0 to 1 on each axis.
		/// </summary>
		private static RectTransform Anchored(GameObject gameObject, float minX, float minY, float maxX, float maxY) {
			RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
			rectTransform.anchorMin = new Vector2(minX, minY);
			rectTransform.anchorMax = new Vector2(maxX, maxY);
			return rectTransform;
		}

		private static UIStateItem.State State(string name, params GameObject[] objects) {
			return new UIStateItem.State { name = name, objects = objects };
		}

		/// <summary>
		/// UIStateItem shows the first of these states when it starts, unless a state was set
		/// before then.
		/// </summary>
		private static UIStateItem States(GameObject gameObject, params UIStateItem.State[] states) {
			UIStateItem stateItem = gameObject.AddComponent<UIStateItem>();
			stateItem.states = states;
			return stateItem;
		}

		/// <summary>
		/// Each prefab plays its ParticleSystem as soon as it wakes, and its ParticleDestroyer is
		/// given a 1-second delay.
		/// </summary>
		private static GameObject ParticlePrefab(string name, bool rect) {
			GameObject prefab = Engine.Prefab(name, rect);
			prefab.AddComponent<ParticleSystem>().playOnAwake = true;
			prefab.AddComponent<ParticleDestroyer>().destroyDelay = 1f;
			return prefab;
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		private void Build(GameConfig.AndroidStores store) {
			// Three levels, with keys and store links that are used only to fill the config.
			gameConfig = ScriptableObject.CreateInstance<GameConfig>();
			gameConfig.levelsCount = 3;
			gameConfig.androidStore = store;
			gameConfig.bundleVersion = "1.0";
			gameConfig.googlePlayGaCode = "UA-GOOGLEPLAY-1";
			gameConfig.amazonGaCode = "UA-AMAZON-1";
			gameConfig.otherAndroidGaCode = "UA-OTHER-1";
			gameConfig.googleplayAppodealCode = "appodeal-googleplay-key";
			gameConfig.amazonAppodealCode = "appodeal-amazon-key";
			gameConfig.otherAppodealCode = "appodeal-other-key";
			gameConfig.googlePlayRateUsUrl = "https://play.google.com/store/apps/details?id=com.example.finddiff";
			gameConfig.amazonRateUsUrl = "https://www.amazon.com/gp/mas/dl/android?p=com.example.finddiff";
			gameConfig.rateUsInteval = 2;
			gameConfig.checkGamesInteval = 3;
			gameConfig.hintParticlePrefab = ParticlePrefab("HintParticle", true);
			gameConfig.levelDoneParticlePrefab = ParticlePrefab("LevelDoneParticle", false);
			gameConfig.levelDoneParticlePrefab.transform.localPosition = new Vector3(0, 0, -10);

			themeConfig = ScriptableObject.CreateInstance<ThemeConfig>();
			themeConfig.lightColor = new Color(1f, 0.9f, 0.6f);
			themeConfig.middleColor = new Color(0.9f, 0.5f, 0.2f);
			themeConfig.darkColor = new Color(0.4f, 0.1f, 0.1f);
			themeConfig.lightOutlineColor = new Color(1f, 1f, 0.8f);
			themeConfig.middleOutlineColor = new Color(0.6f, 0.3f, 0.1f);
			themeConfig.darkOutlineColor = new Color(0.2f, 0f, 0f);
			themeConfig.lobbyParticle = new Gradient();
			themeConfig.answerParticle = new Gradient();
			themeConfig.music = new AudioClip { name = "theme-music" };
			themeConfig.addHeaderSpace = true;

			// Managers first, so that their Start runs before the screens'.
			GameObject managers = Make("Managers", null);
			// User holds both configs, and the managers root is made first, so they are set before
			// any screen wakes.
			User user = managers.AddComponent<User>();
			user.gameConfig = gameConfig;
			user.themeConfig = themeConfig;
			// The music source is a child AudioSource, which Describe reports as "music playing"
			// or "music paused" once it has a clip.
			managers.AddComponent<Sound>().musicAudioSource = Make<AudioSource>("Music", managers);
			managers.AddComponent<Ads>();
			managers.AddComponent<AnalyticsMediator>();
			managers.AddComponent<Localization>();

			canvas = Make("Canvas", null);
			GameObject lobby = Make("Lobby", canvas);
			GameObject level = Make("Level", canvas);
			// Level starts hidden, and the Screens states list Lobby first, so the lobby is what
			// shows after Load.
			level.SetActive(false);
			GameObject screensObject = Make("Screens", canvas);
			// Each state shows one screen and hides the other, so exactly one screen is active at
			// a time.
			States(screensObject, State("Lobby", lobby), State("Level", level));
			screens = screensObject.AddComponent<Screens>();

			GameObject mainParticleObject = Make("MainParticle", canvas);
			// The main particle is made before BuildLobby because BuildLobby puts its
			// ThemeController into themed.
			mainParticle = mainParticleObject.AddComponent<ParticleSystem>();
			mainParticleObject.AddComponent<MainParticle>();
			ThemeController particleTheme = mainParticleObject.AddComponent<ThemeController>();
			particleTheme.particleSystemColorBySpeedName = "lobbyParticle";
			particleTheme.particleSystemColorOverLifetime = "lobbyParticle";

			BuildLobby(lobby);
			BuildLevel(level);
			BuildPopups();

			Make("Dynamic Objects", null, false);

			OrientationChecker orientationChecker = canvas.AddComponent<OrientationChecker>();
			orientationChecker.OnOrientationLandscape = new UnityEngine.Events.UnityEvent();
			orientationChecker.OnOrientationPortrait = new UnityEngine.Events.UnityEvent();
			// These listeners read levelsFixer and pictures, which only BuildLobby and BuildLevel
			// set, so this wiring must come after both.
			orientationChecker.OnOrientationLandscape.AddListener(levelsFixer.SetLandscape);
			orientationChecker.OnOrientationPortrait.AddListener(levelsFixer.SetPortrait);
			foreach (ScrollRect picture in pictures) {
				OrientationHelper helper = picture.GetComponent<OrientationHelper>();
				orientationChecker.OnOrientationLandscape.AddListener(helper.SetLandscape);
				orientationChecker.OnOrientationPortrait.AddListener(helper.SetPortrait);
			}
			// UnityEvent calls listeners in the order they were added, so the answer zones are
			// repositioned after the grid and both picture areas have changed layout.
			orientationChecker.OnOrientationLandscape.AddListener(levelController.UpdateAnswersZonesPositions);
			orientationChecker.OnOrientationPortrait.AddListener(levelController.UpdateAnswersZonesPositions);
		}

		private void BuildLobby(GameObject lobby) {
			GameObject title = Make("Title", lobby);
			title.AddComponent<Text>().text = "Find the differences";
			title.AddComponent<Outline>();
			ThemeController titleTheme = title.AddComponent<ThemeController>();
			titleTheme.textColorName = "lightColor";
			titleTheme.outlineColorName = "darkOutlineColor";

			GameObject logoObject = Make("Logo", lobby);
			logoObject.AddComponent<Image>();
			logo = logoObject.AddComponent<MoreGames>();
			ThemeController logoTheme = logoObject.AddComponent<ThemeController>();
			logoTheme.imageColorName = "middleColor";
			// themed is filled with the title, then the logo, then the main particle;
			// DescribeTheme relies on this order.
			themed = new[] { titleTheme, logoTheme, mainParticle.GetComponent<ThemeController>() };

			// The tile is a prefab for each level. Its label is localized with the key
			// "Lobby.Level" and has room for one parameter.
			GameObject tile = Engine.Prefab("LevelContainer");
			LevelContainer levelContainer = tile.AddComponent<LevelContainer>();
			levelContainer.levelLocalizedText = Make<LocalizedText>("Label", tile);
			levelContainer.levelLocalizedText.gameObject.AddComponent<Text>();
			levelContainer.levelLocalizedText.textKey = "Lobby.Level";
			levelContainer.levelLocalizedText.parameters = new string[1];
			GameObject preview = Make("Preview", tile);
			levelContainer.levelPreviewImage = preview.AddComponent<Image>();
			// The preview shows "Done" in the Complete state and "Play" in the Incomplete state.
			levelContainer.imageStateItem = States(preview, State("Complete", Make("Done", preview)), State("Incomplete", Make("Play", preview)));
			GameObject answers = Make("Answers", tile);
			levelContainer.incompleteAnswersText = Make<Text>("IncompleteAnswers", answers);
			levelContainer.completeAnswersText = Make<Text>("CompleteAnswers", answers);
			// The mirror gives the answer counts the preview's state, so a complete level shows
			// CompleteAnswers and an incomplete one shows IncompleteAnswers.
			UIStateItemMirror mirror = levelContainer.imageStateItemMirror = answers.AddComponent<UIStateItemMirror>();
			mirror.mirroredStateItem = levelContainer.imageStateItem;
			mirror.states = new[] { State("Complete", levelContainer.completeAnswersText.gameObject), State("Incomplete", levelContainer.incompleteAnswersText.gameObject) };

			GameObject plus = Engine.Prefab("MoreGamesTile");
			plus.AddComponent<MoreGames>();

			levelsParent = Make("Levels", lobby);
			levelsParent.AddComponent<GridLayoutGroup>();
			levelsFixer = levelsParent.AddComponent<OrientationFixer>();
			// Describe prints the applied cellSize: 300x200 means the landscape layout, 200x300
			// the portrait one.
			levelsFixer.landscape = new OrientationFixer.GridLayoutGroupParams { padding = new RectOffset(40, 40, 20, 20), cellSize = new Vector2(300, 200), spacing = new Vector2(30, 30) };
			levelsFixer.portrait = new OrientationFixer.GridLayoutGroupParams { padding = new RectOffset(20, 20, 40, 40), cellSize = new Vector2(200, 300), spacing = new Vector2(20, 20) };

			GameObject sound = Make("SoundButton", lobby);
			// The active state shows "On" and the inactive state shows "Off".
			soundStateItem = States(sound, State(UIStateItem.STATE_ACTIVE, Make("On", sound)), State(UIStateItem.STATE_INACTIVE, Make("Off", sound)));
			soundController = sound.AddComponent<SoundController>();

			// Tile expects the level tiles to be children of levelsParent in level order, and the
			// "plus" command takes the last child as the more-games tile.
			lobbyController = lobby.AddComponent<LobbyController>();
			lobbyController.levelContainerPrefab = tile;
			lobbyController.levelsContainerParent = levelsParent;
			lobbyController.moreGamesPrefab = plus;
			lobbyController.soundControlStateItem = soundStateItem;
		}

		private void BuildLevel(GameObject level) {
			levelController = level.AddComponent<LevelController>();
			gesture = level.AddComponent<TransformGesture>();
			level.AddComponent<AudioSource>();

			GameObject zone = Engine.Prefab("AnswerZone");
			zone.AddComponent<AudioSource>();
			// The inactive state has no objects, so an unfound zone shows nothing, and Describe
			// leaves its state out.
			States(zone, State(UIStateItem.STATE_ACTIVE, Make("Found", zone)), State(UIStateItem.STATE_INACTIVE));
			zone.AddComponent<AnswerZone>().foundEffectsParticleSystem = Make<ParticleSystem>("FoundEffect", zone);
			levelController.answerZonePrefab = zone;

			// The header templates are laid out with offsets and turned into anchors, as in the editor.
			levelController.bodyNoHeader = Make("BodyNoHeader", level).GetComponent<RectTransform>();
			levelController.bodyWithHeader = Make("BodyWithHeader", level).GetComponent<RectTransform>();
			// An offsetMax of -120 pulls the top edge down by 120 units, which is the header
			// space.
			levelController.bodyWithHeader.offsetMax = new Vector2(0, -120);
			UIHelpers.SetAnchorsToObjectSize(levelController.bodyWithHeader);
			GameObject body = Make("Body", level);
			levelController.body = body.GetComponent<RectTransform>();

			// Both areas are built alike. Their orientation templates are children of level, not
			// of the area, so their anchors are fractions of the whole level screen.
			for (int i = 0; i < 2; i++) {
				GameObject area = Make("Area" + (i + 1), body);
				ScrollRect scrollRect = pictures[i] = area.AddComponent<ScrollRect>();
				scrollRect.horizontalScrollbar = Make<Scrollbar>("Horizontal", area);
				scrollRect.verticalScrollbar = Make<Scrollbar>("Vertical", area);
				area.AddComponent<ScrollRectsDragSync>();
				OrientationHelper helper = area.AddComponent<OrientationHelper>();
				// For i = 0 the landscape anchors are x 0 to 0.5 (left half) and portrait y 0.5 to
				// 1 (top half); for i = 1 they are x 0.5 to 1 and y 0 to 0.5.
				helper.landscape = Anchored(Make("Landscape", level), i * 0.5f, 0, i * 0.5f + 0.5f, 1);
				helper.portrait = Anchored(Make("Portrait", level), 0, 0.5f - i * 0.5f, 1, 1 - i * 0.5f);
				GameObject content = Make("Content" + (i + 1), area);
				content.AddComponent<AspectRatioFitter>();
				pictureContents[i] = content.GetComponent<RectTransform>();
			}
			// Each area's drag sync points at the other area.
			pictures[0].GetComponent<ScrollRectsDragSync>().secondScrollRect = pictures[1];
			pictures[1].GetComponent<ScrollRectsDragSync>().secondScrollRect = pictures[0];
			levelController.imageArea1Content = pictureContents[0].gameObject;
			levelController.imageArea2Content = pictureContents[1].gameObject;
			levelController.imageArea1ScrollRect = pictures[0];
			levelController.imageArea2ScrollRect = pictures[1];
			// The plain picture goes in area 1, and the answers image and its layer go in area 2.
			// Zone looks up answer zones under image.
			levelController.image = Make<Image>("Image", levelController.imageArea1Content);
			levelController.answers = Make<Image>("Answers", levelController.imageArea2Content);
			levelController.answersLayer = Make<Image>("AnswersLayer", levelController.imageArea2Content);

			levelController.answersText = Make<Text>("AnswersText", level);
			levelController.hintsText = Make<Text>("HintsText", level);
			levelController.answersCounterAnimations = Make("AnswersCounterAnimation", level);
			levelController.currentAnswersText = Make<Text>("CurrentAnswers", levelController.answersCounterAnimations);
			levelController.hintsRewardAnimations = Make("HintsRewardAnimation", level);
			levelController.hintsRewardText = Make<Text>("HintsReward", levelController.hintsRewardAnimations);
			GameObject badge = Make("HintsBadge", level);
			// "HintButton" shows in the "No hints reward" state and "RewardButton" in the
			// "Available hints reward" state. The hint and reward commands tap these by name.
			levelController.hintsStateItem = States(badge, State("No hints reward", Make("HintButton", badge)), State("Available hints reward", Make("RewardButton", badge)));
		}

		/// <summary>
		/// Each popup gets a child named "view". Command taps it to answer the popup, and Describe
		/// prints "open" while it is active.
		/// </summary>
		private void BuildPopups() {
			hintsPopup = Make<PopupAvailableHintsRewardController>("PopupAvailableHintsReward", canvas);
			GameObject view = Make("view", hintsPopup.gameObject);
			hintsPopup.rewardText = Make<Text>("Reward", view);
			hintsPopup.rewardMessageText = Make<LocalizedText>("Message", view);
			hintsPopup.rewardMessageText.gameObject.AddComponent<Text>();
			hintsPopup.rewardMessageText.textKey = "Popup.AvailableHintsReward.Message";
			hintsPopup.rewardMessageText.parameters = new string[1];

			rateUsPopup = Make<PopupRateUsController>("PopupRateUs", canvas);
			Make("view", rateUsPopup.gameObject);
			moreGamesPopup = Make<PopupMoreGamesController>("PopupMoreGames", canvas);
			Make("view", moreGamesPopup.gameObject);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public LevelContainer Tile(int levelId) {
			// Ids start at 1: level 1 is child 0. An id of 0 or one above the child count gives
			// null, and so does a child with no LevelContainer.
			return levelId >= 1 && levelId <= levelsParent.transform.childCount ? levelsParent.transform.GetChild(levelId - 1).GetComponent<LevelContainer>() : null;
		}

		public AnswerZone Zone(int answerId) {
			// The child is found by the id's text, so "tap 3" looks for a child named "3"; if
			// there is none, null is returned.
			Transform zone = levelController.image.transform.Find(answerId.ToString());
			return zone == null ? null : zone.GetComponent<AnswerZone>();
		}

		/// <summary>
		/// A tap reaches only what exists and is shown.
		/// </summary>
		private static bool Tap<T>(T target, Action<T> action) where T : Component {
			// activeInHierarchy is false when the object or any parent is inactive, so a button on
			// the hidden level screen is refused. Returning false also tells Command to skip its
			// frames.
			if (target == null || !target.gameObject.activeInHierarchy) {
				Console.WriteLine("Nothing to tap there: no such thing is shown.");
				return false;
			}
			action(target);
			return true;
		}

		public void Frames(float seconds) {
			// Time advances in 0.02 s steps while the total is below seconds: "wait 1" runs about
			// 50 frames, and 0 or a negative value runs none.
			for (float time = 0; time < seconds; time += 0.02f) {
				Engine.Frame(0.02f);
			}
		}

		/// <summary>
		/// Does what one tap, gesture or key does, then lets a few frames run.
		/// </summary>
		public void Command(string line) {
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return;
			}
			// The spaces around each list match only whole words, so "lay" does not count as
			// "play". For example, "pinch 100 200" needs 2 numbers and "wait 2" needs 1.
			int count = " pinch drag resize ".Contains(" " + words[0] + " ") ? 2 : " play replay tap zoom wait ".Contains(" " + words[0] + " ") ? 1 : 0;
			// numbers[0] is left unused, so numbers[i] matches words[i].
			float[] numbers = new float[count + 1];
			for (int i = 1; i <= count; i++) {
				// InvariantCulture makes "1.5" parse in every locale. A missing or non-numeric
				// value prints a message and does nothing; words beyond the count are ignored.
				if (i >= words.Length || !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])) {
					Console.WriteLine("'" + words[0] + "' takes " + count + " number(s).");
					return;
				}
			}
			string argument = words.Length > 1 ? words[1] : string.Empty;
			bool done = true;
			// For hints, rate, games and sound, the second word joins the key, so "rate later"
			// matches a case while "rate" alone falls to the help text. Other verbs match on the
			// first word only.
			switch (words[0] + (words[0] == "hints" || words[0] == "rate" || words[0] == "games" || words[0] == "sound" ? " " + argument : string.Empty)) {
				// The cast drops the fraction, so "play 2.7" opens level 2.
				case "play": done = Tap(Tile((int)numbers[1]), tile => tile.PlayLevel()); break;
				case "replay": done = Tap(Tile((int)numbers[1]), tile => tile.ReplayLevel()); break;
				case "tap": done = Tap(Zone((int)numbers[1]), zone => zone.AnswerClick()); break;
				// The miss is accepted only while the picture is shown, that is, on the level
				// screen.
				case "miss": done = Tap(levelController.image, image => levelController.WrongAnswer()); break;
				case "hint": done = Tap(levelController.hintsStateItem.transform.Find("HintButton"), button => levelController.UseHint()); break;
				case "reward": done = Tap(levelController.hintsStateItem.transform.Find("RewardButton"), button => levelController.ShowAvailableHintsReward()); break;
				case "hints yes": done = Tap(hintsPopup.transform.Find("view"), view => hintsPopup.Confirm()); break;
				case "hints no": done = Tap(hintsPopup.transform.Find("view"), view => hintsPopup.Discard()); break;
				case "rate sure": done = Tap(rateUsPopup.transform.Find("view"), view => rateUsPopup.Sure()); break;
				case "rate no": done = Tap(rateUsPopup.transform.Find("view"), view => rateUsPopup.No()); break;
				case "rate later": done = Tap(rateUsPopup.transform.Find("view"), view => rateUsPopup.MaybeLater()); break;
				case "games now": done = Tap(moreGamesPopup.transform.Find("view"), view => moreGamesPopup.ShowNow()); break;
				case "games later": done = Tap(moreGamesPopup.transform.Find("view"), view => moreGamesPopup.MaybeLater()); break;
				case "next": done = Tap(levelController, controller => controller.Next()); break;
				case "back": done = Tap(levelController, controller => controller.ToLobby()); break;
				// Escape, resize, wait, lang, solveall and cheat do not go through Tap; done stays
				// true and the frames run.
				case "escape": Engine.Press(KeyCode.Escape); break;
				case "sound on": done = Tap(soundController, controller => controller.SoundOn()); break;
				case "sound off": done = Tap(soundController, controller => controller.SoundOff()); break;
				case "logo": done = Tap(logo, moreGames => moreGames.OpenMoreGamesLogo()); break;
				// The more-games tile is taken to be the grid's last child.
				case "plus": done = Tap(levelsParent.transform.GetChild(levelsParent.transform.childCount - 1).GetComponent<MoreGames>(), moreGames => moreGames.OpenMoreGamesButton()); break;
				case "pinch": done = Tap(gesture, pinched => pinched.Pinch(numbers[1], numbers[2])); break;
				case "zoom": done = Tap(levelController, controller => controller.SetZoom(numbers[1])); break;
				case "drag": done = Tap(pictures[0], picture => Drag(new Vector2(numbers[1], numbers[2]))); break;
				case "resize": Engine.SetScreenSize(numbers[1], numbers[2]); break;
				case "wait": Frames(numbers[1]); break;
				case "lang": LanguageManager.Instance.ChangeLanguage(argument); break;
				case "solveall": lobbyController.SolveAll(); break;
				case "cheat": levelController.Replay(); break;
				// Returns before the frames, so an unknown command changes nothing.
				default: Console.WriteLine(HELP); return;
			}
			if (!done) {
				return;
			}
			// This runs three 0.02 s frames, so the effects of the tap show in the next Describe.
			Frames(0.06f);
		}

		/// <summary>
		/// The drag is sent as a begin, one drag and an end with the same delta, all on the first
		/// area's sync component and within one frame.
		/// </summary>
		private void Drag(Vector2 delta) {
			ScrollRectsDragSync dragSync = pictures[0].GetComponent<ScrollRectsDragSync>();
			PointerEventData data = new PointerEventData { delta = delta };
			dragSync.OnBeginDrag(data);
			dragSync.OnDrag(data);
			dragSync.OnEndDrag(data);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public string DescribeTheme() {
			// The particle is reported as "lobbyParticle" when its colour-by-speed gradient equals
			// the theme's lobbyParticle gradient.
			return "  theme: title " + themed[0].GetComponent<Text>().color + " outlined " + themed[0].GetComponent<Outline>().effectColor
				+ ", logo " + themed[1].GetComponent<Image>().color
				+ ", main particle " + (mainParticle.colorBySpeed.color == themeConfig.lobbyParticle ? "lobbyParticle" : "no theme gradient")
				+ ", header space " + themeConfig.addHeaderSpace;
		}

		/// <summary>
		/// What the screen shows: texts, sprites, states, open popups and playing particles.
		/// </summary>
		public string Describe() {
			StringBuilder text = new StringBuilder();
			// Roots are walked in creation order, so their lines come out in that order.
			foreach (GameObject root in roots) {
				Describe(root.transform, null, text);
			}
			// "0.##" keeps at most two decimals: 1.5 gives "1.5", 2 gives "2", and 0.333 gives
			// "0.33".
			Func<float, string> number = value => value.ToString("0.##", CultureInfo.InvariantCulture);
			RectTransform picture = pictures[0].GetComponent<RectTransform>();
			// Zoom is each content's x scale, and scroll is each area's scrollbar values. The
			// anchors of area 1 show which orientation template it follows.
			text.AppendLine("  zoom " + number(pictureContents[0].localScale.x) + "/" + number(pictureContents[1].localScale.x)
				+ ", scroll " + number(pictures[0].horizontalScrollbar.value) + "," + number(pictures[0].verticalScrollbar.value)
				+ " / " + number(pictures[1].horizontalScrollbar.value) + "," + number(pictures[1].verticalScrollbar.value)
				+ ", tiles " + levelsParent.GetComponent<GridLayoutGroup>().cellSize + ", picture 1 anchors " + picture.anchorMin + "-" + picture.anchorMax);
			return text.ToString();
		}

		private static void Describe(Transform transform, string path, StringBuilder text) {
			GameObject gameObject = transform.gameObject;
			// An inactive object is skipped along with its whole subtree; this is how hidden
			// screens, states and closed popups drop out.
			if (!gameObject.activeSelf) {
				return;
			}
			// Paths join names with "/", for example "Canvas/Lobby/Title".
			path = path == null ? gameObject.name : path + "/" + gameObject.name;
			List<string> shown = new List<string>();
			Text label = gameObject.GetComponent<Text>();
			if (label != null) {
				shown.Add("\"" + label.text + "\"");
			}
			Image image = gameObject.GetComponent<Image>();
			if (image != null && image.overrideSprite != null) {
				shown.Add("sprite " + image.overrideSprite.name);
			}
			UIStateItem stateItem = gameObject.GetComponent<UIStateItem>();
			// An answer zone in its inactive state is left out, so only found zones list a state;
			// other state items always show theirs.
			if (stateItem != null && !(gameObject.GetComponent<AnswerZone>() != null && stateItem.CurrentState == UIStateItem.STATE_INACTIVE)) {
				shown.Add("[" + stateItem.CurrentState + "]");
			}
			ParticleSystem particle = gameObject.GetComponent<ParticleSystem>();
			if (particle != null && particle.isPlaying) {
				shown.Add("particle playing");
			}
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			// Any AudioSource with a clip is reported; a source with no clip is not.
			if (audio != null && audio.clip != null) {
				shown.Add(audio.isPlaying ? "music playing" : "music paused");
			}
			// Inactive objects returned earlier, so an active "view" means its popup is open.
			if (gameObject.name == "view") {
				shown.Add("open");
			}
			// An object with nothing to report prints no line, but its children are still walked.
			if (shown.Count > 0) {
				text.AppendLine("  " + path + ": " + string.Join(", ", shown));
			}
			for (int i = 0; i < transform.childCount; i++) {
				Describe(transform.GetChild(i), path, text);
			}
		}
	}
}
