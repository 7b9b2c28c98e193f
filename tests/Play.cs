using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new desktop scene and plays it through the host's typed actions.</summary>
public abstract class Play {
    protected Play() => Scene.Build();

    protected static void Do(params string[] lines) {
        foreach (var line in lines) Program.Do(line);
    }

    protected static DesktopManager Desk => Singleton<DesktopManager>.Instance;
    protected static TimeManager Clock => Singleton<TimeManager>.Instance;
    protected static TutorialManager Tutor => Singleton<TutorialManager>.Instance;
    protected static PositionBase Slot(int i) => Desk.apps[i];
    protected static AppBase App(int i) => Desk.apps[i].currentapp;
    protected static GameObject Seen(string name) => Program.Visible().FirstOrDefault(g => g.name == name);

    /// <summary>The tutorial as a new player walks it, installing app from the store.</summary>
    protected static void Tutorial(string app = "ChatCPU") =>
        Do("wait 12", "click ModeButton", "wait 12", "click ModeButton", "wait 2", "click StoreButton", "click Get" + app,
           "click CloseStore", "wait 12", "click ModeButton", "wait 7", "click ModeButton");

    /// <summary>Installs apps from the store with enough ram, then closes it.</summary>
    protected static void Install(params string[] apps) {
        Desk.Ram = 100;
        Do("click StoreButton");
        foreach (var app in apps) Do("click Get" + app);
        Do("click CloseStore");
    }
}
