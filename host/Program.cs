// The start: builds the desktop scene and runs it at 30 frames a second of game time, one typed
// action a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public const float Frame = 1f / 30;

    public static void Main() {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null && Do(line)) {
        }
    }

    /// <summary>Carries out one typed action and runs its frames; false once the game has ended.</summary>
    public static bool Do(string line) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target;
        switch (words.FirstOrDefault()) {
            case null:
                return true;
            case "quit":
                return false;
            case "click" when words.Length > 1:
                if ((target = Find(words[1])) != null) Engine.Click(target);
                break;
            case "click":
                Engine.Click(0, Input.mousePosition);
                break;
            case "rclick":
                Engine.Click(1, Input.mousePosition);
                break;
            case "drag" when words.Length > 2:
                GameObject onto = Find(words[2]);
                if ((target = Find(words[1])) == null || onto == null) break;
                Engine.PointerDown(target);
                Run(0.6f);
                Engine.MovePointer(onto.transform.position);
                Engine.Step(Frame);
                Engine.PointerUp(target);
                break;
            case "key" when words.Length > 1 && words[1] == "escape":
                Engine.KeyDown(KeyCode.Escape);
                break;
            case "slide" when words.Length > 2:
                if ((target = Find(words[1])) != null) target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "wait" when words.Length > 1:
                Run(float.Parse(words[1], CultureInfo.InvariantCulture) - Frame);
                break;
            case "show":
                foreach (var g in Visible()) {
                    var text = g.GetComponent<Text>();
                    if (text != null) Console.WriteLine($"{g.name}: {text.text.Replace('\n', ' ')}");
                    var image = g.GetComponent<Image>();
                    if (image != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] at ({2:0.##}, {3:0.##})", g.name, image.sprite?.name, g.transform.position.x, g.transform.position.y));
                    var slider = g.GetComponent<Slider>();
                    if (slider != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1:0.##}", g.name, slider.value));
                }
                break;
            default:
                Console.WriteLine($"unknown action: {line}");
                break;
        }
        Engine.Step(Frame);
        return !Engine.quit;
    }

    /// <summary>Runs the game for that many seconds.</summary>
    public static void Run(float seconds) {
        for (float t = 0; t < seconds - 0.0001f && !Engine.quit; t += Frame) Engine.Step(Frame);
    }

    /// <summary>The visible object of that name; NAME#2 is the second one.</summary>
    public static GameObject Find(string name) {
        var parts = name.Split('#');
        int nth = parts.Length > 1 && int.TryParse(parts[1], out int n) ? n : 1;
        var found = Visible().Where(g => g.name == parts[0]).Skip(nth - 1).FirstOrDefault();
        if (found == null) Console.WriteLine($"nothing visible is called {name}");
        return found;
    }

    /// <summary>
    /// Active objects in hierarchy order, leaving out those scaled to zero or faded out by a
    /// CanvasGroup somewhere up their parents.
    /// </summary>
    public static List<GameObject> Visible() {
        var list = new List<GameObject>();
        void Walk(Transform t) {
            if (!t.gameObject.activeSelf || t.localScale.x == 0 || t.localScale.y == 0 || t.GetComponent<CanvasGroup>()?.alpha <= 0) return;
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        foreach (var root in Engine.Roots.ToList()) Walk(root.transform);
        return list;
    }
}
