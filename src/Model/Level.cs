/*
 * Holds one puzzle level: its answer areas come from a JSON text asset, its solved and rewarded
 * answer ids are kept in PlayerPrefs-backed strings, and its sprites are loaded from Resources.
 * The constructor loads the config, the saved progress and the preview sprite. The full image and
 * answer sprites are loaded only by Load and released by Unload. Rewarded ids are drawn at random
 * whenever storage holds fewer than the configured hint reward, which needs a User object in the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenleZo.FindDiff.Model {
	public class Level {
		private int id;
		private bool isLoadError;
		/// <summary>
		/// One Vector4 per answer; an answer id is its index in this list.
		/// </summary>
		private List<Vector4> answers;
		private List<int> solvedAnswers;
		private StorageValueString solvedAnswersStorage;
		private List<int> rewardedAnswers;
		private StorageValueString rewardedAnswersStorage;
		private Sprite imageSprite;
		private Sprite imagePreviewSprite;
		private Sprite answersSprite;
		
		
		public Level(int id) {
			this.id = id;
			Init();
		}

		private string DS {
			get { return "/"; }
		}
		
		public int Id {
            get { return id; }
        }
		
		public bool IsLoadError {
			get { return isLoadError; }
		}

		public List<Vector4> Answers {
            get { return answers; }
        }

        public int AnswersCount {
            get { return answers.Count; }
        }

		private string AnswersConfigPath {
			get { return "Levels" + DS + id.ToString() + DS + "answersConfig"; }
		}

		private string AnswersConfigFullPath {
			get { return Application.dataPath + DS + "FindDiff" + DS + "Resources" + DS + AnswersConfigPath + ".json"; }

		}

		public List<int> SolvedAnswers {
            get { return solvedAnswers; }
        }

        public int SolvedAnswersCount {
            get { return solvedAnswers.Count; }
        }

		/// <summary>
		/// With the prefix StorageValue adds, level 3 stores under fenlezo.finddiff.solvedAnswers3.
		/// </summary>
		private string SolvedAnswersStorageKey {
			get { return "solvedAnswers" + id; }
		}

        /// <summary>
        /// True for a level with no answers, including one whose config failed to load.
        /// </summary>
        public bool IsAllAnswersSolved {
            get { return SolvedAnswersCount >= AnswersCount; }
        }

        public List<int> RewardedAnswers {
            get { return rewardedAnswers; }
        }

        private string RewardedAnswersStorageKey {
            get { return "rewardedAnswers" + id; }
        }
		
		public Sprite ImageSprite {
            get { return imageSprite; }
        }
		
        private string ImageSpritePath {
			get { return "Levels" + DS + id.ToString() + DS + "image"; }
		}

		public Sprite ImagePreviewSprite {
			get { return imagePreviewSprite; }
        }

		private string ImagePreviewSpritePath {
			get { return "Levels" + DS + id.ToString() + DS + "preview"; }
		}

		public Sprite AnswersSprite {
            get { return answersSprite; }
        }

        private string AnswersSpritePath {
			get { return "Levels" + DS + id.ToString() + DS + "answers"; }
		}

		private void Init() {
			solvedAnswersStorage = new StorageValueString(SolvedAnswersStorageKey);
			rewardedAnswersStorage = new StorageValueString(RewardedAnswersStorageKey);
			LoadConfig(); //asset
			LoadProgress(); //storage
            LoadPreviewImages();
		}
		
		public void Load() {
			LoadImages(); //asset
		}
		
		public void Unload() {
			UnloadImages();
		}

		/// <summary>
		/// A missing asset flags a load error and leaves an empty answers list, and a config that
		/// deserializes to null also yields an empty list, so AnswersCount never meets a null list.
		/// </summary>
		public void LoadConfig() { //load from asset
			answers = null;
			TextAsset answersConfigAsset = Resources.Load(AnswersConfigPath) as TextAsset;
			if (answersConfigAsset == null) {
				isLoadError = true;
			}
			if(!isLoadError) {
				answers = JsonConvert.DeserializeObject<List<Vector4>>(answersConfigAsset.text);
			}
			if(answers == null) {
				answers = new List<Vector4>();
			}

            Resources.UnloadAsset(answersConfigAsset);
		}

		/// <summary>
		/// Reset rereads each entry from PlayerPrefs before parsing, which drops any cached copy;
		/// if nothing parses, an empty solved list is used.
		/// </summary>
		public void LoadProgress() { //load from storage
			solvedAnswersStorage.Reset();
			solvedAnswers = JsonConvert.DeserializeObject<List<int>>(solvedAnswersStorage.value);
			if(solvedAnswers == null) {
				solvedAnswers = new List<int>();
			}

			rewardedAnswersStorage.Reset();
			rewardedAnswers = JsonConvert.DeserializeObject<List<int>>(rewardedAnswersStorage.value);
            // Rewarded ids are redrawn when nothing parses from storage or the stored list is
            // shorter than the current LevelHintsReward.
            if(rewardedAnswers == null || rewardedAnswers.Count < Singleton<Manager.User>.Instance.gameConfig.LevelHintsReward) {
                ChooseRewardedAnswers();
            }
		}

		public void SaveProgress() {
			if(solvedAnswers == null) {
				solvedAnswers = new List<int>();
			}

			solvedAnswersStorage.value = JsonConvert.SerializeObject(solvedAnswers);
		}

		/// <summary>
		/// Clears the stored solved ids and redraws the rewarded ids; LoadProgress then rereads
		/// both, leaving an empty solved list.
		/// </summary>
		public void ResetProgress() {
			solvedAnswersStorage.value = string.Empty;
            ChooseRewardedAnswers();
			LoadProgress();
		}

		public void MarkAnswerAsSolved(int answerId) {
			// Duplicate ids and ids at or above the answer count change nothing, so SaveProgress
			// runs only when the list actually grows.
			if (solvedAnswers.Exists(x => x == answerId)) return; //already marked
            if(answerId >= answers.Count) {
                Debug.LogWarning("Tried to add solvedAnswer with id: " + answerId + " but total answers count are: " + answers.Count.ToString());
                return; //wrong answerid
            }

			solvedAnswers.Add(answerId);

			SaveProgress();
		}

        private void ChooseRewardedAnswers() {
            rewardedAnswersStorage.value = string.Empty;
            rewardedAnswers = new List<int>();
            // Draws ids from 0 to 6, skipping repeats, until the list holds LevelHintsReward
            // distinct ids, then stores the list as JSON.
            while (rewardedAnswers.Count < Singleton<Manager.User>.Instance.gameConfig.LevelHintsReward) { //make it unique
                int rewardAnswer = Random.Range(0, 7);
                if (!rewardedAnswers.Exists(x => x == rewardAnswer)) {
                    rewardedAnswers.Add(rewardAnswer);
                }
            }
           rewardedAnswersStorage.value = JsonConvert.SerializeObject(rewardedAnswers);
        }

        public bool IsAnswerRewarded(int answerId) {
            return rewardedAnswers.Exists(x => x == answerId);
        }

        /// <summary>
        /// Cycles through unsolved ids in ascending order. With 5 answers and ids 1 and 3 solved,
        /// the sequence is [0,2,4]: lastAnswerId 2 sits at index 1 and gives 4, and 4 wraps to give
        /// 0. An id of -1, or any id not in the sequence, gives the first unsolved id.
        /// </summary>
        public int GetNextAnswerHint(int lastAnswerId = -1) {
            // Returning 0 when everything is solved avoids the modulo by an empty sequence's count
            // below.
            if(IsAllAnswersSolved) {
                return 0;
            }
            List<int> answerIdSequence = new List<int>(Enumerable.Range(0, AnswersCount));
            answerIdSequence = answerIdSequence.Except(solvedAnswers).ToList();
            int lastIndex = answerIdSequence.IndexOf(lastAnswerId);
            int result = lastIndex + 1;
            result %= answerIdSequence.Count();
            return answerIdSequence[result];
        }

		private void LoadPreviewImages() {
            imagePreviewSprite = Resources.Load<Sprite>(ImagePreviewSpritePath);
        }

		/// <summary>
		/// Releases the earlier sprites first, so repeated Load calls replace them rather than
		/// stacking them.
		/// </summary>
		private void LoadImages() {
			UnloadImages();
			imageSprite = Resources.Load<Sprite>(ImageSpritePath);
			answersSprite = Resources.Load<Sprite>(AnswersSpritePath);
		}
		
		private void UnloadImages() {
			Resources.UnloadAsset(imageSprite);
			Resources.UnloadAsset(answersSprite);
			// Also frees any other Resources assets that are no longer referenced.
			Resources.UnloadUnusedAssets();
		}
	}
}
