/*
 * Sends screen views and events to both Google Analytics and Unity Analytics, and puts the game
 * config's AnalyticsPrefix in front of each name first. The names are plain string constants
 * grouped as screens, event categories, event actions and parameter keys. LogEvent prefixes the
 * category and the action but leaves the label as given.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenleZo.FindDiff.Model.Manager {
	public class AnalyticsMediator : Singleton<AnalyticsMediator> {
		/// <summary>
		/// Screen names; each one except Level.Hooray equals one of the event category strings
		/// below.
		/// </summary>
		public const string SCREEN_LOBBY 				       = "Lobby";
		public const string SCREEN_LEVEL 				       = "Level";
		public const string SCREEN_LEVEL_HOORAY			               = "Level.Hooray";
		public const string SCREEN_POPUP_AVAILABLE_HINTS_REWARD = "Popup.AvailableHintsReward";
		public const string SCREEN_POPUP_RATE_US                = "Popup.RateUs";
		public const string SCREEN_POPUP_MORE_GAMES             = "Popup.MoreGames";

		public const string EVENT_CATEGORY__LOBBY 				          = "Lobby";
		public const string EVENT_CATEGORY__LEVEL 				          = "Level";
		public const string EVENT_CATEGORY__AVAILABLE_HINTS_REWARD 		  = "Popup.AvailableHintsReward";
		public const string EVENT_CATEGORY__RATE_US                       = "Popup.RateUs";
		public const string EVENT_CATEGORY__MORE_GAMES                    = "Popup.MoreGames";

		public const string EVENT_ACTION__FIRST_RUN				        = "FirstRun";
		public const string EVENT_ACTION__SOUND_ON				        = "SoundOn";
		public const string EVENT_ACTION__SOUND_OFF				        = "SoundOff";
		public const string EVENT_ACTION__MORE_GAMES_PLUS               = "MoreGames.Plus";
		public const string EVENT_ACTION__MORE_GAMES_LOGO               = "MoreGames.Logo";
		public const string EVENT_ACTION__PLAY_LEVEL				    = "PlayLevel";
		public const string EVENT_ACTION__REPLAY_LEVEL			        = "ReplayLevel";
		public const string EVENT_ACTION__SKIP_TO_THE_NEXT_LEVEL        = "SkipToTheNextLevel";
		public const string EVENT_ACTION__USE_HINT				        = "UseHint";
		public const string EVENT_ACTION__LEVEL_COMPLETE 	                = "LevelComplete";
		public const string EVENT_ACTION__PLAY_NEXT_LEVEL		        = "PlayNextLevel";
		public const string EVENT_ACTION__BACK_TO_LOBBY			        = "BackToLobby";
		public const string EVENT_ACTION__FOUND_ANSWER                  = "FoundAnswer";
		public const string EVENT_ACTION__HINT_REWARD_CLICK             = "HintRewardClick";
		public const string EVENT_ACTION__ALL_LEVELS_COMPLETE           = "AllLevelsComplete";
		public const string EVENT_ACTION__YES                           = "Yes";
		public const string EVENT_ACTION__NO                            = "No";
		public const string EVENT_ACTION__WATCHED                       = "Watched";
		public const string EVENT_ACTION__SKIPPED                       = "Skipped";
		public const string EVENT_ACTION__FAILED                        = "Failed";
		public const string EVENT_ACTION__MAYBE_LATER                   = "MaybeLater";

		/// <summary>
		/// When one of these is passed to LogEvent as eventValueLabel, it becomes the Google
		/// Analytics event label and the name of the single Unity Analytics parameter.
		/// </summary>
		public const string EVENT_PARAM__LEVEL= "levelId";
		public const string EVENT_PARAM__LEFT_HINTS= "leftHints";
		public const string EVENT_PARAM__ANSWER_CODE= "answerCode";
		private void Start() {
			
		}
		
		public void LogScreen(string screenName) {
			
			// With the prefix P, the screen Level is logged as PLevel to both services.
			screenName = Singleton<User>.Instance.gameConfig.AnalyticsPrefix + screenName; //add game prefix
			GoogleAnalyticsV4.instance.LogScreen(screenName);
			UnityEngine.Analytics.Analytics.CustomEvent(screenName);
		}
		
		/// <summary>
		/// Unity Analytics receives the category and action joined by '&gt;': prefix P, category
		/// Level and action UseHint give PLevel&gt;PUseHint. Without a label, eventValue is not
		/// sent at all.
		/// </summary>
		public void LogEvent(string eventCategory, string eventAction, string eventValueLabel = null, long eventValue = 0) {
			eventCategory = Singleton<User>.Instance.gameConfig.AnalyticsPrefix + eventCategory; //add game prefix
			eventAction = Singleton<User>.Instance.gameConfig.AnalyticsPrefix + eventAction; //add game prefix

			if(eventValueLabel == null) {
				GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction));
				UnityEngine.Analytics.Analytics.CustomEvent(eventCategory + ">" + eventAction);
			} else {
				// With a label, Google Analytics gets it as the event label and eventValue as the
				// value, and Unity Analytics gets a one-entry dictionary mapping the label to
				// eventValue.
				GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction).SetEventLabel(eventValueLabel).SetEventValue(eventValue));
				string analyticsAction = eventCategory + ">" + eventAction;
				Dictionary<string, object> analyticsParams = new Dictionary<string, object> {
					{eventValueLabel, eventValue}
				};
				UnityEngine.Analytics.Analytics.CustomEvent(analyticsAction, analyticsParams);
			}
		}
	}
}
