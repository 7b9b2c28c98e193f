/*
 * Plays the desktop scene through typed actions ("wait", "click", "drag", "key") and asserts on
 * slots, apps, RAM, clock and tutorial state afterwards. The Play base rebuilds the scene for
 * every test, and parallelization is off, so the shared singletons start fresh each time. Slot(i)
 * is the i-th desktop position and App(i) is the app it holds; "wait" lets the scene's time-driven
 * code run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DesktopTests : Play {
    [Fact]
    public void StartUpWakesTheDesktopAndTheTutorialSpeaks() {
        // Two seconds are enough for the tutorial's first line to show; the first four slots hold
        // the clock, two fixed apps, and then an empty transparent slot.
        Do("wait 2");
        Assert.Equal(new[] { "Clock_Icon", "Settings_Icon", "LCTalk_Icon", "Transparent" },
            new[] { 0, 1, 2, 3 }.Select(i => Slot(i).button.image.sprite.name));
        Assert.True(Slot(0).isClock && Slot(1).fixedapp && Slot(3).empty);
        Assert.Equal("<color=white>20%</color>", Desk._RamAmount.text);
        Assert.Equal("教学用AI", Seen("Name").GetComponent<Text>().text);
        Assert.Equal(Tutor.intro[0], Seen("Content").GetComponent<Text>().text);
    }

    [Fact]
    public void TutorialWalksToItsEndAndStartsTheClock() {
        // Opening and closing the store before the tutorial starts must not advance it, so
        // progress stays 0.
        Do("wait 3", "click StoreButton", "click CloseStore");
        Assert.Equal(0, Tutor.progress);
        // The helper walks every tutorial step and installs ChatCPU by default, which unfreezes
        // the clock.
        Tutorial();
        Assert.False(Tutor.tutorialon);
        Assert.False(Clock.frozen);
        Assert.InRange(App(1).shielding, -2, 90);
        Assert.Equal(100, App(1).Energy);
        Do("wait 4");
        Assert.Equal("<color=white>06:15</color>", Seen("Time").GetComponent<Text>().text);
        Assert.Equal("早晨", Seen("Period").GetComponent<Text>().text);
    }

    [Fact]
    public void InstallFillsTheFirstEmptySlotOnlyWithEnoughRam() {
        // Buying NewBean uses up all 20 RAM, so the following ChatCPU purchase is refused and slot
        // 4 stays empty.
        Do("click StoreButton", "click GetNewBean", "click GetChatCPU");
        Assert.Equal(0, Desk.Ram);
        Assert.Equal("已安装", Seen("InstallNewBean").transform.GetChild(2).GetComponent<Text>().text);
        Assert.Same(Scene.Apps["NewBean"], App(3));
        Assert.Equal("NewBean_Icon", Slot(3).button.image.sprite.name);
        Assert.False(App(3).gui.gameObject.activeSelf);
        Assert.True(Slot(4).empty);
        Assert.Equal("未安装", Seen("InstallChatCPU").transform.GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void DataModeShowsNumbersAndLocksButtons() {
        App(0).shielding = 30;
        Do("click ModeButton");
        // Data mode shows energy on the first line and shielding on the second, each in its own
        // colour; here the values are 10000 and 30.
        Assert.Equal("<color=#FBFF26>10000</color>\n<color=#1CB5FF>30</color>", Slot(0).energydisplay.text);
        Assert.All(Desk.apps, s => Assert.False(s.button.interactable));
        Assert.True(Slot(5).energydisplay.gameObject.activeSelf);
        Assert.Equal("Placeholder", Slot(5).button.image.sprite.name);
        Assert.NotNull(Seen("Legend"));
        Do("click ModeButton");
        Assert.True(Slot(5).button.interactable);
        Assert.False(Slot(5).energydisplay.gameObject.activeSelf);
        Assert.Equal("Transparent", Slot(5).button.image.sprite.name);
        Assert.Null(Seen("Legend"));
    }

    [Fact]
    public void AppWindowGrowsToTheCentreAndEscapeClosesIt() {
        // The 0.3 s wait lets the opening animation finish at full scale and centred.
        Do("click Slot1", "wait 0.3");
        var gui = App(1).gui.transform;
        Assert.Equal(Vector3.one, gui.localScale);
        Assert.Equal(Vector3.zero, gui.position);
        Do("key escape", "wait 0.3");
        Assert.False(gui.gameObject.activeSelf);
    }

    [Fact]
    public void DragSwapsTwoSlotsForFiveRam() {
        // Moving LCTalk into empty slot 6 swaps the two slots and costs 5 RAM (20 to 15) without
        // opening the app's window.
        Do("drag Slot2 Slot6");
        Assert.Same(Scene.Apps["LCTalk"], App(6));
        Assert.Same(Slot(6), App(6).position);
        Assert.True(Slot(2).empty);
        Assert.Equal("Transparent", Slot(2).button.image.sprite.name);
        Assert.Equal(Slot(2).originalpos, Slot(2).transform.localPosition);
        Assert.Equal(15, Desk.Ram);
        Assert.False(App(6).gui.transform.localScale.x > 0);
    }

    [Fact]
    public void DragIsRefusedWithoutRamAndForFixedAndClockSlots() {
        // With 4 RAM, below the 5 a move costs, slot 6 snaps back to its original place.
        Desk.Ram = 4;
        Do("drag Slot2 Slot6");
        Assert.Equal(Slot(6).originalpos, Slot(6).transform.localPosition);
        Desk.Ram = 20;
        // Moves from the fixed slot and the clock slot are refused, and so is dropping onto the
        // clock slot. No RAM is spent and no window opens.
        Do("drag Slot1 Slot7", "drag Slot0 Slot8", "drag Slot2 Slot0");
        Assert.Equal(new[] { "Clock", "Settings", "LCTalk" }, new[] { 0, 1, 2 }.Select(i => App(i).name));
        Assert.True(Slot(6).empty && Slot(7).empty && Slot(8).empty);
        Assert.Equal(20, Desk.Ram);
        Assert.False(App(1).gui.transform.localScale.x > 0);
    }

    [Fact]
    public void RamFillMovesInStepsOfAFifth() {
        // 57 RAM maps to a fill of 0.4, not 0.57: 0.57 × 5 = 2.85, which drops to 2 fifths.
        Desk.Ram = 57;
        Do("wait 0");
        Assert.Equal(0.4f, Desk._RamFill.fillAmount, 3);
    }

    [Fact]
    public void DayNightAndTheLosePanel() {
        Tutor.tutorialon = false;
        Clock.Unfreeze();
        Do("wait 16");
        Assert.Equal("<color=white>07:00</color>", Seen("ClockTime").GetComponent<Text>().text);
        Assert.Contains(Desk.apps, s => s.empty && s.currentapp.Energy < 0);
        // Setting the time to 359 and waiting 2.5 s moves the clock into the midnight period,
        // where the later slots drain hard and the night track plays.
        Clock.time = 359;
        Do("wait 2.5");
        Assert.Equal("午夜", Seen("Period").GetComponent<Text>().text);
        Assert.All(Desk.apps.Skip(8), s => Assert.InRange(s.currentapp.Energy, -1000, -900));
        Assert.Equal("Night", Desk.GetComponent<AudioSource>().clip.name);
        Assert.Equal(new Vector3(6, 15, 0), Singleton<ShadeControl>.Instance.transform.position);
        Clock.time = 89.8f;
        Do("wait 1");
        Assert.Equal(1, Clock.currentday);
        Assert.Equal("Day", Desk.GetComponent<AudioSource>().clip.name);
        // A second crossing of 90 moves the day on again, so each crossing adds one day.
        Clock.time = 89.8f;
        Engine.Step(0.3f);
        Assert.Equal(2, Clock.currentday);
        // Once the clock app's energy is zero, the lose panel appears within 5.1 s and time is
        // paused.
        App(0).Energy = 0;
        Do("wait 5.1");
        Assert.NotNull(Seen("LosePanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void DrainedSlotClimbsBackWhilePassingTheLossOn() {
        // After 0.5 s slot 7 climbs from -50 to -25, and slot 3 drops from 100 to 75 by the same
        // 25.
        App(7).Energy = -50;
        Do("wait 0.5");
        Assert.InRange(App(7).Energy, -25.1f, -24.9f);
        Assert.InRange(App(3).Energy, 74.9f, 75.1f);
        // A small loss passed to slot 4 takes its shielding below zero first, leaving its energy
        // at 100.
        App(8).Energy = -1.5f;
        App(4).shielding = 1;
        Do("wait 0");
        Assert.True(App(4).shielding < 0);
        Assert.Equal(100, App(4).Energy);
    }

    [Fact]
    public void ParticlesBurstWhereThePointerIsReleased() {
        Do("click Slot4");
        Assert.Equal(Slot(4).transform.position, Seen("Particle").transform.position);
    }
}
