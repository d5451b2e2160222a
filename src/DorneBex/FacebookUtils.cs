namespace DorneBex
{
	/// <summary>
	/// Helpers for Facebook Graph queries.
	/// </summary>
	public static class FacebookUtils
	{
		/// <summary>
		/// The Graph query for a user's picture of the given size; its answer carries the image
		/// address under data.url.
		/// </summary>
		public static string GetPictureURL(string in_UserId, int in_Width, int in_Height)
		{
			return "/" + in_UserId + "/picture?type=square&width=" + in_Width + "&height=" + in_Height + "&redirect=false";
		}
	}
}
