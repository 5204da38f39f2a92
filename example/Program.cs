// The start: does the engine's part and no more. Loads the scene, runs frames, takes typed commands
// from standard input and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 0.05f;

    static void Main()
    {
        Load();
        Console.Write(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.Write(Do(line));
        }
    }

    /// <summary>Builds and loads the scene and runs its first frame.</summary>
    public static void Load()
    {
        Engine.Unload();
        Scene.Build();
        Engine.Load();
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// `NAME [N]` clicks the N-th shown button of that name or runs a context-menu item on a shown object;
    /// `type TEXT` fills the shown input field; `wait S` runs S seconds of frames. Then one frame, and the screen.
    /// </summary>
    public static string Do(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        var said = "";
        if (words[0] == "wait")
        {
            float.TryParse(arg, out var seconds);
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Step(FrameTime);
        }
        else if (words[0] == "type")
        {
            foreach (var field in Shown<InputField>()) field.text = arg;
        }
        else if (!Click(words[0], int.TryParse(arg, out var n) ? n : 1))
        {
            said = $"nothing shown is called {words[0]}\n";
        }
        Engine.Step(FrameTime);
        return said + Screen();
    }

    static IEnumerable<T> Shown<T>() => Engine.Roots.Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<T>(false));

    static bool Click(string name, int n)
    {
        var button = Shown<Button>().Where(b => b.gameObject.name == name).Skip(n - 1).FirstOrDefault();
        if (button != null)
        {
            button.onClick.Invoke();
            return true;
        }
        foreach (var m in Shown<MonoBehaviour>())
        {
            var item = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.GetCustomAttribute<ContextMenuAttribute>()?.menuItem == name);
            if (item != null)
            {
                item.Invoke(m, item.GetParameters().Select(p => p.DefaultValue).ToArray());
                return true;
            }
        }
        return false;
    }

    /// <summary>Each shown window, then under it each shown object with a text, button, fill, animator state or sprite.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("----\n");
        foreach (var root in Engine.Roots.Where(r => r.activeSelf))
        {
            var lines = new List<string>();
            for (int i = 0; i < root.transform.childCount; i++) Describe(root.transform.GetChild(i).gameObject, "", lines);
            var parts = Parts(root);
            if (lines.Count > 0 || parts != "") sb.AppendLine($"{root.name} {parts}".TrimEnd());
            lines.ForEach(l => sb.AppendLine("  " + l));
        }
        return sb.ToString();
    }

    static void Describe(GameObject go, string path, List<string> lines)
    {
        if (!go.activeSelf) return;
        var parts = Parts(go);
        if (parts != "") lines.Add($"{path}{go.name}: {parts}");
        for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, $"{path}{go.name}/", lines);
    }

    static string Parts(GameObject go) => string.Join(" ", new[]
    {
        go.GetComponent<Text>() is Text t ? $"\"{t.text}\"" : null,
        go.GetComponent<InputField>() is InputField f ? $"input \"{f.text}\"" : null,
        go.GetComponent<Image>() is Image i ? (i.sprite != null ? $"{i.sprite.name}@{go.transform.position}" : $"fill {i.fillAmount:0.00}") : null,
        go.GetComponent<Animator>() is { state: not null } a ? $"<{a.state}>" : null,
        go.GetComponent<Button>() != null ? "[button]" : null,
    }.Where(p => p != null));
}
