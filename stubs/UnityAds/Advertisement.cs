// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is played; Show reports a result on the next frame.
// Test knobs: Advertisement.TestResult (the result Show reports, Finished by default) and
// Advertisement.TestIsReady (what IsReady answers, true by default; Show reports Failed when false).
using System;

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// The outcome of showing an ad.
	/// </summary>
	public enum ShowResult
	{
		/// <summary>The ad could not be shown.</summary>
		Failed,
		/// <summary>The player skipped the ad.</summary>
		Skipped,
		/// <summary>The player watched the ad to the end.</summary>
		Finished
	}

	/// <summary>
	/// Options for <see cref="Advertisement.Show(string, ShowOptions)"/>.
	/// </summary>
	public class ShowOptions
	{
		/// <summary>
		/// Called with the outcome once the ad is over.
		/// </summary>
		public Action<ShowResult> resultCallback { get; set; }
	}

	/// <summary>
	/// The ad service: readiness and showing of ads.
	/// </summary>
	public static class Advertisement
	{
		#region Test Knobs
		/// <summary>
		/// Stand-in only, for tests: the result the next shown ads report. Finished by default.
		/// </summary>
		public static ShowResult TestResult { get; set; } = ShowResult.Finished;

		/// <summary>
		/// Stand-in only, for tests: whether an ad is ready. True by default.
		/// </summary>
		public static bool TestIsReady { get; set; } = true;
		#endregion

		#region Public Methods
		/// <summary>
		/// Whether an ad can be shown now.
		/// </summary>
		public static bool IsReady()
		{
			return TestIsReady;
		}

		/// <summary>
		/// Shows an ad of the placement; the options' result callback gets the outcome on the next frame
		/// (<see cref="TestResult"/>, or Failed when no ad is ready).
		/// </summary>
		public static void Show(string in_PlacementId, ShowOptions in_Options)
		{
			ShowResult l_Result = TestIsReady ? TestResult : ShowResult.Failed;
			Debug.Log("Advertisement: ad '" + in_PlacementId + "' shown, result " + l_Result);

			if (in_Options != null && in_Options.resultCallback != null)
			{
				Action<ShowResult> l_Callback = in_Options.resultCallback;
				ServiceRunner.NextFrame(() => l_Callback(l_Result));
			}
		}
		#endregion
	}
}
