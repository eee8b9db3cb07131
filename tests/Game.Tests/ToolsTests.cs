/*
 * Covers the debug options panel, saved audio and language settings, and the terrain editor's tile
 * selection, pickup editing and touch camera. Debug mode follows the GAME_DEBUG variable as it
 * stands at Game.Start. Touches are fed by editing Input.touches between engine steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests : TestScene
{
    [Fact]
    public void DebugOptionsShowOnlyInDebugModeAndResetProgressOrSkipTheTutorial()
    {
        Game.Start();
        Assert.Null(Game.Find<DebugOptionsGui>());
        // The variable belongs to the whole process and TestScene does not clear it. The finally
        // block clears it so later tests start without the panel.
        Environment.SetEnvironmentVariable("GAME_DEBUG", "1");
        try
        {
            Game.Start();
            DebugOptionsGui debug = Game.Find<DebugOptionsGui>();
            debug.ButtonSkipTutorial();
            Assert.True(SaveManager.Instance.IsTutorialCompleted());
            SaveManager.Instance.AddCoinsOutsideOfStage(10);
            // Reset undoes both the skipped tutorial and the added 10 coins, going back to 50.
            debug.ButtonResetProgress();
            Assert.False(SaveManager.Instance.IsTutorialCompleted());
            Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DEBUG", null);
        }
    }

    [Fact]
    public void VolumesAndTheTapIndicatorAreSavedAndHeardAndTheSavedLanguageIsLoaded()
    {
        Game.Start();
        var heard = new List<NativeAudioType>();
        // Only the three volume setters raise onChangeVolumeEvent, once each and in order. The tap
        // indicator and language changes add nothing.
        SaveManager.Instance.onChangeVolumeEvent += heard.Add;
        SaveManager.Instance.MasterVolume = 0.5f;
        SaveManager.Instance.MusicVolume = 0.4f;
        SaveManager.Instance.SoundVolume = 0.3f;
        SaveManager.Instance.TapIndicator = false;
        SaveManager.Instance.ChangeLanguage("xx");
        Assert.Equal(new[] { NativeAudioType.Master, NativeAudioType.Music, NativeAudioType.Sound }, heard);

        Game.Start();
        Assert.Equal(new[] { 0.5f, 0.4f, 0.3f }, new[] { SaveManager.Instance.MasterVolume, SaveManager.Instance.MusicVolume, SaveManager.Instance.SoundVolume });
        Assert.False(SaveManager.Instance.TapIndicator);
        // The code "xx" is saved as given, but the loaded culture is "en", so lookups return
        // English text.
        Assert.Equal("xx", SaveManager.Instance.GetLanguageCode());
        Assert.Equal("en", SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        Assert.Equal("OK", SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok"));
    }

    [Fact]
    public void TheTerrainEditorSelectsATileByTouchAndTogglesItsPickup()
    {
        Game.Start();
        Game.Find<MainMenuGui>().ButtonEditorPressed();
        EngineLoop.Step(2);
        TerrainEditorController editor = TerrainEditorController.Instance;
        Assert.NotNull(editor);

        // Toggling Coin twice on cell 2,0 first adds the pickup, then removes it.
        editor.SetSelectItemPosition(new Position(2, 0));
        Assert.Equal(new Position(2, 0), editor.selectedTileData.position);
        TerrainEditorGuiPropertySelectController properties = TerrainEditorGuiPropertySelectController.Instance;
        properties.CreateOrDeletePickUp(PickupType.Coin);
        Assert.Equal(PickupType.Coin, editor.level.GetTile(new Position(2, 0)).data.pickupData.pickupType);
        properties.CreateOrDeletePickUp(PickupType.Coin);
        Assert.Null(editor.level.GetTile(new Position(2, 0)).data.pickupData);

        // Opening the select panel for the pickup property creates a pickup. DeleteProperty
        // removes it and reports on the status bar.
        properties.SelectPickupProperty();
        properties.ActiveSelectPanel();
        Assert.NotNull(editor.level.GetTile(new Position(2, 0)).data.pickupData);
        properties.SelectPickupProperty();
        properties.DeleteProperty();
        Assert.Null(editor.level.GetTile(new Position(2, 0)).data.pickupData);
        Assert.Equal("Pickup tulajdonságok törlése sikeres.", TerrainEditorPanelController.Instance.statusBar.text);

        // An x of -3 is clamped to 0. With no pickup there, the status bar shows the other
        // message.
        editor.SetSelectItemPosition(new Position(-3, 4));
        Assert.Equal(new Position(0, 4), editor.selectedTileData.position);
        properties.SelectPickupProperty();
        Assert.Equal("Nem jelöltél ki elemet.", TerrainEditorPanelController.Instance.statusBar.text);
    }

    [Fact]
    public void DraggingATouchPansTheEditorCameraAndATapSelectsTheCellUnderIt()
    {
        Game.Start();
        Game.Find<MainMenuGui>().ButtonEditorPressed();
        EngineLoop.Step(2);
        Camera camera = TerrainEditorController.Instance.mainCamera;
        Vector3 start = camera.transform.position;

        // A touch dragged from x 500 to 300 moves the camera to a larger x and leaves y unchanged.
        Input.touches.Add(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        EngineLoop.Step();
        foreach (float x in new[] { 400f, 300f })
        {
            Input.touches[0] = new Touch { position = new Vector2(x, 500), phase = TouchPhase.Moved };
            EngineLoop.Step();
        }
        Input.touches[0] = new Touch { position = new Vector2(300, 500), phase = TouchPhase.Ended };
        EngineLoop.Step();
        Input.touches.Clear();
        Assert.True(camera.transform.position.x > start.x);
        Assert.Equal(start.y, camera.transform.position.y);

        TerrainEditorController.Instance.SetSelectItemPosition(new Position(3, 2));
        TerrainEditorCameraController.Instance.CameraToSelected();
        EngineLoop.Step(2);
        // After centring on 3,2, a lone Ended touch at world point 5.5, 0.75 selects cell 5,2, and
        // nothing may be logged as an error.
        Vector3 cell = camera.WorldToScreenPoint(new Vector3(5.5f, 0.75f, 0f));
        Input.touches.Add(new Touch { position = cell, phase = TouchPhase.Ended });
        EngineLoop.Step();
        Input.touches.Clear();
        Assert.Equal(new Position(5, 2), TerrainEditorController.Instance.selectedTileData.position);
        Assert.Empty(Debug.errors);
    }
}
