/*
 * Picks the SmartLocalization language once, on Start, from the device's system language; only two
 * system languages get a code of their own.
 */
using UnityEngine;
using SmartLocalization;

namespace FenleZo.FindDiff.Model.Manager {
	public class Localization : Singleton<Localization> {
		private void Start() {
			SetUserLanguage();
		}
		
		private void SetUserLanguage() {
			LanguageManager languageManager = LanguageManager.Instance;
			switch(Application.systemLanguage) {
				case SystemLanguage.Russian: { //Russian
					languageManager.ChangeLanguage("ru");
				} break;
				case SystemLanguage.Ukrainian: { //Ukrainian
					languageManager.ChangeLanguage("uk");
				} break;
				default: { //others uses English
					languageManager.ChangeLanguage("en");
				} break;
			}
		}
	}
}
