/*
 * Each test installs apps through the inherited Install, sets fields on apps, the desk or the
 * clock, and then drives the game with text commands passed to Do, such as click, rclick, wait,
 * key and slide. It then asserts on energy, shielding, RAM and UI state. App(n) and Desk.apps
 * address the app slots by index, and Seen finds a shown object by name. Several tests change
 * Clock.currentday partway through, because the replies being tested work only once per day.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppTests : Play {
    /// <summary>
    /// Returns one entry per child of the object named Buttons, in child order, so Replies()[0] is
    /// the first reply; a child without a Button gives null.
    /// </summary>
    private static Button[] Replies() {
        var t = Seen("Buttons").transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<Button>()).ToArray();
    }

    [Fact]
    public void ExampleAppRegainsEnergyAndLCTalkPaysRamAfterTheTutorial() {
        Install("ExampleApp");
        App(3).Energy = 50;
        Desk.Ram = 0;
        Do("wait 2");
        Assert.InRange(App(3).Energy, 51.9f, 52.1f);
        Assert.Equal(0, Desk.Ram);
        Tutor.tutorialon = false;
        Do("wait 2");
        Assert.Equal(2, Desk.Ram);
    }

    [Fact]
    public void LCSecureTakesMoreAndSharesItsPoolWangPanDrainsSlower() {
        Install("LCSecure", "WangPan");
        // transrate is compared to 3 decimal places. The later checks expect App(4) to climb from
        // -30 to about -15 in half a second and App(2) from 50 to about 53.6.
        Assert.Equal(30, App(4).transrate, 3);
        App(2).Energy = 50;
        App(7).Energy = -9;
        App(4).Energy = -30;
        Do("wait 0.5");
        Assert.InRange(App(3).Energy, 87.9f, 88.1f);
        Assert.InRange(App(2).Energy, 53.6f, 53.7f);
        Assert.InRange(App(4).Energy, -15.1f, -14.9f);
    }

    [Fact]
    public void ChatCPURepliesGrantTheirBonusOnceADay() {
        Install("ChatCPU");
        Desk.Ram = 80;
        // The sequence opens slot 3, picks the third reply, closes, reopens and waits. RAM goes
        // from 80 to 100, and every reply button stays locked for the rest of that day.
        Do("click Slot3", "wait 0.3", "click dialogueText#3", "key escape", "wait 0.3", "click Slot3", "wait 0.3");
        Assert.Equal(100, Desk.Ram);
        Assert.All(Replies(), b => Assert.False(b.interactable));
        // Moving to day 1 unlocks the replies. With App(5) drained to 0, the second reply is
        // expected to shield indices 0 to 3 by 100 and leave 4 and 5 unshielded.
        Clock.currentday = 1;
        App(5).Energy = 0;
        Do("key escape", "wait 0.3", "click Slot3", "wait 0.3", "click dialogueText#2");
        Assert.Equal(new float[] { 100, 100, 100, 100, 0, 0 }, Desk.apps.Take(6).Select(s => s.currentapp.shielding));
        Clock.currentday = 2;
        App(2).Energy = 50;
        // On day 2 the first reply refills App(2) from 50 to 100 and sets isEnergyBuff. The
        // following 60-second wait is expected to clear it.
        Do("key escape", "wait 0.3", "click Slot3", "wait 0.3", "click dialogueText#1", "wait 1.2");
        Assert.Equal(100, App(2).Energy);
        Assert.True(((ChatCPU)App(3)).isEnergyBuff);
        Do("wait 60");
        Assert.False(((ChatCPU)App(3)).isEnergyBuff);
    }

    [Fact]
    public void NewBeanRepliesShieldRamAndEnergy() {
        Install("NewBean");
        Do("click Slot3", "wait 0.3");
        App(1).Energy = -40;
        Do("click dialogueText#2");
        // The second reply shields indices 2 and 3 by 25 but not 4. App(1) falls from -40 into the
        // range -70 to -68.
        Assert.Equal(new float[] { 25, 25, 0 }, Desk.apps.Skip(2).Take(3).Select(s => s.currentapp.shielding));
        Assert.InRange(App(1).Energy, -70, -68);
        Clock.currentday = 1;
        Do("key escape", "wait 0.3", "click Slot3", "wait 0.3", "click dialogueText#3");
        Assert.Equal(100, Desk.Ram);
        Assert.Equal(new float[] { 10000, 0, 0, 0 }, Desk.apps.Take(4).Select(s => s.currentapp.Energy));
        Clock.currentday = 2;
        Desk.Ram = 40;
        Do("key escape", "wait 0.3", "click Slot3", "wait 0.3", "click dialogueText#1");
        Assert.Equal(0, Desk.Ram);
        // With 40 RAM, the first reply on day 2 spends all of it. Energies are rounded before
        // comparison, so indices 1 to 3 must land near 40 and index 4 near 100.
        Assert.Equal(new float[] { 10000, 40, 40, 40, 100 }, Desk.apps.Take(5).Select(s => MathF.Round(s.currentapp.Energy)));
    }

    [Fact]
    public void LCOutOrdersCostRamAndBuffTheNeighboursAfterTheWait() {
        Install("LCOut");
        var order = (LCOut)App(3).gui;
        Do("click Slot3", "wait 0.3");
        Desk.Ram = 20;
        // With 20 RAM, clicking Curry keeps the panel shown (alpha 1). Goose plus one second hides
        // it (alpha 0), and RAM is still 20 after both.
        Do("click Curry");
        Assert.Equal(1, order.CanvasGroup.alpha);
        Do("click Goose", "wait 1");
        Assert.Equal(0, order.CanvasGroup.alpha);
        Assert.Equal(20, Desk.Ram);
        foreach (int i in new[] { 2, 6, 7 }) App(i).Energy = 10;
        // Shit costs 10 RAM and keeps the buy interface open. After 5 seconds only App(7) rises to
        // 100, and the order object is inactive 1.5 seconds later.
        Do("click Shit");
        Assert.Equal(10, Desk.Ram);
        Assert.True(order.buyInterface.gameObject.activeSelf);
        Do("wait 5");
        Assert.Equal(new float[] { 10, 10, 100 }, new[] { 2, 6, 7 }.Select(i => App(i).Energy));
        Do("wait 1.5");
        Assert.False(order.gameObject.activeSelf);
    }

    [Fact]
    public void TorchTurnsItsEnergyIntoShieldOnTheWeakestApp() {
        Install("Torch");
        App(3).Energy = 40;
        App(2).Energy = 30;
        // The Switch moves App(3)'s 40 energy onto App(2), the weakest, as 60 shielding, and shows
        // Torch_On. A second click shows Torch_Off and leaves shielding and energy as they are.
        Do("click Slot3", "wait 0.3", "click Switch");
        Assert.Equal(60, App(2).shielding);
        Assert.Equal(0, App(3).Energy);
        Assert.Equal("Torch_On", Seen("Switch").GetComponent<Image>().sprite.name);
        Do("click Switch");
        Assert.Equal(60, App(2).shielding);
        Assert.Equal(0, App(3).Energy);
        Assert.Equal("Torch_Off", Seen("Switch").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BirdGameScoresShieldEndsOnAHitAndRestartsFaster() {
        Install("Bird");
        Do("click Slot3", "wait 0.3", "click Start");
        var pipes = Singleton<PipesController>.Instance;
        var bird = pipes.birdController.transform;
        // This simple bot clicks whenever the bird is below -0.8 and otherwise waits zero time,
        // for 200 steps. It must still be playing afterwards, with a score of at least 20 mirrored
        // in App(3)'s shielding and the score text.
        for (int i = 0; i < 200; i++) Do(bird.position.y < -0.8f ? "click" : "wait 0");
        Assert.True(pipes.birdController.ifStart);
        Assert.True(pipes.score >= 20);
        Assert.Equal(pipes.score, App(3).shielding);
        Assert.Equal(pipes.score.ToString(), pipes.scoreTxt.text);
        Assert.InRange(pipes.transform.childCount, 2, 6);
        Do("wait 2");
        Assert.False(pipes.birdController.ifStart);
        Assert.NotNull(Seen("GameOver"));
        float interval = pipes.generateInterval;
        Do("click Restart");
        Assert.True(pipes.generateInterval < interval);
        Assert.InRange(bird.position.y, 0, 0.3f);
        // Setting the interval just above 1 and restarting once more is expected to give exactly
        // 1, so a restart never takes the interval below 1.
        pipes.generateInterval = 1.001f;
        Do("wait 2", "click Restart");
        Assert.Equal(1, pipes.generateInterval);
    }

    [Fact]
    public void ContactSlidesTheChatInAndShowsItsBubbles() {
        // After opening the contact, the chat panel must sit at x 0, with its first line and every
        // bubble head set for Contact1. An rclick later slides it back to x 800 and hides all
        // bubbles.
        Do("click Slot2", "wait 0.5", "click Contact1", "wait 0.6");
        var chat = Seen("ChatPanel").GetComponent<ChatControl>();
        Assert.Equal(0, chat.transform.localPosition.x);
        Assert.Equal("在吗？", chat.dialogList[0]);
        Assert.All(chat.bubbleList, b => Assert.Equal("Contact1_Head", b.transform.GetChild(1).GetComponent<Image>().sprite.name));
        Do("click", "wait 1.2");
        Assert.Equal(2, chat.bubbleList.Count(b => b.activeSelf));
        Assert.Equal("在吗？", chat.bubbleList[0].GetComponentInChildren<Text>().text);
        Do("rclick", "wait 0.6");
        Assert.Equal(800, chat.transform.localPosition.x);
        Assert.All(chat.bubbleList, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void SongSlidersAndQuitInTheSettings() {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Do("click Slot1", "wait 0.3", "click Song", "slide MasterVolume -20", "slide SoundVolume 5");
        Console.SetOut(console);
        Assert.Equal("Song", Desk.GetComponent<AudioSource>().clip.name);
        Assert.Contains("[mixer] MasterVolume = -20", printed.ToString());
        Assert.Contains("[mixer] SoundVolume = 5", printed.ToString());
        // Program.Do is expected to return false for the Quit click.
        Assert.False(Program.Do("click Quit"));
    }
}
