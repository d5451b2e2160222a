// Stand-in for the Facebook SDK (Facebook.Unity): signs in the local profile from StubData/FacebookProfile.json and answers Graph queries from it, on the next frame; the session is kept across starts in a token file in the persistent-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Facebook.Unity
{
	#region Delegates and Enums
	/// <summary>Called when FB.Init has finished.</summary>
	public delegate void InitDelegate();

	/// <summary>Called when the Facebook overlay hides (false) or shows (true) the game again.</summary>
	public delegate void HideUnityDelegate(bool isUnityShown);

	/// <summary>Receives the result of a Facebook call.</summary>
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>The HTTP method of a Graph request.</summary>
	public enum HttpMethod
	{
		/// <summary>Reads data.</summary>
		GET
	}
	#endregion

	#region Results
	/// <summary>The result of a Facebook call.</summary>
	public interface IResult
	{
		/// <summary>The error message, or null on success.</summary>
		string Error { get; }

		/// <summary>The answer's JSON as nested Dictionary&lt;string, object&gt; (objects), List&lt;object&gt; (arrays), string, long, double and bool; null on error.</summary>
		IDictionary<string, object> ResultDictionary { get; }
	}

	/// <summary>The result of a login.</summary>
	public interface ILoginResult : IResult
	{
	}

	/// <summary>The result of a Graph request.</summary>
	public interface IGraphResult : IResult
	{
	}

	/// <summary>
	/// The stand-in's result of every call.
	/// </summary>
	internal sealed class FacebookResult : ILoginResult, IGraphResult
	{
		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		private FacebookResult(string in_Error, IDictionary<string, object> in_ResultDictionary)
		{
			Error = in_Error;
			ResultDictionary = in_ResultDictionary;
		}

		internal static FacebookResult Success(IDictionary<string, object> in_ResultDictionary)
		{
			return new FacebookResult(null, in_ResultDictionary);
		}

		internal static FacebookResult Failure(string in_Error)
		{
			return new FacebookResult(in_Error, null);
		}
	}
	#endregion

	/// <summary>
	/// The access token of the signed-in user.
	/// </summary>
	public class AccessToken
	{
		/// <summary>The token of the signed-in user, or null when logged out.</summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		/// <summary>The token itself.</summary>
		public string TokenString { get; private set; }

		/// <summary>The signed-in user's id.</summary>
		public string UserId { get; private set; }

		internal AccessToken(string in_TokenString, string in_UserId)
		{
			TokenString = in_TokenString;
			UserId = in_UserId;
		}
	}

	/// <summary>
	/// The Facebook SDK's entry point.
	/// </summary>
	public static class FB
	{
		#region Fields
		private const string PROFILE_FILE = "FacebookProfile.json";

		/// <summary>Keeps the signed-in user's token across starts, in the persistent-data folder.</summary>
		private const string TOKEN_FILE = "FacebookToken.txt";

		private static bool g_IsInitialized = false;

		/// <summary>The signed-in profile, null when logged out.</summary>
		private static FacebookProfile g_Profile = null;
		#endregion

		#region Properties
		/// <summary>Whether Init has finished.</summary>
		public static bool IsInitialized
		{
			get { return g_IsInitialized; }
		}

		/// <summary>Whether a user is signed in.</summary>
		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Initializes the SDK, signing in again the user whose token was kept from an earlier start; the
		/// callback runs on the next frame. The overlay callback is never called (the stand-in shows no overlay).
		/// </summary>
		public static void Init(InitDelegate in_OnInitComplete, HideUnityDelegate in_OnHideUnity)
		{
			ServiceRunner.NextFrame(() =>
			{
				FacebookProfile l_Profile = File.Exists(TokenPath) ? FacebookProfile.Load(Path.Combine(AppContext.BaseDirectory, "StubData", PROFILE_FILE)) : null;
				if (l_Profile != null && File.ReadAllText(TokenPath) == Token(l_Profile))
				{
					SignIn(l_Profile);
				}

				g_IsInitialized = true;
				if (in_OnInitComplete != null)
				{
					in_OnInitComplete();
				}
			});
		}

		/// <summary>Reports an app activation (nothing to do in the stand-in).</summary>
		public static void ActivateApp()
		{
		}

		/// <summary>
		/// Signs in the local profile; the callback gets the result on the next frame (an error when the
		/// SDK is not initialized or the profile file is missing).
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> in_Permissions, FacebookDelegate<ILoginResult> in_Callback)
		{
			ServiceRunner.NextFrame(() =>
			{
				FacebookResult l_Result;
				FacebookProfile l_Profile = g_IsInitialized ? FacebookProfile.Load(Path.Combine(AppContext.BaseDirectory, "StubData", PROFILE_FILE)) : null;
				if (!g_IsInitialized)
				{
					l_Result = FacebookResult.Failure("FB.Init() has not been called.");
				}
				else if (l_Profile == null)
				{
					l_Result = FacebookResult.Failure("Login failed: no profile (StubData/" + PROFILE_FILE + ").");
				}
				else
				{
					SignIn(l_Profile);
					File.WriteAllText(TokenPath, AccessToken.CurrentAccessToken.TokenString);
					l_Result = FacebookResult.Success(new Dictionary<string, object>
					{
						{ "user_id", l_Profile.Id },
						{ "access_token", AccessToken.CurrentAccessToken.TokenString }
					});
				}

				if (in_Callback != null)
				{
					in_Callback(l_Result);
				}
			});
		}

		/// <summary>Signs the user out at once; the next start is signed out too.</summary>
		public static void LogOut()
		{
			g_Profile = null;
			AccessToken.CurrentAccessToken = null;
			File.Delete(TokenPath);
		}

		/// <summary>
		/// Answers a Graph query from the signed-in profile on the next frame: "/me?fields=...",
		/// "/me/friends?fields=..." ({"data":[...]}) and "/&lt;id&gt;/picture?width=W&amp;height=H..."
		/// ({"data":{"url":...}}, a file:// address of a blank image); fields are id, first_name, name and
		/// picture. Not signed in, unknown users, fields or paths answer with an error.
		/// </summary>
		public static void API(string in_Query, HttpMethod in_Method, FacebookDelegate<IGraphResult> in_Callback)
		{
			ServiceRunner.NextFrame(() =>
			{
				FacebookResult l_Result = g_Profile == null
					? FacebookResult.Failure("An active access token must be used to query information about the current user.")
					: Answer(in_Query);

				if (in_Callback != null)
				{
					in_Callback(l_Result);
				}
			});
		}
		#endregion

		#region Private Methods
		/// <summary>The token file in the persistent-data folder.</summary>
		private static string TokenPath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, TOKEN_FILE); }
		}

		private static string Token(FacebookProfile in_Profile)
		{
			return "StandInToken-" + in_Profile.Id;
		}

		private static void SignIn(FacebookProfile in_Profile)
		{
			g_Profile = in_Profile;
			AccessToken.CurrentAccessToken = new AccessToken(Token(in_Profile), in_Profile.Id);
		}

		private static FacebookResult Answer(string in_Query)
		{
			string l_Path = in_Query;
			Dictionary<string, string> l_Parameters = new Dictionary<string, string>();
			int l_QueryStart = in_Query.IndexOf('?');
			if (l_QueryStart >= 0)
			{
				l_Path = in_Query.Substring(0, l_QueryStart);
				foreach (string l_Pair in in_Query.Substring(l_QueryStart + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] l_Parts = l_Pair.Split('=', 2);
					l_Parameters[Uri.UnescapeDataString(l_Parts[0])] = l_Parts.Length > 1 ? Uri.UnescapeDataString(l_Parts[1]) : string.Empty;
				}
			}

			string l_FieldList;
			string[] l_Fields = (l_Parameters.TryGetValue("fields", out l_FieldList) ? l_FieldList : "id,name").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] l_Segments = l_Path.Trim('/').Split('/');

			if (l_Segments.Length == 1 && l_Segments[0] == "me")
			{
				return UserAnswer(g_Profile, l_Fields);
			}

			if (l_Segments.Length == 2 && l_Segments[0] == "me" && l_Segments[1] == "friends")
			{
				List<object> l_Data = new List<object>();
				foreach (FacebookProfile l_Friend in g_Profile.Friends)
				{
					FacebookResult l_Entry = UserAnswer(l_Friend, l_Fields);
					if (l_Entry.Error != null)
					{
						return l_Entry;
					}
					l_Data.Add(l_Entry.ResultDictionary);
				}
				return FacebookResult.Success(new Dictionary<string, object> { { "data", l_Data } });
			}

			if (l_Segments.Length == 2 && l_Segments[1] == "picture")
			{
				bool l_IsKnown = l_Segments[0] == "me" || l_Segments[0] == g_Profile.Id || g_Profile.Friends.Exists(in_Friend => in_Friend.Id == l_Segments[0]);
				if (!l_IsKnown)
				{
					return FacebookResult.Failure("Unsupported get request. Object with ID '" + l_Segments[0] + "' does not exist.");
				}

				string l_Width, l_Height;
				long l_WidthValue, l_HeightValue;
				return FacebookResult.Success(new Dictionary<string, object>
				{
					{ "data", Picture(l_Parameters.TryGetValue("width", out l_Width) && long.TryParse(l_Width, out l_WidthValue) ? l_WidthValue : 50,
						l_Parameters.TryGetValue("height", out l_Height) && long.TryParse(l_Height, out l_HeightValue) ? l_HeightValue : 50) }
				});
			}

			return FacebookResult.Failure("Unsupported request: " + in_Query);
		}

		/// <summary>The requested fields of a user, or an error for an unknown field.</summary>
		private static FacebookResult UserAnswer(FacebookProfile in_User, string[] in_Fields)
		{
			Dictionary<string, object> l_Answer = new Dictionary<string, object>();
			foreach (string l_Field in in_Fields)
			{
				switch (l_Field)
				{
					case "id": l_Answer[l_Field] = in_User.Id; break;
					case "first_name": l_Answer[l_Field] = in_User.FirstName; break;
					case "name": l_Answer[l_Field] = in_User.Name; break;
					case "picture": l_Answer[l_Field] = new Dictionary<string, object> { { "data", Picture(50, 50) } }; break;
					default: return FacebookResult.Failure("(#100) Tried accessing nonexisting field (" + l_Field + ")");
				}
			}
			return FacebookResult.Success(l_Answer);
		}

		/// <summary>Picture data: the blank placeholder image's file:// address and the size.</summary>
		private static Dictionary<string, object> Picture(long in_Width, long in_Height)
		{
			return new Dictionary<string, object>
			{
				{ "url", "file://" + Path.Combine(AppContext.BaseDirectory, "StubData", "blank.png") },
				{ "width", in_Width },
				{ "height", in_Height }
			};
		}
		#endregion
	}

	/// <summary>
	/// A user of the local profile file: { "id", "first_name", "name", "friends": [ { "id", "first_name", "name" } ] }.
	/// </summary>
	internal sealed class FacebookProfile
	{
		internal string Id;
		internal string FirstName;
		internal string Name;
		internal List<FacebookProfile> Friends = new List<FacebookProfile>();

		/// <summary>Reads the profile file, or null when there is none.</summary>
		internal static FacebookProfile Load(string in_Path)
		{
			if (!File.Exists(in_Path))
			{
				return null;
			}

			using (JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(in_Path)))
			{
				FacebookProfile l_Profile = Read(l_Document.RootElement);
				JsonElement l_Friends;
				if (l_Document.RootElement.TryGetProperty("friends", out l_Friends))
				{
					foreach (JsonElement l_Friend in l_Friends.EnumerateArray())
					{
						l_Profile.Friends.Add(Read(l_Friend));
					}
				}
				return l_Profile;
			}
		}

		private static FacebookProfile Read(JsonElement in_User)
		{
			return new FacebookProfile
			{
				Id = in_User.GetProperty("id").GetString(),
				FirstName = in_User.GetProperty("first_name").GetString(),
				Name = in_User.GetProperty("name").GetString()
			};
		}
	}
}
