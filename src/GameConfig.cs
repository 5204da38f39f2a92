using GameD;
using UnityEngine;

/// <summary>
/// Loaded from Resources/GameConfig.json; the first skin of each list is free.
/// </summary>
public class GameConfig : SingletonConfigInResource<GameConfig>
{
    public float FeverTimeDuring;
    /// <summary>
    /// Two sprites a sawblade skin.
    /// </summary>
    public Sprite[] SawbladeSkins;
    public int[] SawbladeSkinsPrice;
    public Sprite[] SawbladeLineSkins;
    public int[] SawbladeLineSkinsPrice;
}
