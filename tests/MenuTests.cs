/*
 * Drives the menu through scripted input strings passed to Run, then checks the loaded scenes, UI
 * selection, image alphas, the audio mixer and saved preferences. Each test opens with a short
 * wait so the boot scene can hand over to the main menu before any input arrives. Restart begins a
 * fresh run, so a test can check what a later start reads back from PlayerPrefs.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartBootsIntoTheMainMenuWithNewGameSelected()
    {
        Run("wait 0.2");
        Assert.Equal(new[] { "Persistent", "MainMenu" }, World.LoadedScenes);
        // The boot object is gone once the menu is up, and no exception was raised on the way.
        Assert.Null(Obj("InitialLoad"));
        Assert.Equal("NewGameButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.Empty(World.Exceptions);
    }

    [Fact]
    public void GuideAndBackSwapScenesAndDropARequestDuringTheLoad()
    {
        // TrainButton is clicked while the Guide load is still running, so it tests a second
        // request arriving mid-transition.
        Run("wait 0.2", "click GuideButton", "click TrainButton", "wait 0.3");
        // An alpha above 0.5 after 0.3 s shows the fade to black is under way when the second
        // click lands.
        Assert.True(Get<Image>("FadeImage").color.a > 0.5f);
        Run("wait 1");
        // The run ends on Guide and not on a training scene, so the click made during the load was
        // dropped.
        Assert.Equal(new[] { "Persistent", "Guide" }, World.LoadedScenes);
        Assert.Null(Obj("NewGameButton"));
        Run("click GuideBackButton", "wait 1.5");
        Assert.Equal(new[] { "Persistent", "MainMenu" }, World.LoadedScenes);
        // Precision 2 accepts any alpha that rounds to zero at two decimals, so the fade back must
        // have finished within the 1.5 s wait.
        Assert.Equal(0, Get<Image>("FadeImage").color.a, 2);
    }

    [Fact]
    public void SettingsFadeThePanelInAndOutAndShowOneTabAtATime()
    {
        Run("wait 0.2", "click SettingButton", "wait 0.25");
        // At 0.25 s the mask is partway dark but the panel is still off; the panel is only
        // switched on once the fade-in has gone further.
        Assert.False(Obj("SettingPanel").activeSelf);
        Assert.InRange(Get<Image>("BlackMask").color.a, 0.3f, 0.7f);
        Run("wait 0.35");
        Assert.True(Obj("SettingPanel").activeSelf);
        Run("wait 1.5");
        // An exact zero alpha shows the mask faded back out after the panel appeared, and the
        // sound tab then receives focus.
        Assert.Equal(0, Get<Image>("BlackMask").color.a);
        Assert.Equal("SoundTab", EventSystem.current.currentSelectedGameObject.name);

        Run("click SkillTab");
        Assert.True(Obj("SkillContent").activeSelf);
        Run("click SoundTab");
        // Opening one tab hides the other, so only one content block is active at a time.
        Assert.False(Obj("SkillContent").activeSelf);
        Assert.True(Obj("SoundContent").activeSelf);

        Run("click CloseSettingButton", "wait 0.6");
        Assert.False(Obj("SettingPanel").activeSelf);
    }

    [Fact]
    public void HoverHighlightsAButtonUntilThePointerLeaves()
    {
        Run("wait 0.2", "pointer enter GuideButton");
        // Hover both enables the button's background image and turns its label black; leaving
        // disables the image again.
        Assert.True(Get<Image>("GuideButton").enabled);
        Assert.Equal(Color.black, Obj("GuideButton").GetComponentInChildren<TMPro.TMP_Text>().color);
        Run("pointer exit GuideButton");
        Assert.False(Get<Image>("GuideButton").enabled);
    }

    [Fact]
    public void VolumeSliderDrivesTheMixerAndIsSavedAtOnce()
    {
        // The touch presses and releases on the volume slider at x = 50 to set its value.
        Run("wait 0.2", "click SettingButton", "wait 2", "click SoundTab", "touch down 0 50 0", "wait 0.05", "touch up 0 50 0");
        Assert.Equal(0.625f, Get<Slider>("VolumeSlider").value, 3);
        Assets.mixer.GetFloat("MasterVolume", out var db);
        // The mixer holds -17.5 dB for the slider value 0.625, and the same 0.625 is written to
        // PlayerPrefs straight away, with no closing of the panel needed.
        Assert.Equal(-17.5f, db, 3);
        Assert.Equal(0.625f, PlayerPrefs.GetFloat("MasterVolume"), 3);

        // After the restart the slider and mixer already show the saved value, before the settings
        // panel is opened.
        Restart();
        Run("wait 0.2");
        Assert.Equal(0.625f, Get<Slider>("VolumeSlider").value, 3);
        Assets.mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(-17.5f, db, 3);

        // With the direction mirrored, a touch further left gives a higher value: x = -150 reads
        // 0.875, against 0.625 for x = 50 in the normal direction.
        Get<Slider>("VolumeSlider").direction = Slider.Direction.RightToLeft;
        Run("click SettingButton", "wait 2", "click SoundTab", "touch down 0 -150 0", "wait 0.05", "touch up 0 -150 0");
        Assert.Equal(0.875f, Get<Slider>("VolumeSlider").value, 3);
    }

    [Fact]
    public void SkillBallChoiceIsSavedShownAndRestoredOnTheNextStart()
    {
        Run("wait 0.2", "click SettingButton", "wait 2", "click SkillTab", "click StandOnlyButton");
        // The choice is saved under the label text itself, the same string the panel shows.
        Assert.Equal("全立棍", PlayerPrefs.GetString("current_chosen_skill_prefab"));
        Assert.Equal("全立棍", Get<TMPro.TMP_Text>("ChosenSkillLabel").text);

        Restart();
        Run("wait 0.2", "click NewGameButton", "wait 1.5", "click DaShengButton", "pointer enter XingzheButton",
            "pointer down XingzheButton", "wait 1.2", "pointer up XingzheButton", "wait 8");
        // Except returns distinct values, so once the ding and solidStone balls are removed, a row
        // holding only stand balls collapses to a single "stand".
        Assert.Equal(new[] { "stand" }, Row().Except(new[] { "ding", "solidStone" }));

        Restart();
        // Right after the restart the default prefab1 is still set; the saved choice shows up as
        // prefab3 only once the skill tab has been opened.
        Assert.Equal(Prefab.prefab1, Assets.chosenBallPrefab.currentPrefab);
        Run("wait 0.2", "click SettingButton", "wait 2", "click SkillTab");
        Assert.Equal(Prefab.prefab3, Assets.chosenBallPrefab.currentPrefab);
        Assert.Equal("全立棍", Get<TMPro.TMP_Text>("ChosenSkillLabel").text);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Run("wait 0.2", "click QuitButton", "wait 1");
        Assert.True(World.Quit);
        Assert.Contains("Quit!", Log);
    }
}
