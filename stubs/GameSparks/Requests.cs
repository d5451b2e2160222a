// Stand-in for the GameSparks SDK's requests and responses (GameSparks.Api.Requests, .Responses, .Messages, GameSparks.Platforms): requests go to the in-memory GameSparksServer, answers arrive on the next frame.
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// A request with a typed response. The stand-in server handles it when sent; the callback gets the
	/// response on the next frame.
	/// </summary>
	public abstract class GSTypedRequest<TResponse> where TResponse : GSTypedResponse
	{
		/// <summary>Sends the request.</summary>
		public void Send(Action<TResponse> in_Callback)
		{
			TResponse l_Response = Handle();
			ServiceRunner.NextFrame(() =>
			{
				if (in_Callback != null)
				{
					in_Callback(l_Response);
				}
			});
		}

		internal abstract TResponse Handle();
	}

	/// <summary>
	/// Signs in the player of a Facebook access token.
	/// </summary>
	public class FacebookConnectRequest : GSTypedRequest<AuthenticationResponse>
	{
		private string m_AccessToken;

		/// <summary>The Facebook access token.</summary>
		public FacebookConnectRequest SetAccessToken(string in_AccessToken)
		{
			m_AccessToken = in_AccessToken;
			return this;
		}

		/// <summary>Accepted; the stand-in always signs in the token's user.</summary>
		public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool in_Value)
		{
			return this;
		}

		/// <summary>Accepted; the stand-in always signs in the token's user.</summary>
		public FacebookConnectRequest SetSwitchIfPossible(bool in_Value)
		{
			return this;
		}

		internal override AuthenticationResponse Handle()
		{
			return new AuthenticationResponse { Errors = GameSparksServer.Connect(m_AccessToken) };
		}
	}

	/// <summary>
	/// Runs a server script event with attributes.
	/// </summary>
	public class LogEventRequest : GSTypedRequest<LogEventResponse>
	{
		private string m_EventKey;

		private readonly GSData m_Attributes = new GSData();

		/// <summary>The event to run.</summary>
		public LogEventRequest SetEventKey(string in_EventKey)
		{
			m_EventKey = in_EventKey;
			return this;
		}

		/// <summary>An attribute of the event.</summary>
		public LogEventRequest SetEventAttribute(string in_Name, GSData in_Value)
		{
			m_Attributes.BaseData[in_Name] = in_Value;
			return this;
		}

		internal override LogEventResponse Handle()
		{
			GSData l_ScriptData;
			GSData l_Errors = GameSparksServer.LogEvent(m_EventKey, m_Attributes, out l_ScriptData);
			return new LogEventResponse { Errors = l_Errors, ScriptData = l_ScriptData };
		}
	}

	/// <summary>
	/// Reads the signed-in player's account, including the currencies.
	/// </summary>
	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsResponse>
	{
		internal override AccountDetailsResponse Handle()
		{
			long[] l_Currencies;
			GSData l_Errors = GameSparksServer.AccountDetails(out l_Currencies);
			AccountDetailsResponse l_Response = new AccountDetailsResponse { Errors = l_Errors };
			if (l_Currencies != null)
			{
				l_Response.Currency1 = l_Currencies[0];
				l_Response.Currency2 = l_Currencies[1];
				l_Response.Currency3 = l_Currencies[2];
			}
			return l_Response;
		}
	}
}

namespace GameSparks.Api.Responses
{
	/// <summary>
	/// A response: errors when the request failed.
	/// </summary>
	public class GSTypedResponse
	{
		/// <summary>Whether the request failed.</summary>
		public bool HasErrors
		{
			get { return Errors != null; }
		}

		/// <summary>The errors (name → message), or null.</summary>
		public GSData Errors { get; internal set; }
	}

	/// <summary>The answer to a sign-in request.</summary>
	public class AuthenticationResponse : GSTypedResponse
	{
	}

	/// <summary>The answer to a script event.</summary>
	public class LogEventResponse : GSTypedResponse
	{
		/// <summary>The data the script returned.</summary>
		public GSData ScriptData { get; internal set; }
	}

	/// <summary>The signed-in player's account.</summary>
	public class AccountDetailsResponse : GSTypedResponse
	{
		/// <summary>Currency 1 (the game stores its total gelee there).</summary>
		public long? Currency1 { get; internal set; }

		/// <summary>Currency 2 (the game's unlocked theme).</summary>
		public long? Currency2 { get; internal set; }

		/// <summary>Currency 3 (the game's bought extra gelee).</summary>
		public long? Currency3 { get; internal set; }
	}
}

namespace GameSparks.Api.Messages
{
	// Server-pushed messages: the game imports the namespace but uses none of them.
}

namespace GameSparks.Platforms
{
	/// <summary>
	/// A timer the SDK drives (the game only extends the interface; nothing calls it).
	/// </summary>
	public interface IGameSparksTimer
	{
	}
}
