/*
 * Runs one round of a two-image puzzle. LoadLevel puts a Level's sprite into two image areas and
 * lays one AnswerZone per answer over each area, placed by the level's normalized answer
 * rectangles. A found zone calls back AnswerFound, which stores progress on the Level, reveals
 * that answer in both areas, updates the counters, may grant a hint, and after the last answer
 * runs LevelComplete. The isLevelJustCompleted flag set there tells Next which analytics event to
 * log, and lets the next LoadLevel show a rate-us popup, a more-games popup or a rewarded video
 * before the flag is cleared. Hints are spent through UseHint and refilled through rewarded
 * videos, and a pinch gesture scales both image areas together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;
using FenleZo.UItools;
using TouchScript.Gestures;

namespace FenleZo.FindDiff.UI.Actors
{
	[DisallowMultipleComponent]
	[SelectionBase]
	public class LevelController : Singleton<LevelController>
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		Level level;

		/// <summary>
		/// First image area: shows the level's ImageSprite, and its game object parents the first
		/// set of answer zones.
		/// </summary>
		public Image image;
		/// <summary>
		/// Second image area: shows the same ImageSprite as image and parents the second set of
		/// answer zones.
		/// </summary>
		public Image answers;
		/// <summary>
		/// Shows the level's AnswersSprite, set separately from the two ImageSprite areas.
		/// </summary>
		public Image answersLayer;

		[Space(10)]
		public GameObject answerZonePrefab;

		/// <summary>
		/// Content objects whose RectTransform scale is the zoom level and whose AspectRatioFitter
		/// is refreshed by ResetZoom.
		/// </summary>
		public GameObject imageArea1Content;
		public GameObject imageArea2Content;

		public ScrollRect imageArea1ScrollRect;
		public ScrollRect imageArea2ScrollRect;

		/// <summary>
		/// Taken from this object in Awake and restarted by WrongAnswer.
		/// </summary>
		AudioSource wrongAnswerAudioSource;

		/////////////////////////////////////////////////////////////////////////////////////////
		[Space(10)]
		public Text answersText;
		public Text hintsText;

		[Space(10)]
		public GameObject answersCounterAnimations;
		/// <summary>
		/// Shows the solved count inside answersCounterAnimations, which AnswerFound restarts for
		/// each find.
		/// </summary>
		public Text currentAnswersText;

		[Space(5)]
		public GameObject hintsRewardAnimations;
		public Text hintsRewardText;

		/// <summary>
		/// Switched between the HINTS_NO_REWARD and HINTS_AWAILABLE_REWARD states by the hint and
		/// video code below.
		/// </summary>
		public UIStateItem hintsStateItem;

		[Space(10)]
		public RectTransform body;
		public RectTransform bodyNoHeader;
		public RectTransform bodyWithHeader;

		/// <summary>
		/// State names passed to hintsStateItem.SetState.
		/// </summary>
		const string HINTS_NO_REWARD = "No hints reward";
		const string HINTS_AWAILABLE_REWARD = "Available hints reward";

		/////////////////////////////////////////////////////////////////////////////////////////
		List<GameObject> answerZonesArea1;
		/// <summary>
		/// Both zone lists are indexed by answer id, so index i in each list belongs to the same
		/// answer. Both are null after CleanAnswersZones until CreateAnswersZones runs again.
		/// </summary>
		List<GameObject> answerZonesArea2;

		/// <summary>
		/// Cached in Awake; the area-1 scale is also read back as the current zoom in
		/// TransformGestureEvent.
		/// </summary>
		RectTransform imageArea1ContentRectTransform;
		RectTransform imageArea2ContentRectTransform;

		AspectRatioFitter imageArea1ContentAspectRatioFitter;
		AspectRatioFitter imageArea2ContentAspectRatioFitter;

		/// <summary>
		/// Set by LevelComplete and read by Next and CheckLevelLoadActions; LoadLevel clears it
		/// only after those load actions have run.
		/// </summary>
		bool isLevelJustCompleted = false;

		/// <summary>
		/// The level-complete particle that is alive now, or null; it is never more than one at a
		/// time.
		/// </summary>
		GameObject levelDoneParticle;

		/// <summary>
		/// Upper bound for gesture zoom; the lower bound is fixed at 1.
		/// </summary>
		[Space(10)]
		public float zoomMax = 2;

		TransformGesture gesture;

		/// <summary>
		/// Last answer id a hint pointed at, fed back into GetNextAnswerHint; each load resets it
		/// to -1.
		/// </summary>
		int lastAnswerHintId;

		/////////////////////////////////////////////////////////////////////////////////////////
		void Awake()
		{
			// Fetched here so that OnEnable, which Unity runs after Awake, can subscribe to the
			// gesture.
			gesture = this.GetComponent<TransformGesture>();

			wrongAnswerAudioSource = this.GetComponent<AudioSource>();

			imageArea1ContentRectTransform = imageArea1Content.GetComponent<RectTransform>();
			imageArea2ContentRectTransform = imageArea2Content.GetComponent<RectTransform>();

			imageArea1ContentAspectRatioFitter = imageArea1Content.GetComponent<AspectRatioFitter>();
			imageArea2ContentAspectRatioFitter = imageArea2Content.GetComponent<AspectRatioFitter>();

			// The header layout is applied once, when the component wakes.
			SetBodySize();
		}

		void Update()
		{
			// IsVisible stays true for a short delay after a popup is closed with Escape, so the
			// key press that closed it does not also send the player to the lobby.
			if (PopupAvailableHintsRewardController.Instance.IsVisible)
			{
				return;
			}

			if (PopupRateUsController.Instance.IsVisible)
			{
				return;
			}

			if (PopupMoreGamesController.Instance.IsVisible)
			{
				return;
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ToLobby();
			}
		}

		/// <summary>
		/// Copies only the anchors from a template rect, picked by the theme's addHeaderSpace flag;
		/// offsets are left as they are.
		/// </summary>
		void SetBodySize()
		{
			if (User.Instance.themeConfig.addHeaderSpace)
			{
				body.anchorMin = bodyWithHeader.anchorMin;
				body.anchorMax = bodyWithHeader.anchorMax;
			}
			else
			{
				body.anchorMin = bodyNoHeader.anchorMin;
				body.anchorMax = bodyNoHeader.anchorMax;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void LoadLevel(Level level)
		{
			// The zoom is reset first so each level starts unscaled.
			ResetZoom();

			// The old level is unloaded and its zones destroyed only when a level was loaded
			// before, because the zone lists exist only after an earlier load.
			if (this.level != null)
			{
				this.level.Unload();

				CleanAnswersZones();
			}

			HideLevelCompleteEffects();

			this.level = level;
			// Load must come before the sprite, answer and progress reads below.
			this.level.Load();

			image.overrideSprite = level.ImageSprite;
			answers.overrideSprite = level.ImageSprite;
			answersLayer.overrideSprite = level.AnswersSprite;

			// ShowSolvedAnswers indexes the zone lists just built, so it must run after
			// CreateAnswersZones; it reveals progress restored by Load.
			CreateAnswersZones();
			ShowSolvedAnswers();

			UpdateUI();

			// Reward popups and counter animations from the previous level are switched off, and
			// the hint button returns to its no-reward state.
			HideHintsReward();
			answersCounterAnimations.SetActive(false);

			hintsStateItem.SetState(HINTS_NO_REWARD);

			// With no hints left, a rewarded video starts loading; RewardedVideoIsReady then
			// switches the hint button to the reward state.
			if (!User.Instance.HasHints)
			{
				LoadRewardedVideo();
			}

			// Removing the handler before adding it keeps a single subscription, even when
			// OnEnable has already added one.
			gesture = this.GetComponent<TransformGesture>();

			gesture.Transformed -= TransformGestureEvent;
			gesture.Transformed += TransformGestureEvent;

			lastAnswerHintId = -1;

			// Runs before isLevelJustCompleted is cleared, since every branch of it needs the flag
			// to still be true.
			CheckLevelLoadActions();

			isLevelJustCompleted = false;

			Ads.Instance.HideBanner();
			Ads.Instance.ShowBanner();
		}

		/// <summary>
		/// Shows at most one action after a completed level, in priority order: rate-us, then more
		/// games, then a rewarded video. For example, when rate-us is due, the other two wait for a
		/// later completed level. With the flag false, nothing happens.
		/// </summary>
		void CheckLevelLoadActions()
		{
			if (User.Instance.gameConfig.HasRateUs && isLevelJustCompleted && User.Instance.IsTimeToRateUs)
			{
				PopupRateUsController.Instance.Show();
				return;
			}

			if (isLevelJustCompleted && User.Instance.IsTimeToCheckGames)
			{
				PopupMoreGamesController.Instance.Show();
				// The more-games and ad branches flush their own interval here; the rate-us branch
				// does not flush anything in this method.
				User.Instance.FlushCheckGamesInterval();
				return;
			}

			if (isLevelJustCompleted && Ads.Instance.IsRewardedVideoLoaded && User.Instance.IsTimeToShowLevelAd)
			{
				Ads.Instance.ShowRewardedVideo();
				User.Instance.FlushLevelAdInterval();
				return;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void CreateAnswersZones()
		{
			answerZonesArea1 = new List<GameObject>();
			answerZonesArea2 = new List<GameObject>();

			// Two zones are made for each answer id, one per image area, sharing the same id.
			for (int i = 0; i < level.AnswersCount; i++)
			{
				GameObject answerZonesArea1GameObject = AddAnswerZone(i, image.gameObject);
				answerZonesArea1.Add(answerZonesArea1GameObject);

				GameObject answerZonesArea2GameObject = AddAnswerZone(i, answers.gameObject);
				answerZonesArea2.Add(answerZonesArea2GameObject);
			}

			UpdateAnswersZonesPositions();
		}

		/// <summary>
		/// Instantiates a zone and gives it its answer id and the AnswerFound callback before it is
		/// parented like the prefab under parentGameObject.
		/// </summary>
		GameObject AddAnswerZone(int answerId, GameObject parentGameObject)
		{
			GameObject gameObject = Instantiate(answerZonePrefab);

			AnswerZone answerZone = gameObject.GetComponent<AnswerZone>();
			answerZone.Init(answerId);
			answerZone.AnswerFoundCallback = AnswerFound;

			UIHelpers.SetObjectInfoFromPrefab(gameObject, answerZonePrefab, parentGameObject);

			return gameObject;
		}

		/// <summary>
		/// Public, so it can be re-run from outside. It does nothing while no zones exist: before
		/// the first load, after CleanAnswersZones, or for a level with zero answers.
		/// </summary>
		public void UpdateAnswersZonesPositions()
		{
			if (answerZonesArea1 == null || answerZonesArea1.Count == 0)
			{
				return;
			}

			if (answerZonesArea2 == null || answerZonesArea2.Count == 0)
			{
				return;
			}

			for (int i = 0; i < level.AnswersCount; i++)
			{
				UpdateAnswersZonesPosition(i, answerZonesArea1[i]);
				UpdateAnswersZonesPosition(i, answerZonesArea2[i]);
			}
		}

		/// <summary>
		/// The answer's Vector4 holds (xMin, yMin, xMax, yMax) as parent-relative anchors. For
		/// example, (0.1, 0.2, 0.3, 0.5) covers 20% of the width and 30% of the height, starting
		/// 10% and 20% in. Zero offsets make the zone match its anchors exactly.
		/// </summary>
		void UpdateAnswersZonesPosition(int answerId, GameObject answerZoneArea)
		{
			Vector4 position = level.Answers[answerId];

			RectTransform rectTransform = answerZoneArea.GetComponent<RectTransform>();
			rectTransform.anchorMin = new Vector2(position.x, position.y);
			rectTransform.anchorMax = new Vector2(position.z, position.w);
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
		}

		/// <summary>
		/// Destroys both zone sets and nulls the lists, which makes UpdateAnswersZonesPositions
		/// return early until new zones exist.
		/// </summary>
		void CleanAnswersZones()
		{
			foreach (var answerZone in answerZonesArea1)
			{
				Destroy(answerZone);
			}

			foreach (var answerZone in answerZonesArea2)
			{
				Destroy(answerZone);
			}

			answerZonesArea1 = null;
			answerZonesArea2 = null;
		}

		/// <summary>
		/// Hides every zone first, so a level whose progress was reset loses its revealed answers,
		/// and then reveals each solved id in both areas. Solved ids must lie within 0 to
		/// AnswersCount - 1.
		/// </summary>
		void ShowSolvedAnswers()
		{
			for (int i = 0; i < level.AnswersCount; i++)
			{
				answerZonesArea1[i].GetComponent<AnswerZone>().HideAnswer();
				answerZonesArea2[i].GetComponent<AnswerZone>().HideAnswer();
			}

			foreach (int solvedAnswerId in level.SolvedAnswers)
			{
				answerZonesArea1[solvedAnswerId].GetComponent<AnswerZone>().ShowAnswer();
				answerZonesArea2[solvedAnswerId].GetComponent<AnswerZone>().ShowAnswer();
			}
		}

		void AnswerFound(int answerId)
		{
			// The logged code packs level and answer together: level 7, answer 3 gives 703.
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__FOUND_ANSWER, AnalyticsMediator.EVENT_PARAM__ANSWER_CODE, level.Id * 100 + answerId);

			level.MarkAnswerAsSolved(answerId);

			answerZonesArea1[answerId].GetComponent<AnswerZone>().ShowAnswer();
			answerZonesArea2[answerId].GetComponent<AnswerZone>().ShowAnswer();

			// The counter animation object is switched off and back on so that its animations
			// start again for each answer found.
			answersCounterAnimations.SetActive(false);
			currentAnswersText.text = level.SolvedAnswersCount.ToString();
			answersCounterAnimations.SetActive(true);

			UpdateUI();

			// Checked after UpdateUI; RewardHint refreshes the UI again after adding the hint.
			if (level.IsAnswerRewarded(answerId))
			{
				RewardHint();
			}

			if (level.IsAllAnswersSolved)
			{
				LevelComplete();
			}
		}

		/// <summary>
		/// Grants one hint, shows "+1" and refreshes the hint count.
		/// </summary>
		void RewardHint()
		{
			User.Instance.AddHint(1);
			ShowHintsReward(1);

			UpdateUI();
		}

		/// <summary>
		/// Logs completion, shows the effects and updates the all-levels record. It starts
		/// preloading a rewarded video with no callback, and sets the flag last so the next
		/// LoadLevel can act on it.
		/// </summary>
		void LevelComplete()
		{
			AnalyticsMediator.Instance.LogScreen(AnalyticsMediator.SCREEN_LEVEL_HOORAY);
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__LEVEL_COMPLETE, AnalyticsMediator.EVENT_PARAM__LEVEL, level.Id);

			UpdateUI();

			ShowLevelCompleteEffects();

			CheckIfAllLevelsComplete();

			User.Instance.TickLevelComplete();
			StartCoroutine(Ads.Instance.LoadRewardedVideo());

			isLevelJustCompleted = true;
		}

		/// <summary>
		/// Skipped once the all-levels record is set. Otherwise it scans LobbyController's levels,
		/// so the lobby must have built them already.
		/// </summary>
		void CheckIfAllLevelsComplete()
		{
			if (User.Instance.AlreadyCompletedAllLevels)
			{
				return;
			}

			// Every level must be fully solved; any unsolved level stops the scan. Progress is read
			// again, since levels opened by Next are solved through other Level objects.
			bool isComplete = true;
			foreach (Level level in LobbyController.Instance.Levels)
			{
				level.LoadProgress();
				if (!level.IsAllAnswersSolved)
				{
					isComplete = false;
					break;
				}
			}

			if (isComplete)
			{
				User.Instance.SetAllLevelsComplete();
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void WrongAnswer()
		{
			if (Sound.Instance.IsSoundOn)
			{
				wrongAnswerAudioSource.Stop();
				wrongAnswerAudioSource.Play();
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void ShowLevelCompleteEffects()
		{
			// An effect that is still alive is removed first, so only one exists at a time.
			if (levelDoneParticle != null)
			{
				HideLevelCompleteEffects();
			}

			levelDoneParticle = Instantiate(User.Instance.gameConfig.levelDoneParticlePrefab);

			// Parented under the root object found by the name "/Dynamic Objects", not under this
			// controller.
			UIHelpers.SetObjectInfoFromPrefab(levelDoneParticle, User.Instance.gameConfig.levelDoneParticlePrefab, GameObject.Find("/Dynamic Objects"));
		}

		void HideLevelCompleteEffects()
		{
			if (levelDoneParticle != null)
			{
				ParticleDestroyer particleDestroyer = levelDoneParticle.GetComponent<ParticleDestroyer>();

				// Destruction is handed to the particle's ParticleDestroyer with a zero delay, and
				// the reference is dropped at once.
				particleDestroyer.ScheduleDestroy(0);
				levelDoneParticle = null;
			}
		}

		void ShowHintsReward(int count)
		{
			// Hiding first means re-activation restarts the reward animation when rewards come one
			// after another.
			HideHintsReward();

			hintsRewardText.text = "+" + count.ToString();

			hintsRewardAnimations.SetActive(true);
		}

		void HideHintsReward()
		{
			hintsRewardAnimations.SetActive(false);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void UpdateUI()
		{
			answersText.text = level.SolvedAnswersCount.ToString() + "/" + level.AnswersCount.ToString();
			hintsText.text = User.Instance.Hints.ToString();

			if (User.Instance.Hints > 0)
			{
				hintsStateItem.SetState(HINTS_NO_REWARD);
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void ToLobby()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__BACK_TO_LOBBY);

			HideLevelCompleteEffects();

			if (level != null)
			{
				level.Unload();
			}

			Screens.Instance.SetScreenLobby();
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void Next()
		{
			if (isLevelJustCompleted)
			{
				AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__PLAY_NEXT_LEVEL, AnalyticsMediator.EVENT_PARAM__LEVEL, level?.Id ?? 0);
			}
			else
			{
				AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__SKIP_TO_THE_NEXT_LEVEL, AnalyticsMediator.EVENT_PARAM__LEVEL, level?.Id ?? 0);
			}

			int nextLevelId = (level == null)
							? 1
							: level.Id + 1;

			if (nextLevelId > User.Instance.gameConfig.levelsCount)
			{
				Application.OpenURL(User.Instance.gameConfig.MoreGamesUrl);
				return;
			}

			LoadLevel(new Level(nextLevelId));
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void UseHint()
		{
			if (!User.Instance.HasHints)
			{
				LoadRewardedVideo();
				return;
			}

			if (level.IsAllAnswersSolved)
			{
				return;
			}

			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__USE_HINT, AnalyticsMediator.EVENT_PARAM__LEFT_HINTS, User.Instance.Hints);

			User.Instance.UseHint();
			UpdateUI();

			ResetZoom();
			ShowHint();

			if (!User.Instance.HasHints)
			{
				LoadRewardedVideo();
			}
		}

		/// <summary>
		/// Passes the previous hint id so the Level can choose the next answer to point at. The
		/// hint particle is attached to that answer's zone in the first image area only, and
		/// removed after hintParticleDuration.
		/// </summary>
		void ShowHint()
		{
			lastAnswerHintId = level.GetNextAnswerHint(lastAnswerHintId);

			GameObject parent = answerZonesArea1[lastAnswerHintId];

			GameObject particle = Instantiate(User.Instance.gameConfig.hintParticlePrefab);

			UIHelpers.SetObjectInfoFromPrefab(particle, User.Instance.gameConfig.hintParticlePrefab, parent);

			ParticleDestroyer particleDestroyer = particle.GetComponent<ParticleDestroyer>();

			particleDestroyer.LaunchAndScheduleDestroy(User.Instance.gameConfig.hintParticleDuration);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void ShowAvailableHintsReward()
		{
			AnalyticsMediator.Instance.LogScreen(AnalyticsMediator.SCREEN_POPUP_AVAILABLE_HINTS_REWARD);
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LEVEL, AnalyticsMediator.EVENT_ACTION__HINT_REWARD_CLICK, AnalyticsMediator.EVENT_PARAM__LEVEL, level.Id);

			PopupAvailableHintsRewardController.Instance.Show(RewardedVideoWatched);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void LoadRewardedVideo()
		{
			// The load runs as a coroutine on this component, and RewardedVideoIsReady is its
			// completion callback.
			StartCoroutine(Ads.Instance.LoadRewardedVideo(RewardedVideoIsReady));
		}

		void RewardedVideoIsReady()
		{
			hintsStateItem.SetState(HINTS_AWAILABLE_REWARD);
		}
	
		/// <summary>
		/// Adds the configured number of hints, shows it as "+N" and turns the hint button back to
		/// its no-reward state.
		/// </summary>
		void RewardedVideoWatched()
		{
			User.Instance.AddHint(User.Instance.gameConfig.adVideoHintsReward);
			ShowHintsReward(User.Instance.gameConfig.adVideoHintsReward);
			UpdateUI();

			hintsStateItem.SetState(HINTS_NO_REWARD);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void OnEnable()
		{
			if (gesture == null)
			{
				return;
			}

			gesture.Transformed += TransformGestureEvent;
		}

		void OnDisable()
		{
			if (gesture == null)
			{
				return;
			}

			gesture.Transformed -= TransformGestureEvent;
		}

		/// <summary>
		/// Treats the area-1 scale as the current zoom and adds the gesture's scale change minus 1.
		/// For example, zoom 1.5 with DeltaScale 1.1 gives 1.6. The result is clamped to the range
		/// 1 to zoomMax and applied to both areas.
		/// </summary>
		void TransformGestureEvent(object sender, EventArgs e)
		{
			float zoom = imageArea1ContentRectTransform.localScale.x;

			zoom = zoom + gesture.DeltaScale - 1;

			if (zoom < 1)
			{
				zoom = 1;
			}

			if (zoom > zoomMax)
			{
				zoom = zoomMax;
			}

			imageArea1ContentRectTransform.localScale = Vector3.one * zoom;
			imageArea2ContentRectTransform.localScale = Vector3.one * zoom;

			// Reaching the minimum also runs ResetZoom, so the aspect fitters size the content
			// again.
			if (zoom == 1)
			{
				ResetZoom();
			}
		}

		/// <summary>
		/// Switching each AspectRatioFitter off and back on makes it apply its sizing again after
		/// the scale goes back to 1.
		/// </summary>
		public void ResetZoom()
		{
			imageArea1ContentRectTransform.localScale = Vector3.one;
			imageArea1ContentAspectRatioFitter.enabled = false;
			imageArea1ContentAspectRatioFitter.enabled = true;

			imageArea2ContentRectTransform.localScale = Vector3.one;
			imageArea2ContentAspectRatioFitter.enabled = false;
			imageArea2ContentAspectRatioFitter.enabled = true;
		}

		/// <summary>
		/// Sets both areas directly, without the 1 to zoomMax clamp that the gesture path applies.
		/// </summary>
		public void SetZoom(float zoom)
		{
			imageArea1ContentRectTransform.localScale = Vector3.one * zoom;
			imageArea2ContentRectTransform.localScale = Vector3.one * zoom;
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void Replay()
		{
			Debug.LogWarning("FIXME: THERE IS SHOULD NOT BE REPLAY HERE IN PRODUCTION");
			level.ResetProgress();

			Debug.LogWarning("FIXME: Adding max hints to user");
			User.Instance.AddHint(User.Instance.gameConfig.hintsLimit);

			ShowSolvedAnswers();
			UpdateUI();
		}
	}
}
