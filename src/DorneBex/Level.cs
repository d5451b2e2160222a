using System;

namespace DorneBex
{
	/// <summary>
	/// One level of the level configuration: its place in the play order, title, theme, scene,
	/// the honey needed for one to three gelee royales, and its tasks.
	/// </summary>
	[Serializable]
	public class Level
	{
		/// <summary>Position in the level list, kept by LevelConfiguration.UpdateIndexes.</summary>
		public int Index;

		/// <summary>Title shown on the level button.</summary>
		public string LevelTitle;

		/// <summary>Theme the level belongs to.</summary>
		public ThemeType Theme;

		/// <summary>Name of the scene that is loaded for the level.</summary>
		public string SceneName;

		/// <summary>Honey needed for one gelee royale.</summary>
		public int Score1Gelee;

		/// <summary>Honey needed for two gelee royales.</summary>
		public int Score2Gelee;

		/// <summary>Honey needed for three gelee royales.</summary>
		public int Score3Gelee;

		/// <summary>Tasks to fulfil before reaching the den; empty for none.</summary>
		public LevelTask[] Tasks = new LevelTask[0];
	}
}
