// Stand-in for the Unity engine's Screen, SystemInfo and DeviceType (UnityEngine): a simulated 1280x720 handheld device.
namespace UnityEngine
{
	/// <summary>
	/// Kind of device.
	/// </summary>
	public enum DeviceType
	{
		/// <summary>A phone or tablet.</summary>
		Handheld = 1
	}

	/// <summary>
	/// Size of the simulated screen in pixels (1280x720 unless changed internally).
	/// </summary>
	public static class Screen
	{
		#region Fields
		private static int g_Width = 1280;
		private static int g_Height = 720;
		#endregion

		#region Properties
		/// <summary>Width in pixels.</summary>
		public static int width
		{
			get { return g_Width; }
		}

		/// <summary>Height in pixels.</summary>
		public static int height
		{
			get { return g_Height; }
		}
		#endregion

		#region Internal Methods
		/// <summary>Changes the screen size (e.g. the navigation bar showing or hiding).</summary>
		internal static void SetSize(int in_Width, int in_Height)
		{
			g_Width = in_Width;
			g_Height = in_Height;
		}
		#endregion
	}

	/// <summary>
	/// Facts about the simulated device.
	/// </summary>
	public static class SystemInfo
	{
		/// <summary>Name of the operating system.</summary>
		public static string operatingSystem
		{
			get { return "Android OS (stand-in device)"; }
		}

		/// <summary>Always Handheld.</summary>
		public static DeviceType deviceType
		{
			get { return DeviceType.Handheld; }
		}

		/// <summary>A fixed identifier of the simulated device.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return "5f1d3c0e9a7b4e2d8c6a4b2f0e1d3c5a"; }
		}
	}
}
