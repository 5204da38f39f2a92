using GameD;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, kept as JSON under Application.persistentDataPath.
/// </summary>
public class SaveData
{
    public int curLevel = 1;
    public int maxScore;
    public string curSkin;
    public string curLineSkin;
    public HashSet<string> ownSkins = new HashSet<string>();
    /// <summary>
    /// Counts in ToolItemButtons' order: fever, clear, destroy, double, money.
    /// </summary>
    public int[] ToolItemPackage = { 1, 1, 1, 1, 1 };
    public bool marked;
    public bool newPlayerHelpFin;

    private int money;
    /// <summary>
    /// The first value is the effect (0 shakes the display); the second, the screen point a coin flies from.
    /// </summary>
    public event Action<int, Vector3?> MoneyChange;

    public int Money
    {
        get => money;
        set
        {
            money = value;
            MoneyChange?.Invoke(0, null);
        }
    }

    /// <summary>
    /// Coins earned in play fly to the displays from the given screen point.
    /// </summary>
    public void EarnMoney(int count, Vector3 from)
    {
        money += count;
        MoneyChange?.Invoke(0, from);
    }

    private static string FilePath => Path.Combine(Application.persistentDataPath, "save.json");

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// A new save owns and wears the first sawblade and line skin.
    /// </summary>
    public static SaveData Load()
    {
        if (File.Exists(FilePath))
        {
            return JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath));
        }
        var config = SingletonConfigInResource<GameConfig>.Instance;
        var sd = new SaveData
        {
            curSkin = config.SawbladeSkins[0].name,
            curLineSkin = config.SawbladeLineSkins[0].name,
        };
        sd.ownSkins.Add(sd.curSkin);
        sd.ownSkins.Add(sd.curLineSkin);
        return sd;
    }
}
