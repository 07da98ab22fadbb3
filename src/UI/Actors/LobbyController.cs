/*
 * Builds the lobby: one Level and one LevelContainer for each configured level, parented under
 * levelsContainerParent, with a more-games button added after them. Levels is read by
 * LevelController when it checks whether every level is solved, so it is filled only after this
 * component's Start has run. Escape quits the application, and a state item both shows and sets
 * the sound setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;
using FenleZo.UItools;

namespace FenleZo.FindDiff.UI.Actors
{
	[DisallowMultipleComponent]
	[SelectionBase]
	public class LobbyController : Singleton<LobbyController>
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		List<LevelContainer> levelContainers;

		/// <summary>
		/// Holds Level objects with ids from 1 to levelsCount, so level id n is at index n - 1.
		/// </summary>
		List<Level> levels;
		public List<Level> Levels { get {return levels;} }

		/////////////////////////////////////////////////////////////////////////////////////////
		public GameObject levelContainerPrefab;
		public GameObject levelsContainerParent;

		[Space(10)]
		public GameObject moreGamesPrefab;

		[Space(10)]
		public UIStateItem soundControlStateItem;

		/////////////////////////////////////////////////////////////////////////////////////////
		void Start()
		{
			Singleton<LobbyController>.InitSingleton();

			Init();
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void Init()
		{
			CreateLevels();
			UpdateLevelsInfo();
			SetSound();
			AddMoreGamesButton();
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		void CreateLevels()
		{
			levels = new List<Level>();
			levelContainers = new List<LevelContainer>();

			// Ids start at 1; for example, levelsCount 3 creates levels 1, 2 and 3, each with its
			// own container.
			for (int i = 1; i <= User.Instance.gameConfig.levelsCount; i++)
			{
				GameObject gameObject = Instantiate(levelContainerPrefab);

				Level level = new Level(i);
				levels.Add(level);

				LevelContainer levelContainer = gameObject.GetComponent<LevelContainer>();
				levelContainer.Init(level);

				UIHelpers.SetObjectInfoFromPrefab(gameObject, levelContainerPrefab, levelsContainerParent);
				levelContainers.Add(levelContainer);
			}
		}

		/// <summary>
		/// Public, so containers can redraw their state after progress changes elsewhere.
		/// </summary>
		public void UpdateLevelsInfo()
		{
			foreach (LevelContainer levelContainer in levelContainers)
			{
				levelContainer.UpdateState();
			}
		}

		void SetSound()
		{
			if (Sound.Instance.IsSoundOff)
			{
				// The starting state comes from the current sound setting. The listener is
				// attached only afterwards, so setting this state does not call
				// OnSoundSettingsChange.
				soundControlStateItem.SetStateInactive(false);
			}
			else
			{
				soundControlStateItem.SetStateActive(false);
			}

			soundControlStateItem.OnStateChange.AddListener(OnSoundSettingsChange);
		}

		void OnSoundSettingsChange()
		{
			// Any state other than "active" turns sound off.
			if (soundControlStateItem.CurrentState == "active")
			{
				Sound.Instance.SoundOn();
			}
			else
			{
				Sound.Instance.SoundOff();
			}
		}

		void AddMoreGamesButton()
		{
			GameObject gameObject = Instantiate(moreGamesPrefab);

			UIHelpers.SetObjectInfoFromPrefab(gameObject, moreGamesPrefab, levelsContainerParent);
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		public void SolveAll()
		{
			foreach (Level level in levels)
			{
				for (int i = 0; i < level.AnswersCount; i++)
				{
					level.MarkAnswerAsSolved(i);
				}
			}

			UpdateLevelsInfo();

			User.Instance.ResetAllLevelsComplete();
		}
	}
}
