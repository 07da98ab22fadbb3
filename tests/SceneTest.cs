using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using FenleZo.FindDiff.Example;
using FenleZo.FindDiff.Gameplay;
using FenleZo.FindDiff.Model.Manager;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenleZo.FindDiff.Tests {
	/// <summary>
	/// Each test gets fresh prefs and a fresh scene, built as the example builds it, and reads what
	/// the stand-ins printed.
	/// </summary>
	public abstract class SceneTest : IDisposable {
		private readonly TextWriter console = Console.Out;
		private readonly StringWriter output = new StringWriter();
		private readonly string prefsFile = Path.GetTempFileName();
		protected GameScene scene;

		protected SceneTest() {
			File.Delete(prefsFile);
			Console.SetOut(output);
			Restart();
		}

		public void Dispose() {
			Engine.Unload();
			Console.SetOut(console);
			File.Delete(prefsFile);
		}

		/// <summary>
		/// Quits and starts again: the prefs are read back from their file.
		/// </summary>
		protected void Restart(GameConfig.AndroidStores store = GameConfig.AndroidStores.GooglePlay) {
			Engine.Unload();
			PlayerPrefs.PrefsFile = prefsFile;
			ClearLog();
			scene = GameScene.Load(store);
		}

		protected string Log {
			get { return output.ToString(); }
		}

		protected void ClearLog() {
			GoogleAnalyticsV4.instance.Hits.Clear();
			output.GetStringBuilder().Clear();
		}

		protected void Do(params string[] commands) {
			foreach (string command in commands) {
				scene.Command(command);
			}
		}

		protected void TapAll() {
			Do("tap 0", "tap 1", "tap 2", "tap 3", "tap 4", "tap 5", "tap 6");
		}

		protected void Solve(int levelId, string open = "play") {
			Do(open + " " + levelId);
			TapAll();
		}

		/// <summary>
		/// Both analytics stand-ins got the event (or the screen, when action is null).
		/// </summary>
		protected int Logged(string category, string action = null, string prefix = "") {
			string hit = action == null ? "screen " + prefix + category : "event " + prefix + category + " " + prefix + action;
			string analytics = "[Analytics] " + prefix + category + (action == null ? string.Empty : ">" + prefix + action);
			int count = GoogleAnalyticsV4.instance.Hits.Count(h => h == hit || h.StartsWith(hit + " "));
			Assert.Equal(count, Log.Split('\n').Count(line => line.TrimEnd() == analytics || line.StartsWith(analytics + " ")));
			return count;
		}

		protected static string Stored(string key) {
			return PlayerPrefs.GetString("fenlezo.finddiff." + key);
		}

		protected static int StoredInt(string key) {
			return PlayerPrefs.GetInt("fenlezo.finddiff." + key);
		}

		protected string Screen {
			get { return scene.screens.GetComponent<FenleZo.UItools.UIStateItem>().CurrentState; }
		}

		protected int Hints {
			get { return User.Instance.Hints; }
		}
	}
}
