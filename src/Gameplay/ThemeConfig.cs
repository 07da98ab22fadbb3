/*
 * Stores one visual theme as an asset: particle gradients, music, a header-space flag, and three
 * text colors plus three outline colors. The static arrays list field names that GetColorByName
 * and GetGradientByName look up by reflection, so each entry must match a public field name
 * exactly.
 */
using UnityEngine;

namespace FenleZo.FindDiff.Gameplay
{
	[CreateAssetMenu(fileName = "ThemeConfig", menuName = "FindDiff/ThemeConfig", order = 1)]
	public class ThemeConfig : ScriptableObject
	{
		[Space(20f)]
		public Gradient lobbyParticle;
		public Gradient answerParticle;

		[Space(20f)]
		public AudioClip music;

		[Space(20f)]
		public bool addHeaderSpace;

		#region Text and UI colors
		/// <summary>
		/// These are looked up as field names, so renaming a color field without updating its
		/// string makes the lookup fall back to white.
		/// </summary>
		[HideInInspector]
		public static string[] colors = new string[]
		{
			"lightColor",
			"middleColor",
			"darkColor",
			"lightOutlineColor",
			"middleOutlineColor",
			"darkOutlineColor"
		};

		[HideInInspector]
		public static string[] gradients = new string[]
		{
			"lobbyParticle",
			"answerParticle"
		};
			
		[Space(20f)]
		public Color lightColor = Color.black;
		public Color middleColor = Color.black;
		public Color darkColor = Color.black;
		
		[Space(20f)]
		public Color lightOutlineColor = Color.black;
		public Color middleOutlineColor = Color.black;
		public Color darkOutlineColor = Color.black;


		public Color GetColorByName(string name)
		{
			// Finds a public instance field by exact name. An unknown name returns white, and a
			// name that belongs to a field of another type, such as "music", fails at the cast.
			var field = GetType().GetField(name);
			if(field == null) return Color.white;
			return (Color)field.GetValue(this);
		}

		public Gradient GetGradientByName(string name)
		{
			var field = GetType().GetField(name);
			// An unknown name returns a new default Gradient, not null.
			if(field == null) return new Gradient();
			return (Gradient)field.GetValue(this);
		}
		#endregion
	}
}
