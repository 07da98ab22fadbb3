/*
 * Shows one level in the lobby. Init binds a Level, fills in the title, answer counts and preview
 * image, then reads saved progress to choose the Complete or Incomplete image state. Play and
 * Replay each log an analytics event, and Replay also clears progress. Both then switch to the
 * level screen and pass the level to LevelController.
 */
using UnityEngine;
using UnityEngine.UI;
using FenleZo.UItools;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.UI.Actors
{
	public class LevelContainer : MonoBehaviour 
	{
		/// <summary>
		/// Set by Init, which must run before any other method reads it.
		/// </summary>
		private Level level;

		private const string STATE_COMPLETE = "Complete";
		private const string STATE_INCOMPLETE = "Incomplete";

		public LocalizedText levelLocalizedText;
		public Text incompleteAnswersText;
		public Text completeAnswersText;
		public UIStateItem imageStateItem;
		public UIStateItemMirror imageStateItemMirror;
		public Image levelPreviewImage;

		void Start() 
		{
			
		}

		public void Init(Level level)
		{
			// Both state items are initialised with false before UpdateState sets the image state.
			imageStateItem.Init(false);
			imageStateItemMirror.Init(false);

			this.level = level;
			UpdateUI();
			UpdateState();
		}

		private void UpdateUI()
		{
			// The level id fills the first parameter, so id 7 puts "7" into the title before it is
			// refreshed.
			levelLocalizedText.parameters[0] = level.Id.ToString();
			levelLocalizedText.UpdateTexts();

			// Shows the total over the total, such as 5/5, for the finished view. The incomplete
			// text instead shows solved over total, such as 2/5.
			completeAnswersText.text = level.AnswersCount  + "/" +  level.AnswersCount;

			levelPreviewImage.overrideSprite = level.ImagePreviewSprite;
		}

		private void UpdateSolvedAnswers()
		{
			incompleteAnswersText.text = level.SolvedAnswersCount  + "/" + level.AnswersCount;
		}

		public void UpdateState()
		{
			// Reloads saved progress on every call, so the counts and state include answers found
			// since the last update.
			level.LoadProgress();
			UpdateSolvedAnswers();

			if(level.IsAllAnswersSolved)
			{
				imageStateItem.SetState(STATE_COMPLETE);
			}
			else
			{
				imageStateItem.SetState(STATE_INCOMPLETE);
			}
		}

		public void PlayLevel()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__PLAY_LEVEL, AnalyticsMediator.EVENT_PARAM__LEVEL, level.Id);
			OpenLevel();
		}

		public void ReplayLevel()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__REPLAY_LEVEL, AnalyticsMediator.EVENT_PARAM__LEVEL, level.Id);
			// Progress is cleared before the level opens, so it starts with no answers found.
			level.ResetProgress();
			OpenLevel();
		}

		private void OpenLevel()
		{
			Screens.Instance.SetScreenLevel();
			LevelController.Instance.LoadLevel(level);
		}
	}
}
