using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// PopupManager (persistent, from scene 0): popups opened by key, their buttons, the back key, the toast.
public class PopupTests
{
	/// <summary>
	/// Unity's lookup skips inactive objects, so a text missing here is hidden.
	/// </summary>
	static List<string> Shown() { return Object.FindObjectsOfType<Text>().Select(t => t.text).ToList(); }

	/// <summary>
	/// The open popups, with the top one last.
	/// </summary>
	static List<GameObject> Stack { get { return PopupManager.Instance._currentActivePopUp; } }

	[Fact]
	public void BackKeyOnTheTitleAsksToQuitAndItsButtonsCancelOrQuit()
	{
		using (Session s = new Session())
		{
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
			Assert.Contains("Do you want to quit the game?", Shown());
			s.Do("PopUpExit.OnCancel");
			Assert.DoesNotContain("Quit Game", Shown());
			Assert.Empty(Stack);
			s.Do("Escape");
			s.Do("PopUpExit.OnConfirm");
			Assert.True(Engine.QuitRequested);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// One row per popup class: its localized texts show, its cancel reaches the caller's cancel and closes it,
	/// its confirm reaches the caller's confirm (the angel shop's buttons pass the package index).
	[Theory]
	[InlineData("Buff_0", "PopupBuff", "Angel's Blessing", "Watch an ad to receive a blessing.\nAll stats go up!", "", "ok:")]
	[InlineData("Gold_0", "PopupGold", "Double Gold", "(7 X2)", "", "ok:")]
	[InlineData("Error_0", "PopupError", "Notice", "No ad is available right now. Please try again later.", "", "ok:")]
	[InlineData("Exit_0", "PopUpExit", "Quit Game", "Do you want to quit the game?", "", "ok:")]
	[InlineData("Review_0", "PopupReview", "Enjoying the game?", "A rating would help us a lot!", "", "ok:")]
	[InlineData("CanSkip_0", "PopupCanSkip", "Jump Unlocked", "You can now start from 0 kills!", "", "ok:")]
	[InlineData("AngelShop_0", "PopupStarterPackOne", "Weapon Package", "Limited package!", " 2", "ok:2")]
	[InlineData("OKINAPP_0", "PopUpAngelConfirm", "Delivered", "OK", "", "ok:")]
	public void EachPopupShowsItsTextsAndAnswersTheCaller(string key, string popup, string title, string text, string confirmArg, string confirmed)
	{
		using (Session s = new Session())
		{
			// the gold popup is the game scene's: its coin line reads the game's coins
			GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
			game.gameObject.SetActive(false);
			typeof(GameManager).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, game);
			game._currentCoin = 7;
			List<string> calls = new List<string>();
			// ok is given as both confirm callbacks. calls records what reached the caller, in
			// order.
			CallbackDelegate ok = v => calls.Add("ok:" + v), cancel = v => calls.Add("cancel");

			PopupManager.Instance.ActivePopup(key, ok, ok, cancel);
			Assert.Contains(title, Shown());
			Assert.Contains(text, Shown());
			s.Do(popup + ".OnCancel");
			Assert.Equal(new[] { "cancel" }, calls);
			Assert.DoesNotContain(title, Shown());
			Assert.Empty(Stack);

			calls.Clear();
			PopupManager.Instance.ActivePopup(key, ok, ok, cancel);
			// The angel shop's confirm takes a package index, and it comes back as "ok:2".
			s.Do(popup + ".OnConfirm" + confirmArg);
			Assert.Equal(confirmed, calls[0]);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void APopupOpenedWithoutACancelStillClosesOnCancel()
	{
		using (Session s = new Session())
		{
			PopupManager.Instance.ActivePopup("CanSkip_0");
			Assert.Contains("Jump Unlocked", Shown());
			s.Do("PopupCanSkip.OnCancel");
			Assert.DoesNotContain("Jump Unlocked", Shown());
			Assert.Empty(Stack);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void BackKeyClosesTheTopOfTwoThenTheOtherThenFallsThroughToTheTitle()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnOptionOpen");
			// A popup opens over the option window, so the back key has two to close.
			s.Do("TitleManager.CloudSave");
			OptionController option = s.Find<OptionController>();
			Assert.Contains("Save to Cloud", Shown());
			s.Do("Escape");
			Assert.DoesNotContain("Save to Cloud", Shown());
			Assert.True(option.gameObject.activeSelf);
			s.Do("Escape");
			Assert.False(option.gameObject.activeSelf);
			Assert.DoesNotContain("Quit Game", Shown());
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void BackKeyClosesTheAchievementsThenAsksToQuit()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnAchieveOpen");
			AchievemantController achieve = s.Find<AchievemantController>();
			s.Do("Escape");
			Assert.False(achieve.gameObject.activeSelf);
			Assert.DoesNotContain("Quit Game", Shown());
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// The credits set the back-key state (true); the back key closes them, and the title's handler, given true,
	/// spends one press resetting it through SetActiveFalse(false) before asking to quit again.
	[Fact]
	public void BackKeyClosesTheCreditsAndThenTheTitleAsksToQuitAgain()
	{
		using (Session s = new Session())
		{
			s.Frames(1);   // the title's Start
			s.Do("TitleManager.EventCreditOn");
			CreditManager credits = s.Find<CreditManager>();
			s.Do("Escape");
			Assert.False(credits.gameObject.activeSelf);
			Assert.DoesNotContain("Quit Game", Shown());
			s.Do("Escape");
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// The angel shop's cancel (and the back key) ask "leave the shop?" on top of the shop: "no" goes back to the shop,
	/// "yes" closes both; then the title's back key asks to quit again.
	[Fact]
	public void LeavingTheAngelShopAsksFirstAndNoKeepsTheShopOpen()
	{
		using (Session s = new Session())
		{
			// With this play count, closing the shop brings up the angel shop.
			DataManager.Instance.SetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT, 3);
			GameObject shop = PopupManager.Instance._angelShopPopUp.gameObject;
			GameObject quit = PopupManager.Instance._exitAngelShopPopUp.gameObject;
			s.Do("TitleManager.OnShopOpen");
			s.Do("ShopController.CloseShop");
			Assert.Contains("Weapon Package", Shown());
			s.Do("PopupStarterPackOne.OnCancel");
			// The leave question sits above the shop rather than replacing it.
			Assert.Equal(new[] { shop, quit }, Stack);
			Assert.Contains("Leave the shop? This offer may not come again.", Shown());
			s.Do("PopUpExit.OnCancel");
			Assert.Equal(new[] { shop }, Stack);
			Assert.True(shop.activeSelf);
			s.Do("Escape");
			Assert.Equal(new[] { shop, quit }, Stack);
			s.Do("PopUpExit.OnConfirm");
			Assert.Empty(Stack);
			Assert.False(shop.activeSelf || quit.activeSelf);
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheToastHidesItself()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnShopOpen");
			// Buying with no gold shows the toast.
			s.Do("UpgradeStatsInfo.OnBuy");
			GameObject toast = PopupManager.Instance._toastPopUp;
			Assert.True(toast.activeSelf);
			Assert.Equal("Not enough gold.", PopupManager.Instance._toastText.text);
			// It must hide itself within 120 frames.
			s.Until(() => !toast.activeSelf, 120);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
