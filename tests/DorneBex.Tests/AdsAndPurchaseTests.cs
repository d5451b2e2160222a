/*
 * Drives the game through Game's text commands and checks the ad-gated boosters, the options
 * menu's test ad button, the quit button's optional ad and the in-app gelee packages. Each test
 * calls Game.Reset and then Game.Start, so no static state carries over from an earlier test. It
 * then advances time with "run" and clicks buttons by name. Advertisement.TestIsReady and
 * TestResult, and StandardPurchasingModule.CompleteTestPurchase, decide how the ad and the store
 * answer. MainMenuTests.Played seeds level scores, and MainMenuTests.Logs returns a list that
 * later log messages fill. Two tests reuse the folder that Reset returns to see what a restart
 * keeps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DorneBex.Play;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace DorneBex.Tests
{
	/// <summary>
	/// Ads and purchases: booster buttons, test ad button, the ad on quitting, gelee packages;
	/// and the branches they rest on.
	/// </summary>
	public class AdsAndPurchaseTests
	{
		#region Fields

		/// <summary>
		/// Name of the fly-in state in each booster button's Animation; its time shows how far the
		/// button has come in.
		/// </summary>
		private const string BOOSTER_CLIP = "BoostButton@FlyIn";

		#endregion

		#region Jobs

		[Fact]
		public void ABoosterFadesInOnRealTimeWhilePausedAndAWatchedAdGivesItToTheNextRun()
		{
			Game.Reset();
			Game.Start();
			// Seeds scores before the first run, so they are in place when the main menu appears.
			MainMenuTests.Played(15, 20, 25);
			// Lets the loading screen of scene 0 give way to the main menu.
			Game.Do("run 2.5");
			Game.Do("click LevelButton" + Scenes.HAT_BOOSTER_LEVEL);
			AnimationState l_FadeIn = GameObject.Find("HatBoosterButton").GetComponent<Animation>()[BOOSTER_CLIP];

			// After one second the clip has not started, so the button waits before flying in.
			Game.Do("run 1");
			Assert.Equal(0.0f, l_FadeIn.time);
			Game.Do("run 1.25");
			// The game is paused with timeScale 0, yet the clip has advanced to between 0.1 and
			// 0.4, so the fly-in runs on real time.
			Assert.Equal(0.0f, Time.timeScale);
			Assert.InRange(l_FadeIn.time, 0.1f, 0.4f);

			// With an ad ready and the default result, the click shows the ad and activates the
			// hat booster.
			Game.Do("click HatBoosterButton");
			Assert.Equal(new[] { BoosterType.Hat }, PlayerData.Instance.ActiveBoosters);
			Assert.True(GameObject.Find("HatBoosterButtonChecked").GetComponent<UISprite>().enabled);
			List<string> l_Logs = MainMenuTests.Logs();
			// A second click on a booster already taken logs nothing and adds no second Hat entry.
			Game.Do("click HatBoosterButton");
			Assert.Empty(l_Logs);
			Assert.Equal(new[] { BoosterType.Hat }, PlayerData.Instance.ActiveBoosters);

			Game.Do("click PlayButton");
			// Starting the run consumes the booster: the hat is on and the active list is empty
			// again.
			Game.Do("run 1");
			Assert.True(BeekeeperHat.Instance.IsActive);
			Assert.Empty(PlayerData.Instance.ActiveBoosters);
		}

		[Fact]
		public void TheTestAdButtonIsEnabledOnceAnAdIsReadyAndLogsTheResult()
		{
			Game.Reset();
			Game.Start();
			// Set before the first run so the options menu opens with the button disabled.
			Advertisement.TestIsReady = false;
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			UIButton l_Button = GameObject.Find("TestAdButton").GetComponent<UIButton>();
			Assert.Equal(UIButtonColor.State.Disabled, l_Button.state);

			Advertisement.TestIsReady = true;
			// Readiness is checked while the game runs, and within 0.1 s the button becomes
			// usable.
			Game.Do("run 0.1");
			Assert.Equal(UIButtonColor.State.Normal, l_Button.state);
			List<string> l_Logs = MainMenuTests.Logs();
			Game.Do("click TestAdButton");
			// The button's own line, the ad's result line and the callback line, in that order.
			Assert.Equal(new[] { "SHOW AD", "Advertisement: ad 'incentivisedVideoZone' shown, result Finished", "CALLBACK    success: True" }, l_Logs);
		}

		[Fact]
		public void QuittingWithTheAdOptionWaitsForTheAdAndWithoutItQuitsAtOnce()
		{
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			GameObject l_Quit = GameObject.Find("QuitButton");

			// SendMessage calls the OnClick handler directly; by default an ad plays before
			// quitting.
			l_Quit.SendMessage("OnClick");
			Assert.False(Host.IsQuitRequested);
			Assert.False(GameObject.Find("Managers/MenuSound/Music").GetComponent<AudioSource>().isPlaying);
			// While the ad shows, the music has stopped and the Loading menu is up; the quit
			// request comes only after the ad.
			Assert.Contains("menu=Loading", Game.Do("run 0.1"));
			Assert.True(Host.IsQuitRequested);

			// A fresh process is needed for the second branch.
			Game.Reset();
			Game.Start();
			Game.Do("run 2.5");
			Game.Do("click OptionsButton");
			l_Quit = GameObject.Find("QuitButton");
			// The private flag is cleared, so the click takes the no-ad branch and requests the
			// quit at once.
			Host.SetField(l_Quit.GetComponent<QuitButton>(), "m_IsShowAd", false);
			l_Quit.SendMessage("OnClick");
			Assert.True(Host.IsQuitRequested);
		}

		[Fact]
		public void GeleePackagesShowTheirPricesTheStoreDeclinesAndATestPurchaseAddsTheGelee()
		{
			// The folder is kept so the restart at the end can read what was saved.
			string l_Folder = Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");

			Game.Do("click NextThemeButton");
			// The store's price string is split into a cost label and a currency label beside the
			// package's gelee amount.
			Assert.Equal(new[] { "30", "2,99", "€" }, new[] { MainMenuTests.Text("BuyPackageButton2Amount"), MainMenuTests.Text("BuyPackageButton2Cost"), MainMenuTests.Text("BuyPackageButton2Currency") });
			List<string> l_Logs = MainMenuTests.Logs();
			Game.Do("click BuyPackageButton2");
			Game.Do("click BuyPackageButton2");
			// The store declines each click separately, so two clicks log two declines and add no
			// gelee.
			Assert.Equal(2, l_Logs.FindAll(in_Log => in_Log.StartsWith("UnityPurchasing: purchase of 'GeleeRoyalePackageMedium' declined")).Count);
			Assert.Equal(0, PlayerData.Instance.ExtraGelee);

			Assert.True(StandardPurchasingModule.CompleteTestPurchase("GeleeRoyalePackageMedium"));
			// The test purchase is delivered on the next frame: the success menu opens and the
			// counters read 35.
			Assert.Contains("menu=PurchaseSuccess gelee=35", Game.Do("run 0.1"));
			Assert.Equal("35", MainMenuTests.Text("GeleeRoyaleCounter"));
			Assert.Equal("35", UnlockMenu.Instance.transform.Find("UnlockMenuContent/GeleeLabel").GetComponent<UILabel>().text);
			Assert.True(UnlockMenu.Instance.transform.Find("UnlockMenuContent/UnlockThemeButton").gameObject.activeSelf);

			// Same folder, new process: ExtraGelee reads 30 while the counters showed 35, so the
			// counter adds gelee kept apart from ExtraGelee.
			Game.Reset(l_Folder);
			Game.Start();
			Assert.Equal(30, PlayerData.Instance.ExtraGelee);
		}

		#endregion

		#region Branches

		[Fact]
		public void BoostersStayHiddenBelowTheirLevelAndUntilAnAdIsReadyAndASkippedAdLeavesThemOff()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(15, 20, 25);
			// Not ready before the menu loads, so no booster button may fly in.
			Advertisement.TestIsReady = false;
			Game.Do("run 2.5");
			Game.Do("click LevelButton" + Scenes.HAT_BOOSTER_LEVEL);
			Animation l_Hat = GameObject.Find("HatBoosterButton").GetComponent<Animation>();
			Animation l_Hole = GameObject.Find("HoleBoosterButton").GetComponent<Animation>();
			Game.Do("run 2.5");
			List<string> l_Logs = MainMenuTests.Logs();
			// A hidden button ignores the click: nothing is logged, and its clip neither plays nor
			// advances.
			Game.Do("click HatBoosterButton");
			Assert.Empty(l_Logs);
			Assert.False(l_Hat.isPlaying);
			Assert.Equal(0.0f, l_Hat[BOOSTER_CLIP].time);

			Advertisement.TestIsReady = true;
			// Once an ad is ready the hat button starts flying in, but the hole button stays
			// hidden at this level and ignores clicks.
			Game.Do("run 0.75");
			Assert.True(l_Hat.isPlaying);
			Assert.False(l_Hole.isPlaying);
			Assert.Equal(0.0f, l_Hole[BOOSTER_CLIP].time);
			Game.Do("click HoleBoosterButton");
			Assert.Empty(l_Logs);

			// A skipped ad grants nothing; the collider stays on so the button can be tried again,
			// and the check mark stays off.
			Advertisement.TestResult = ShowResult.Skipped;
			Game.Do("click HatBoosterButton");
			Assert.Contains("Advertisement: ad 'incentivisedVideoZone' shown, result Skipped", l_Logs);
			Assert.Empty(PlayerData.Instance.ActiveBoosters);
			Assert.True(GameObject.Find("HatBoosterButton").GetComponent<BoxCollider2D>().enabled);
			Assert.False(GameObject.Find("HatBoosterButtonChecked").GetComponent<UISprite>().enabled);
		}

		[Fact]
		public void APurchaseOpensPurchaseFailedWhenTheStoreIsNotInitializedOrLacksTheProduct()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			// Swaps in a package the store does not offer; clicking it opens PurchaseFailed
			// instead of starting a purchase.
			InAppPurchaseManager.Instance.Products[0] = new PremiumCurrencyPackage(PremiumProductType.GeleeRoyalePackageExtraLarge, 250);
			Game.Do("run 2.5");

			Game.Do("click NextThemeButton");
			Assert.Equal("250", MainMenuTests.Text("BuyPackageButton1Amount"));
			Assert.Contains("menu=PurchaseFailed", Game.Do("click BuyPackageButton1"));

			Game.Do("click PurchaseFailedCancelButton");
			// With no store controller, the package that the store otherwise declines also opens
			// PurchaseFailed.
			Host.SetField(InAppPurchaseManager.Instance, "m_StoreController", null);
			Game.Do("click NextThemeButton");
			Assert.Contains("menu=PurchaseFailed", Game.Do("click BuyPackageButton2"));
		}

		[Fact]
		public void APriceStaysWholeWhereItsCurrencySymbolIsUnknownOrNotInIt()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");
			// Set after the menu is up but before the theme page opens, so the labels are filled
			// from this metadata.
			InAppPurchaseManager.Instance.Products[0].metaData = Metadata("3,00 CHF", "CHF");
			InAppPurchaseManager.Instance.Products[1].metaData = Metadata("EUR 2,99", "EUR");

			Game.Do("click NextThemeButton");
			// In both cases the whole price string goes to the cost label and the currency label
			// is empty.
			Assert.Equal(new[] { "3,00 CHF", string.Empty }, new[] { MainMenuTests.Text("BuyPackageButton1Cost"), MainMenuTests.Text("BuyPackageButton1Currency") });
			Assert.Equal(new[] { "EUR 2,99", string.Empty }, new[] { MainMenuTests.Text("BuyPackageButton2Cost"), MainMenuTests.Text("BuyPackageButton2Currency") });
		}

		[Fact]
		public void APurchaseCompletedWhileTheUnlockMenuIsClosedIsGrantedToo()
		{
			Game.Reset();
			Game.Start();
			MainMenuTests.Played(5, 10, 15, 20, 25);
			Game.Do("run 2.5");

			// Completed from the main menu with the unlock menu closed, the purchase is still
			// granted and the success menu opens.
			Assert.True(StandardPurchasingModule.CompleteTestPurchase("GeleeRoyalePackageSmall"));
			Assert.Contains("menu=PurchaseSuccess gelee=15", Game.Do("run 0.1"));
			Game.Do("click PurchaseSuccessCancelButton");
			Game.Do("click NextThemeButton");
			// Opening the theme page afterwards shows the granted gelee and the package's amount
			// and cost.
			Assert.Equal(new[] { "15", "10", "0,99" }, new[] { MainMenuTests.Text("GeleeLabel"), MainMenuTests.Text("BuyPackageButton1Amount"), MainMenuTests.Text("BuyPackageButton1Cost") });
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Store data of a product as the store would report it.
		/// </summary>
		private static ProductMetadata Metadata(string in_Price, string in_Currency)
		{
			// Builds ProductMetadata through a non-public instance constructor, chosen by its two
			// string arguments: price and currency.
			return (ProductMetadata)Activator.CreateInstance(typeof(ProductMetadata), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { in_Price, in_Currency }, null);
		}

		#endregion
	}
}
