// TempHome and the online services.
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class HomeTests
{
	[Fact]
	public void StartUpFadesInThenShowsTheMenuAndPopsTheLogo()
	{
		// Reset and Host.Start are used instead of Home so the first 0.3 s can be inspected.
		Reset();
		Host.Start("TempHome");
		Host.Run(0.3f);
		Assert.True(Get<Canvas>("LoadingCanvas").enabled);
		Assert.False(Get<Canvas>("MenuCanvas").enabled);
		// Part-way through the start-up, the background is still fading in and the logo is still
		// growing toward full size.
		Assert.InRange(Get<CanvasRenderer>("Background").GetAlpha(), 0.1f, 0.3f);
		Assert.InRange(GameObject.Find("logo_dorrara").transform.localScale.x, 0.01f, 0.8f);
		Host.Run(5);
		Assert.False(Get<Canvas>("LoadingCanvas").enabled);
		Assert.True(Get<Canvas>("MenuCanvas").enabled);
		Assert.Equal(1, GameObject.Find("logo_dorrara").transform.localScale.x, 3);
		Assert.True(Logged("finished"));
		// Reset defaults to offline, where the web proxy is a closed port. The network check
		// fails, and none of the online services leaves its log line.
		Assert.False(GameServicesLib.instance.HasNetworkConnection);
		Assert.False(Logged("signed in") || Logged("billingSupportedEvent") || Logged("init :"));
		Assert.True(NoError());
	}

	[Fact]
	public void OnlineStartStartsEachEnabledService()
	{
		// The setup action runs before the first frame, so AdMob is already off when the services
		// start. That is why "init :" never appears.
		Home(true, () => GameServicesLib.instance.enableAdMob = false);
		Assert.True(GameServicesLib.instance.HasNetworkConnection);
		Assert.True(Logged("signed in") && Logged("billingSupportedEvent") && Logged("J'air récupérer") && Served("cd=Home"));
		Assert.False(Logged("init :"));
		Assert.True(NoError());
	}

	[Fact]
	public void BackHomeTheDuplicateCanvasesAreTrashedAndTheMenuShowsOnlyAtHome()
	{
		Home();
		// The first trip away and back makes the persistent objects from the first load meet the
		// copies that TempHome creates again.
		Load("CarShop");
		Assert.False(Get<Canvas>("MenuCanvas").enabled);
		Load("TempHome");
		// After the reload, the duplicates are already renamed "trash" but still exist. One more
		// step removes them.
		Assert.Equal(new[] { "GameServicesLib", "trash" }, GameObject.FindGameObjectsWithTag("LoadingManager").Select(g => g.name).OrderBy(n => n));
		Assert.Equal(new[] { "MenuCanvas", "trash" }, GameObject.FindGameObjectsWithTag("MenuCanvasManager").Select(g => g.name).OrderBy(n => n));
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("LoadingManager"));
		Assert.Single(GameObject.FindGameObjectsWithTag("MenuCanvasManager"));
		Assert.Single(Host.Objects, g => g.name == "GameManager");
		Assert.True(Get<Canvas>("MenuCanvas").enabled);
		Assert.True(NoError());
	}

	[Fact]
	public void PlayShowsTheLoadingProgressThenLoadsTheGarage()
	{
		Home();
		Click("Play");
		Assert.True(Get<Canvas>("LoadingCanvas").enabled);
		Host.Step();
		Host.Step();
		// After two frames of loading, the progress text reads 30%.
		Assert.Equal("Loading\n30%", Get<Text>("LoadingTEXTHome").text);
		Host.Step();
		Host.Step();
		Assert.Equal("CarShop", Application.loadedLevelName);
		Assert.False(Get<Canvas>("LoadingCanvas").enabled);
		Assert.True(Logged("LogPage CarShop"));
	}

	[Fact]
	public void RateOpensTheStorePageFromTheMenuAndTheLevel()
	{
		Home();
		Click("Rate");
		// The menu button and LevelManager.OpenRateGame open the same store page, so the count
		// goes from 1 to 2.
		Assert.Equal(1, Count("OpenURL market://details?id=com.studio.driftgame"));
		Load("Level");
		Get<LevelManager>("LevelManager").OpenRateGame();
		Assert.Equal(2, Count("OpenURL market://details?id=com.studio.driftgame"));
	}

	[Fact]
	public void LeaderboardShowsWhenSignedInAndNotOtherwise()
	{
		Home(true);
		Click("LeaderBoard");
		Assert.True(Logged("leaderboard drift_score: no score"));
		// Home resets the log, so the checks that follow see only the offline run. In that run the
		// player is not signed in and no board is shown.
		Home();
		Click("LeaderBoard");
		Assert.True(Logged("non ident"));
		Assert.False(Logged("leaderboard"));
	}

	[Fact]
	public void SeveralBoardsShowOneBoardOrConnectFirst()
	{
		// Game services are off in setup, so the player starts signed out. The test activates the
		// platform itself.
		GameServicesLib services = Home(true, () => GameServicesLib.instance.enableGameServices = false);
		services.HasSeveralLeaderboad = true;
		PlayGamesPlatform.Activate();
		services.showLeaderBoardMulti("laps");
		// The first call, made while signed out, signs in and lists the boards. The second call
		// then shows the board it was asked for.
		Assert.True(Logged("non ident") && Logged("signed in") && Logged("leaderboards: "));
		services.showLeaderBoardMulti("laps");
		Assert.True(Logged("leaderboard laps: no score"));
	}

	[Fact]
	public void ScoresReachTheirBoards()
	{
		GameServicesLib services = Home(true);
		services.submitScore("3308");
		// A value of the form "laps/12" posts 12 to the board laps. A bare number posts to
		// drift_score.
		services.submitScore("laps/12");
		services.showLeaderBoard();
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("laps");
		Assert.True(Logged("leaderboard drift_score: 3308") && Logged("leaderboard laps: 12"));
	}

	[Fact]
	public void OfflineOrSignedOutNoScoreIsPosted()
	{
		GameServicesLib services = Home();
		services.submitScore("3308");
		Host.Run(3);
		Assert.Equal(2, Count("finished"));
		services = Home(true, () => GameServicesLib.instance.enableGameServices = false);
		services.submitScore("3308");
		// Online but with game services off, the score is still not posted.
		Assert.False(Logged("Score Posted"));
	}

	[Fact]
	public void CheatCodeShowsTheCheatPanel()
	{
		Home();
		Get<TempManager>("TempManager").showCheatCode();
		Assert.NotNull(GameObject.Find("CheatPanel"));
	}

	[Fact]
	public void PurchasesPayOnlyWhenTheStorePaid()
	{
		Home(true);
		Load("CarShop");
		Host.Step();
		Click("Buy_packa");
		// No PayNext is armed, so the store reports this purchase as failed and no cash is paid.
		Assert.True(Logged("PurchaseFailOrCancel"));
		Assert.Equal(0, GameManager.instance.PlayerCash);
		// PayNext arms the next purchase to succeed. It is called again before the second paid
		// purchase.
		OnePF.OpenIAB.PayNext();
		Click("Buy_packd");
		Host.Step();
		// Pack d pays 50000 cash one frame later and sends a stats log to the studio server.
		Assert.Equal(50000, GameManager.instance.PlayerCash);
		Assert.True(Logged("play cash") && Served("/statsgames/log.php"));
		OnePF.OpenIAB.PayNext();
		Click("Buy_packe");
		// Pack e unlocks every car through the PlayerPrefs flag.
		Assert.Equal(1, PlayerPrefs.GetInt("AllCarsUnlocked"));
		OnePF.OpenIAB.queryInventory();
		// The inventory is empty because the bought packs were consumed.
		Assert.True(Logged("Inventory []"));
		Assert.True(NoError());
	}

	[Fact]
	public void OfflineNothingIsBought()
	{
		Home();
		Load("CarShop");
		Host.Step();
		Click("Buy_packa");
		// Offline, the purchase does not even reach the store, so nothing containing "purchase" is
		// logged.
		Assert.False(Logged("purchase"));
		Assert.Equal(0, GameManager.instance.PlayerCash);
	}

	[Fact]
	public void InventoryQueryConsumesWhatIsHeld()
	{
		Home(true);
		// Clearing the success handler keeps packb unconsumed. The first inventory query then
		// lists and consumes it, and the second query finds nothing.
		OpenIABEventManager.purchaseSucceededEvent = null;
		OnePF.OpenIAB.PayNext();
		OnePF.OpenIAB.purchaseProduct("packb", "");
		OnePF.OpenIAB.queryInventory();
		Assert.True(Logged("Inventory [packb]"));
		OnePF.OpenIAB.queryInventory();
		Assert.True(Logged("Inventory []"));
		// The failure handler is called directly and logs the reason it is given.
		GameServicesLib.instance.queryInventoryFailedEvent("timeout");
		Assert.True(Logged("inventory fail : timeout"));
	}

	[Fact]
	public void InterstitialLoadsShowsOnceAndEnds()
	{
		GameServicesLib services = Home(true);
		services.PreloadBanner();
		services.ShowBanner();
		// A preloaded interstitial is shown once. The second ShowBanner finds nothing to show.
		services.ShowBanner();
		Assert.Equal(1, Count("interstitial shown: ca-app-pub-0000000000000000/1111111111"));
		services.LoadAndShowBanner();
		Assert.True(Logged("Ad Loaded") && Logged("showing first banner"));
		// LoadAndShowBanner loads and shows in one call, bringing the count of shown interstitials
		// to 2.
		Assert.Equal(2, Count("interstitial shown"));
		services.PreloadBanner();
		services.DestroyBanner();
		services.ShowBanner();
		// Destroying the preloaded ad leaves the next ShowBanner with nothing to show.
		Assert.Equal(2, Count("interstitial shown"));
	}

	[Fact]
	public void NoAdsOfflineOrWithAdMobOff()
	{
		GameServicesLib services = Home();
		services.InitAdMob();
		services.PreloadBanner();
		services.LoadAndShowBanner();
		Assert.False(Logged("interstitial"));
		// Offline, the ad calls log nothing and raise no error.
		Assert.True(NoError());
		services = Home(true, () => GameServicesLib.instance.enableAdMob = false);
		services.LoadAndShowBanner();
		Assert.False(Logged("interstitial") || Logged("enable admob"));
	}

	[Fact]
	public void ServerConfigSetsTheAdRhythmAndThePromoButton()
	{
		Home(true);
		// For the default GameID, the server's config sets an ad every 4 games, a delay of 2.5 s
		// and a 64-pixel-wide promo image.
		Assert.Equal(4, GameManager.instance.Freq);
		Assert.Equal(2.5f, GameManager.instance.DelayPub);
		Assert.Equal(64, Get<Image>("BtPromo").sprite.texture.width);
		Click("BtPromo");
		// The click opens exactly one URL, the promoted game's store page.
		Assert.Equal(1, Count("OpenURL"));
		Assert.True(Logged("OpenURL market://details?id=com.studio.nextgame"));
	}

	[Fact]
	public void IncompleteOrMissingConfigGivesTheDefaults()
	{
		GameServicesLib services = Home(true, () => GameServicesLib.instance.GameID = 2);
		// With GameID 2 the config is incomplete. The defaults of every 2 games and a 1 s delay
		// apply, and serverDataCompleted stays false.
		Assert.Equal(2, GameManager.instance.Freq);
		Assert.Equal(1, GameManager.instance.DelayPub);
		Assert.False(services.serverDataCompleted);
		services = Home(true, () => GameServicesLib.instance.GameID = 99);
		// With GameID 99 no config arrives, so hasNetwork is false even online. The promo button
		// then falls back to the publisher search page and has no sprite.
		Assert.False(services.hasNetwork);
		Assert.Equal("market://search?q=pub:studio", services.AutoPromoMarketUrl);
		Click("BtPromo");
		Assert.True(Logged("OpenURL market://search?q=pub:studio"));
		Assert.Null(Get<Image>("BtPromo").sprite);
	}

	[Fact]
	public void AnalyticsHitsCarryThePageTitle()
	{
		GameServicesLib services = Home(true);
		services.LogPage("Garage view");
		// The step lets the hit go out. The title is form-encoded, so its space becomes '+'.
		Host.Step();
		Assert.True(Served("www.google-analytics.com/collect?") && Served("cd=Garage+view"));
		services.enableGoogleAnalytics = false;
		services.LogPage("Hidden");
		Host.Step();
		// With analytics off, the title never reaches the server.
		Assert.False(Served("Hidden"));
	}

	[Fact]
	public void ShareWritesTheScoreScreenshotAndSendsIt()
	{
		LevelManager level = Playing(false, 1);
		// The timer ends after 1 s, and the remaining time lets the results screen appear.
		Host.Run(4);
		Click("Share");
		Host.Step();
		Assert.True(Get<Canvas>("LoadingCanvas").enabled);
		Host.Run(5);
		Assert.False(Get<Canvas>("LoadingCanvas").enabled);
		string path = GameServicesLib.instance.picturePathToPost;
		Assert.Equal(Path.Combine(Application.persistentDataPath, "driftdrivershow0.png"), path);
		// PngWidth reads bytes 16–19 of the file, which hold the width from the PNG header. The
		// expected share picture is 480 pixels wide.
		Assert.Equal(480, PngWidth(File.ReadAllBytes(path)));
		Assert.True(Logged("LogPage native+share"));
		string intent = World.Log.Single(l => l.Contains("startActivity"));
		Assert.Contains("ACTION_SEND", intent);
		Assert.Contains("file:///" + path, intent);
		// The intent declares image/jpeg even though the file is a PNG.
		Assert.Contains("setType(image/jpeg)", intent);
		Assert.DoesNotContain("text/plain", intent);
		// The 1500 is the no-crash bonus, since the run scored no drift points.
		Assert.Contains("EXTRA_TEXT, Score : 1500", intent);
		Assert.True(NoError());
	}

	[Fact]
	public void CaptureKeepsTheScreenshotAndPutsItOnTheWall()
	{
		LevelManager level = Level();
		GameServicesLib services = GameServicesLib.instance;
		Host.SetKey(KeyCode.U, true);
		Host.Step();
		level.captureScreenShot();
		Host.Run(3.2f);
		// The capture plays the shutter sound once and marks the image for loading.
		Assert.Equal(1, Count("play shutter"));
		Assert.True(services.gotToLoadImage);
		Assert.Equal(Path.Combine(Application.persistentDataPath, "driftdrivershow0.png"), services.picturePathToPost);
		services.LoadImageOnWall();
		Host.Run(3.2f);
		// The wall and share images keep the full 1280-pixel screen width, unlike the 480-pixel
		// share picture.
		Assert.Equal(1280, GameObject.Find("PlaneImage").renderer.material.mainTexture.width);
		services.LoadAndDisplayShareImage();
		Host.Step();
		Assert.Equal(1280, PngWidth(services.imageToPost));
		// SetShareImage is called only after the end panel is made active.
		level.EndGamePanel.gameObject.SetActive(true);
		services.SetShareImage();
		Assert.NotNull(services.ShareImageComponent);
	}

	[Fact]
	public void ScreenshotCameraIsHandedToTheGameManager()
	{
		Level();
		Host.Step();
		// One frame after the level loads, its ScreenshotCam is the camera the GameManager holds.
		Assert.Same(Get<Camera>("ScreenshotCam"), GameManager.instance.screenshotCam);
	}
}
