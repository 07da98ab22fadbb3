using System;
using UnityEngine;
using FenleZo.FindDiff.Gameplay;

namespace FenleZo.FindDiff.Example {
	/// <summary>
	/// Loads the scene, then reads one command a line until the input ends or the game quits. The
	/// first argument, if any, names the store (GooglePlay, Amazon, OtherItch, ...).
	/// </summary>
	public static class Program {
		public static void Main(string[] args) {
			GameConfig.AndroidStores store = args.Length > 0 ? Enum.Parse<GameConfig.AndroidStores>(args[0]) : GameConfig.AndroidStores.GooglePlay;
			GameScene scene = GameScene.Load(store);
			Console.WriteLine(scene.DescribeTheme());
			Console.WriteLine(scene.Describe());

			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
				Console.WriteLine("> " + line);
				scene.Command(line);
				Console.WriteLine(scene.Describe());
			}
		}
	}
}
