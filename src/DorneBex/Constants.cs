namespace DorneBex
{
	/// <summary>
	/// Fixed values shared by the game's scripts.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Walking height of the ground: the top of ground row 1 plus 1.5, as Section computes
		/// platform tops.
		/// </summary>
		public const float GROUND_HEIGHT = 2.5f;

		/// <summary>
		/// World width of one platform unit; a section's ground grid has one cell per world unit.
		/// </summary>
		public const int UNIT2WIDTH = 2;

		/// <summary>
		/// Sorting layer of the decoration behind the walk line.
		/// </summary>
		public const string BACKGROUND_DECO_LAYER = "DecoBackground";

		/// <summary>
		/// Sorting layer of the decoration in front of the walk line.
		/// </summary>
		public const string FOREGROUND_DECO_LAYER = "DecoForeground";

		/// <summary>
		/// Name of the save file in the persistent data folder.
		/// </summary>
		public const string PLAYERDATA_FILE = "playerdata.dat";

		/// <summary>
		/// DES key of the save file: 8 ASCII characters.
		/// </summary>
		public const string SECRET1 = "Dbx5aVe1";

		/// <summary>
		/// DES initialization vector of the save file: 8 ASCII characters.
		/// </summary>
		public const string SECRET2 = "Dbx-Iv-2";
	}
}
