using System;
using System.Globalization;
using UnityEngine;

namespace DorneBex.Play
{
	/// <summary>
	/// The host's part: registers the scenes, starts the game and drives the frame loop from commands
	/// typed on standard input, printing a status line after each one.
	/// </summary>
	public static class Program
	{
		#region Public Methods

		public static int Main(string[] in_Args)
		{
			Scenes.Register(Array.IndexOf(in_Args, "--debug") >= 0);
			Host.Start();
			Console.WriteLine(Status());

			string l_Line;
			while (!Host.IsQuitRequested && (l_Line = Console.ReadLine()) != null && l_Line.Trim() != "quit")
			{
				Execute(l_Line);
				Console.WriteLine(Status());
			}

			// Closing the program quits the application, as closing the game would.
			Application.Quit();
			return 0;
		}

		/// <summary>
		/// Runs one command: run SECONDS, tap, click NAME, look [NAME], answer rate|remind|decline, tilt X Y Z, fps N.
		/// </summary>
		public static void Execute(string in_Command)
		{
			string[] l_Words = in_Command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string l_Argument = l_Words.Length > 1 ? l_Words[1].Trim() : string.Empty;

			switch (l_Words.Length > 0 ? l_Words[0] : string.Empty)
			{
				case "run":
					Host.Run(Number(l_Argument));
					break;
				case "tap":
					Host.BeginTouch(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
					Host.Step(2);
					break;
				case "click":
					GameObject l_Target = GameObject.Find(l_Argument);
					if (l_Target == null)
					{
						Console.WriteLine("No active object named " + l_Argument);
					}
					else if (l_Target.GetComponent<Collider2D>() != null && !l_Target.GetComponent<Collider2D>().enabled)
					{
						// NGUI's camera clicks only what its ray hits: a disabled collider takes no click.
						Console.WriteLine(l_Argument + " takes no click (collider disabled)");
					}
					else
					{
						// A tap on a button: pressed, released, clicked.
						l_Target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
						l_Target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						l_Target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
						Host.Step(1);
					}
					break;
				case "look":
					Look(l_Argument);
					break;
				case "answer":
					UniRate.Instance.AnswerPrompt(l_Argument == "rate" ? UniRate.Answer.Rate : l_Argument == "remind" ? UniRate.Answer.RemindLater : UniRate.Answer.Decline);
					Host.Step(1);
					break;
				case "tilt":
					string[] l_Axes = l_Argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Host.SetAcceleration(new Vector3(Number(l_Axes[0]), Number(l_Axes[1]), Number(l_Axes[2])));
					Host.Step(1);
					break;
				case "fps":
					Host.FrameTime = 1.0f / Number(l_Argument);
					break;
				default:
					Console.WriteLine("Commands: run SECONDS, tap, click NAME, look [NAME], answer rate|remind|decline, tilt X Y Z, fps N, quit");
					break;
			}
		}

		/// <summary>
		/// One line: scene, open menu, bear state and position, honey, gelee, game over.
		/// </summary>
		public static string Status()
		{
			string l_Status = "scene=" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

			if (Menus.Instance != null)
			{
				l_Status += " menu=" + Menus.Instance.CurrentMenuType;
			}

			BearController l_Bear = BearController.Instance;
			if (l_Bear != null)
			{
				Vector3 l_Position = l_Bear.transform.position;
				l_Status += " bear=" + l_Bear.CurrentState + "@" + l_Position.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + l_Position.y.ToString("0.0", CultureInfo.InvariantCulture);
			}

			if (Score.Instance != null)
			{
				l_Status += " honey=" + Score.Instance.Honey;
			}

			if (PlayerData.Instance != null)
			{
				l_Status += " gelee=" + PlayerData.Instance.GeleeRoyal;
			}

			if (GameOver.Instance != null)
			{
				l_Status += " gameover=" + GameOver.Instance.IsGameOver;
			}

			return l_Status;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Prints what the screen shows: the active objects of the loaded scenes, or those under the
		/// active object of the given name.
		/// </summary>
		private static void Look(string in_Name)
		{
			if (in_Name.Length > 0)
			{
				GameObject l_Target = GameObject.Find(in_Name);

				if (l_Target == null)
				{
					Console.WriteLine("No active object named " + in_Name);
				}
				else
				{
					Look(l_Target.transform, 0);
				}

				return;
			}

			foreach (Transform l_Transform in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (l_Transform.parent == null)
				{
					Look(l_Transform, 0);
				}
			}
		}

		/// <summary>
		/// One line for the object, indented by its depth, with what is visible of it (label text or a
		/// disabled widget, toggle value, picture, alpha under 1, disabled collider, playing sound), then
		/// its active children.
		/// </summary>
		private static void Look(Transform in_Transform, int in_Depth)
		{
			GameObject l_Object = in_Transform.gameObject;
			string l_Line = new string(' ', in_Depth * 2) + l_Object.name;
			UIRect l_Rect = l_Object.GetComponent<UIRect>();
			UILabel l_Label = l_Object.GetComponent<UILabel>();
			UIToggle l_Toggle = l_Object.GetComponent<UIToggle>();
			UITexture l_Texture = l_Object.GetComponent<UITexture>();
			Collider2D l_Collider = l_Object.GetComponent<Collider2D>();
			AudioSource l_Sound = l_Object.GetComponent<AudioSource>();

			if (l_Rect != null && !l_Rect.enabled)
			{
				l_Line += " hidden";
			}
			else if (l_Label != null)
			{
				l_Line += " \"" + l_Label.text.Replace("\n", "\\n") + "\"";
			}

			if (l_Toggle != null)
			{
				l_Line += " toggle=" + l_Toggle.value;
			}

			if (l_Texture != null && l_Texture.mainTexture != null)
			{
				l_Line += " picture=" + l_Texture.mainTexture.name;
			}

			if (l_Rect != null && l_Rect.alpha < 1.0f)
			{
				l_Line += " alpha=" + l_Rect.alpha.ToString("0.00", CultureInfo.InvariantCulture);
			}

			if (l_Collider != null && !l_Collider.enabled)
			{
				l_Line += " collider=off";
			}

			if (l_Sound != null && l_Sound.isPlaying)
			{
				l_Line += " sound=playing";
			}

			Console.WriteLine(l_Line);

			for (int i = 0; i < in_Transform.childCount; i++)
			{
				if (in_Transform.GetChild(i).gameObject.activeSelf)
				{
					Look(in_Transform.GetChild(i), in_Depth + 1);
				}
			}
		}

		private static float Number(string in_Text)
		{
			return float.Parse(in_Text, CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
