/*
 * Drives the game's device bridge end to end. Each test starts the game with Game.Start, acts
 * through GUI button methods or Device.Send callbacks, and then checks the strings in
 * AndroidJavaObject.Calls, where each outgoing device call is recorded in order. The tests cover
 * the ad rules, rewarded video, platform sign-in, cloud-save sync and the cloud screen, a local
 * developer archive, and the exit flow. TestScene points the web host at a port where nothing
 * listens, so each network-dependent button here takes its offline path.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : TestScene
{
    [Fact]
    public void AdsAreAllowedOnlyMoreThanThirtyDaysAfterTheLastPurchase()
    {
        Game.Start();
        Assert.True(GameManager.Instance.isAccessAd);
        // A purchase 29 days ago blocks ads, while one 30 days and one second ago allows them
        // again, so the cut-off falls within that last second.
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(DateTime.Now.AddDays(-29));
        Assert.False(GameManager.Instance.isAccessAd);
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(DateTime.Now.AddDays(-30).AddSeconds(-1));
        Assert.True(GameManager.Instance.isAccessAd);
        // enableAD overrides the date. With the old purchase still recorded, turning it off alone
        // is enough to deny ads.
        GameManager.Instance.enableAD = false;
        Assert.False(GameManager.Instance.isAccessAd);
    }

    [Fact]
    public void ALoadedVideoRewardsOnlyWhenTheDeviceReportsItWatchedAndOnlyOnce()
    {
        // Failing past the checkpoint leaves the results screen, which preloads a video. Last with
        // a filter finds the newest call that mentions VideoAd, wherever it sits in the log.
        ResultsGui results = Game.FailFirstStagePastItsCheckpoint();
        Assert.EndsWith("loadVideoAd()", AndroidJavaObject.Calls.Last(c => c.Contains("VideoAd")));
        Device.Send("onLoadVideoOk", "");
        results.adCheckCoinBtn.Press();
        Assert.EndsWith("showVideoAd()", AndroidJavaObject.Calls.Last());
        // Five seconds pass with no completion callback and the game stays failed, so showing the
        // video grants nothing by itself.
        EngineLoop.Run(5);
        Assert.Equal(GameState.FinishedFailed, GameController.Instance.state);

        // Completion is sent twice, yet the ball is back at the last checkpoint and the label
        // reads "2nd try", so the reward applies once and the video cache flag is cleared.
        Device.Send("onVideoCompleted", "");
        Device.Send("onVideoCompleted", "");
        EngineLoop.Run(3);
        Assert.Equal(GameController.Instance.playStatsController.lastCheckpoint.position.index, GameController.Instance.ballController.ball.GetPosition().index);
        Assert.Equal("2nd try", Game.Find<IngameGui>().stageInfo.triesText.text);
        Assert.False(ADMgr.Instance.cacheHasVideo);
    }

    [Fact]
    public void WithoutAConnectionThePlatformButtonsShowTheNoConnectionDialogAndASignedInPlayerGetsTheSubButtons()
    {
        Game.Start();
        Game.Menu.popupLayer.CloseCurrent();
        MainMenuGui main = Game.Find<MainMenuGui>();
        // Each of the five buttons must show the offline message without leaving the waiting
        // blocker up. The popup is closed each time so the next press starts from an empty layer.
        foreach (Action press in new Action[] { main.ButtonGooglePlayPressed, main.ButtonAchievementsPressed, main.ButtonLeaderboardPressed, main.MoreGamesButton, main.ButtonOfferWall })
        {
            press();
            Assert.Equal("No internet connection.", Game.Menu.messagePopup.messageText.text);
            Assert.False(WaitingBlocker.Instance.IsWaiting);
            Game.Menu.popupLayer.CloseCurrent();
        }
        Assert.False(PluginManager.Instance.GamePlatform.IsSignedIn());

        // Once signed in, the same platform button opens the sub-buttons instead of the offline
        // message. Logout both closes them and signs the player out.
        PluginManager.Instance.GamePlatform.CompleteSignIn();
        main.ButtonGooglePlayPressed();
        Assert.True(main.subbuttons.IsOpened);
        main.ButtonLogoutPressed();
        Assert.False(main.subbuttons.IsOpened);
        Assert.False(PluginManager.Instance.GamePlatform.IsSignedIn());
    }

    [Fact]
    public void AutoSyncShowsAnErrorUntilThePlayerIsSignedIn()
    {
        Game.Start();
        // The setting is saved and the game restarted so it is read at start. With no signed-in
        // player, the indicator is red and no sync runs.
        SaveManager.Instance.AutoSync = CloudSaveAutoSync.On;
        Game.Start();
        MainMenuGui main = Game.Find<MainMenuGui>();
        Assert.Equal(Color.red, main.cloudSaveIndicator.image.color);
        Assert.False(SaveManager.Instance.Syncronizing);

        PluginManager.Instance.GamePlatform.CompleteSignIn();
        StoreGui store = Game.Find<StoreGui>();
        // After sign-in, returning to the main menu from another screen is where the indicator is
        // expected to turn green.
        main.ButtonOpenScreen(store);
        store.ButtonBackToPreviousScreen();
        Assert.Equal(Color.green, main.cloudSaveIndicator.image.color);
    }

    [Fact]
    public void TheCloudSaveScreenNeedsALoginThenSavesAndLoadsThroughTheDevice()
    {
        Game.Start();
        Game.Menu.popupLayer.CloseCurrent();
        CloudSaveGui cloud = Game.Find<CloudSaveGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(cloud);
        // Saving before any login shows the cloud screen's login message and sends nothing.
        cloud.SaveBtn.Press();
        Assert.Equal("云存账号登录失败，请登录后重试", Game.Menu.messagePopup.messageText.text);
        Game.Menu.popupLayer.CloseCurrent();

        // LoginCallBack carries a PlayerUid. The archive text is kept here so later loads can be
        // compared against it.
        Device.Send("LoginCallBack", "{\"PlayerUid\":\"u1\"}");
        string archive = File.ReadAllText(FileManager.LocalSavePath);
        cloud.SaveBtn.Press();
        // Button 0 of the confirm popup sends the upload with the player id.
        // SaveSuccessUnityCallBack then ends the saving state.
        Game.Menu.messagePopup.ButtonPressed(0);
        Assert.StartsWith("com.dalbetra.game.MainActivity.result.doAndroidCloudSave(giu", AndroidJavaObject.Calls.Last());
        Device.Send("SaveSuccessUnityCallBack", "");
        Assert.False(cloud.isSaving);

        // The 500 coins added after the save let the load be seen restoring 50 from the stored
        // archive text.
        SaveManager.Instance.AddCoinsOutsideOfStage(500);
        cloud.LoadBtn.Press();
        Game.Menu.messagePopup.ButtonPressed(0);
        Assert.EndsWith("doAndroidCloudLoad(giu)", AndroidJavaObject.Calls.Last());
        Device.Send("LoadSuccessUnityCallBack", archive);
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());

        // A damaged payload must not replace the local archive. Two seconds later, the file still
        // holds the earlier text.
        Device.Send("LoadSuccessUnityCallBack", "damaged");
        EngineLoop.Run(2);
        Assert.Equal(archive, File.ReadAllText(FileManager.LocalSavePath));
    }

    [Fact]
    public void TheDevelopersLocalCloudArchiveGivesBackTheSaveItWasGiven()
    {
        Game.Start();
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Talvotor/Resources/MyCloud"));
        // The game starts at 50 coins, plus 25 gives 75 at upload. The later 100 makes 175, so
        // reading 75 after DownLoad shows that the uploaded save came back.
        SaveManager.Instance.AddCoinsOutsideOfStage(25);
        TestCloud.Instance.UpLoad();
        SaveManager.Instance.AddCoinsOutsideOfStage(100);

        TestCloud.Instance.DownLoad();
        Assert.Equal(75, SaveManager.Instance.GetTotalCollectedCoins());
        // DecryptCloudArchive writes the archive as plain JSON, which must hold the uploaded coin
        // count.
        TestCloud.Instance.DecryptCloudArchive();
        string plain = File.ReadAllText(Path.Combine(Application.dataPath, "Talvotor/Resources/testEncryptSaveData.json"));
        Assert.Contains("\"coins\":75", plain);
    }

    [Fact]
    public void ExitAsksTheDeviceToExitOrFirstOffersTheCloudUploadWhenLoggedIn()
    {
        Game.Start();
        MainMenuGui main = Game.Find<MainMenuGui>();
        // Without a cloud login, the exit button sends ExitGame at once.
        main.ButtonExitPressed();
        Assert.EndsWith("ExitGame()", AndroidJavaObject.Calls.Last());

        Device.Send("CloudLoginUnityCallBack", "");
        // The call count is noted so that only calls made after this press are searched. Once
        // logged in, exit first waits to ask about uploading, and button 0 of that question then
        // exits.
        int calls = AndroidJavaObject.Calls.Count;
        main.ButtonExitPressed();
        EngineLoop.Run(1.5f);
        Assert.Equal("您还没有上传本次游玩的存档，需需要上传存档至云端嘛?", Game.Menu.messagePopup.messageText.text);
        Assert.DoesNotContain(AndroidJavaObject.Calls.Skip(calls), c => c.EndsWith("ExitGame()"));
        Game.Menu.messagePopup.ButtonPressed(0);
        Assert.EndsWith("ExitGame()", AndroidJavaObject.Calls.Last());

        // While the more-games panel is shown, the exit button makes no device call at all.
        MoreGamesPanelController.Instance.Show();
        calls = AndroidJavaObject.Calls.Count;
        main.ButtonExitPressed();
        Assert.Equal(calls, AndroidJavaObject.Calls.Count);
    }
}
