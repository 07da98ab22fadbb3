/*
 * Plays the theme music and remembers whether the player muted it. Start reapplies the saved
 * choice, and SoundOn and SoundOff each store the new state before playing or pausing the music.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleZo.FindDiff.Model.Manager {
	public class Sound : Singleton<Sound> {
		private const string SOUND_SETTINGS_OFF_KEY = "soundSettingsOff";
		StorageValueBool soundSettingsOffStorage;
		public AudioSource musicAudioSource;
		
		/// <summary>
		/// Usable only after Start has created the storage; a setting that was never saved reads as
		/// false, so sound starts on.
		/// </summary>
		public bool IsSoundOff {
			get { return soundSettingsOffStorage.value; }
		}

		public bool IsSoundOn {
			get { return !IsSoundOff; }
		}

		private void Start() {
			soundSettingsOffStorage = new StorageValueBool(SOUND_SETTINGS_OFF_KEY);
			musicAudioSource.clip = Singleton<User>.Instance.themeConfig.music;
			if (IsSoundOff) {
				SoundOff();
			} else {
				SoundOn();
			}
		}

		public void SoundOn() {
			soundSettingsOffStorage.value = false;
			musicAudioSource.Play();
			
		}

		public void SoundOff() {
			soundSettingsOffStorage.value = true;
			musicAudioSource.Pause();
		}
	}
}
