/*
 * Exercises the boss menu reached through the new game button: boss buttons, difficulty buttons
 * under hover, selection and long press, best times kept in PlayerPrefs, and the past-record tab.
 * Record keys join a boss name and a difficulty with a hyphen. Times stored in seconds are shown
 * as minutes, seconds and milliseconds separated by colons.
 */
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BossMenuTests : GameTest
{
    /// <summary>
    /// xUnit builds the class for each test, so every test starts from this same click and waits
    /// for the Menu scene.
    /// </summary>
    public BossMenuTests() => Run("wait 0.2", "click NewGameButton", "wait 1.5");

    [Fact]
    public void NewGameLoadsTheBossMenu()
    {
        Assert.Equal(new[] { "Persistent", "Menu" }, World.LoadedScenes);
    }

    [Fact]
    public void ABossButtonShowsItsDifficultiesAndBackGoesToTheBossChoice()
    {
        // A boss button opens its difficulties, shows only that boss's picture and record panel,
        // and stores the boss both in the combat record and on the difficulty buttons.
        Run("click TigerPioneerButton");
        Assert.True(Obj("ChooseDifficulty").activeSelf);
        Assert.False(Obj("RepeatBattle").activeSelf);
        Assert.True(Obj("TigerPioneerPicture").activeSelf);
        Assert.True(Obj("HXFRecord").activeSelf);
        Assert.False(Obj("DaShengRecord").activeSelf);
        Assert.Equal("虎先锋", Assets.combatRecord.boss_name);
        Assert.Equal(Boss.TigerPioneer, Get<LongPressToBegin>("QitianButton").currentBoss);

        // Back returns to the boss choice and hides the boss picture.
        Run("click BackToChooseBossButton");
        Assert.False(Obj("ChooseDifficulty").activeSelf);
        Assert.True(Obj("RepeatBattle").activeSelf);
        Assert.False(Obj("TigerPioneerPicture").activeSelf);
    }

    [Fact]
    public void HoverShowsTheTierRecordOrTheTryPromptAndExitHidesIt()
    {
        // The stored time belongs to the Rusheng tier.
        PlayerPrefs.SetFloat("大圣残躯-入圣", 125.678f);
        // Xingzhe has no stored time, so hovering it shows the try prompt instead of a record.
        Run("click DaShengButton", "pointer enter XingzheButton");
        Assert.Equal("行者", Assets.combatRecord.difficulty);
        Assert.True(Get<TMP_Text>("DaShengRecordHaveATry").enabled);
        Assert.False(Obj("DaShengRecordXingzhe").activeSelf);

        // The wait gives the hover a frame to show the challenge prompt.
        Run("pointer exit XingzheButton", "pointer enter RushengButton", "wait 0.05");
        Assert.True(Obj("LongPressToChallenge").activeSelf);
        Assert.True(Get<TMP_Text>("RushengName").enabled);
        Assert.False(Get<TMP_Text>("DaShengRecordHaveATry").enabled);
        // 125.678 s is 2 minutes, 5 seconds and 678 milliseconds, shown as "02:05:678".
        Assert.Equal("02:05:678", Get<TMP_Text>("DaShengRecordRushengTime").text);

        Run("pointer exit RushengButton");
        Assert.False(Obj("LongPressToChallenge").activeSelf);
        Assert.False(Get<TMP_Text>("RushengName").enabled);
    }

    [Fact]
    public void KeyboardSelectionShowsDetailsAndDeselectionHidesThem()
    {
        Run("click DaShengButton");
        // Keyboard selection through the EventSystem shows the same details as a pointer hover.
        EventSystem.current.SetSelectedGameObject(Obj("QitianButton"));
        Assert.True(Get<TMP_Text>("QitianName").enabled);
        Assert.Equal("齐天", Assets.combatRecord.difficulty);
        EventSystem.current.SetSelectedGameObject(null);
        Assert.False(Get<TMP_Text>("QitianName").enabled);
    }

    [Fact]
    public void AShortPressPinsTheButtonInsteadOfStartingTheFight()
    {
        // A 0.5 s hold is too short to start the fight.
        Run("click DaShengButton", "pointer enter RushengButton", "pointer down RushengButton", "wait 0.5", "pointer up RushengButton");
        // Releasing early empties the progress fill.
        Assert.Equal(0, Get<Image>("RushengButtonProgress").fillAmount);
        Assert.Same(Get<LongPressToBegin>("RushengButton"), LongPressToBegin.CurrentlySelected);
        Run("pointer exit RushengButton", "wait 1.5");
        // The pinned button keeps its name shown after the pointer leaves, and 1.5 s later the
        // menu is still the only scene.
        Assert.True(Get<TMP_Text>("RushengName").enabled);
        Assert.Equal(new[] { "Persistent", "Menu" }, World.LoadedScenes);
    }

    [Fact]
    public void HoldingADifficultySetsItAndStartsThatBossFight()
    {
        Run("click TigerPioneerButton", "pointer enter QitianButton", "pointer down QitianButton", "wait 0.55");
        // After 0.55 s of holding, the fill is about half.
        Assert.InRange(Get<Image>("QitianButtonProgress").fillAmount, 0.45f, 0.55f);
        Run("wait 0.6");
        // Past about 1.15 s the hold completes, and Qitian sets the second boss's health to 2600.
        Assert.Equal(2600, Assets.hxfToughLevel.maxHealth);
        Assert.Equal("齐天", Assets.combatRecord.difficulty);
        // Starting the fight clears the pinned button.
        Assert.Null(LongPressToBegin.CurrentlySelected);
        Run("wait 1");
        // The boss scene replaces the menu one second later.
        Assert.Equal(new[] { "Persistent", "TigerPioneer" }, World.LoadedScenes);
    }

    [Fact]
    public void BestTimesAreFormattedEmptyWhenMissingAndReset()
    {
        var time = TimeManager.Instance;
        // A missing record gives an empty string, not a zero time.
        Assert.Equal("", time.LoadBestTime("虎先锋", "行者"));
        PlayerPrefs.SetFloat("虎先锋-行者", 61.5f);
        // 61.5 s becomes "01:01:500".
        Assert.Equal("01:01:500", time.LoadBestTime("虎先锋", "行者"));
        time.ResetRecord("虎先锋", "行者");
        Assert.Equal("", time.LoadBestTime("虎先锋", "行者"));
    }

    [Fact]
    public void ALevelIndexOutsideTheTiersHidesEveryRecordPanel()
    {
        Run("click DaShengButton");
        Obj("DaShengRecordQitian").SetActive(true);
        // Index 4 matches no tier, so every panel is hidden, including the one turned on by hand.
        Get<MenuManager>("MenuManager").Show_Best_Record_by_menuManager(4);
        Assert.False(Obj("DaShengRecordQitian").activeSelf);
        Assert.False(Obj("DaShengRecordXingzhe").activeSelf);
    }

    [Fact]
    public void PastRecordTabShowsTheChosenTierTimeTwoFramesAfterOpening()
    {
        PlayerPrefs.SetFloat("大圣残躯-行者", 90f);
        // Boss 1 with Xingzhe points at the key stored at 90 s.
        Assets.combatRecord.Set_Bossname(1);
        Assets.combatRecord.SetDifficulty_xingzhe();
        Run("click PastRecordButton", "wait 0.016");
        Assert.True(Obj("PastRecordContent").activeSelf);
        // On the first frame after opening, the time text is still empty.
        Assert.Equal("", Get<TMP_Text>("PastRecordTimeTime").text);
        Run("wait 0.02");
        // Two frames in, 90 s is shown as "01:30:000".
        Assert.Equal("01:30:000", Get<TMP_Text>("PastRecordTimeTime").text);
        Run("click ClosePastRecordButton");
        Assert.False(Obj("PastRecordContent").activeSelf);
    }
}
