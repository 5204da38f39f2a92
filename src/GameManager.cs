using GameD;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a level: its maps one after another, the score, fever power, relive, pass and fail.
/// </summary>
public class GameManager : GameManagerBase<GameManager>
{
    public SaveData saveData;
    public int mapIndexInLevel;
    public List<Money> moneyUIs = new List<Money>();
    public Camera camUI;
    public event Action<int> FeverPowerAdded;
    public int score;
    public bool playing;
    /// <summary>
    /// Grass cut since the level began; every 5th adds a fever power point.
    /// </summary>
    public int grassCut;
    private bool reliveOffered;
    private int feverPower;

    public int FeverPower
    {
        get => feverPower;
        set
        {
            feverPower = value;
            FeverPowerAdded?.Invoke(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        saveData = SaveData.Load();
    }

    private void Start()
    {
        InitLevelMaps();
        GameWindowManager.ShowWindowManaged(SingleMono<GameMenuWindow>.Instance, true, 0, 0);
    }

    public void InitLevelMaps(bool freshNumber = true)
    {
        SingleMono<MapLoader>.Instance.Load(saveData.curLevel, SingleMono<LevelProcess>.Instance.processItems.Length);
        mapIndexInLevel = 0;
        SingleMono<Player>.Instance.PlaceOn(SingleMono<MapLoader>.Instance.mapIns[0]);
        SingleMono<LevelProcess>.Instance.SetLevelProcess(freshNumber);
    }

    /// <summary>
    /// A new run starts the score from 0; a level continued from the pass window keeps it.
    /// </summary>
    public void LevelBegin(bool newRun = true)
    {
        if (newRun)
        {
            score = 0;
        }
        reliveOffered = false;
        grassCut = 0;
        var player = SingleMono<Player>.Instance;
        player.StopAllCoroutines();
        player.fever = false;
        FeverPower = 0;
        SingleMono<GamePlayingWindow>.Instance.BreakProcessAll();
        GameWindowManager.ShowWindowManaged(SingleMono<GamePlayingWindow>.Instance, true, 0, 0);
        playing = true;
    }

    public void MapCleared()
    {
        var playingWindow = SingleMono<GamePlayingWindow>.Instance;
        playingWindow.ShowClear();
        var maps = SingleMono<MapLoader>.Instance.mapIns;
        if (mapIndexInLevel + 1 < maps.Count)
        {
            maps[mapIndexInLevel].SetActive(false);
            mapIndexInLevel++;
            maps[mapIndexInLevel].SetActive(true);
            SingleMono<Player>.Instance.PlaceOn(maps[mapIndexInLevel]);
            SingleMono<LevelProcess>.Instance.SetLevelProcess(false);
            return;
        }
        StopPlay();
        saveData.curLevel++;
        saveData.Save();
        SingleMono<LevelProcess>.Instance.FreshLevelProcess();
        GameWindowManager.ShowWindowManaged(SingleMono<GamePassWindow>.Instance, true, 0, 0);
        if (!saveData.marked)
        {
            SingleMono<GameMarkWindow>.Instance.Show(0);
        }
    }

    /// <summary>
    /// The first fail in a level offers a relive; after that the run is over.
    /// </summary>
    public void LevelFail()
    {
        playing = false;
        if (!reliveOffered)
        {
            reliveOffered = true;
            GameWindowManager.ShowWindowManaged(SingleMono<GameReliveWindow>.Instance, true, 0, 0);
            return;
        }
        StopPlay();
        saveData.Save();
        GameWindowManager.ShowWindowManaged(SingleMono<GameOverWindow>.Instance, true, 0, 0);
    }

    public void LevelRelive()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GamePlayingWindow>.Instance, true, 0, 0);
        playing = true;
    }

    public void ToMenu()
    {
        StopPlay();
        saveData.Save();
        InitLevelMaps();
        GameWindowManager.ShowWindowManaged(SingleMono<GameMenuWindow>.Instance, true, 1, 1);
    }

    /// <summary>
    /// Ends the run's play: the timed effects stop and a new best score is kept.
    /// </summary>
    private void StopPlay()
    {
        playing = false;
        SingleMono<GamePlayingWindow>.Instance.BreakProcessAll();
        saveData.maxScore = Math.Max(saveData.maxScore, score);
    }

    public void SetSkin(Sprite a, Sprite b)
    {
        var player = SingleMono<Player>.Instance;
        player.A.GetComponent<Image>().sprite = a;
        player.B.GetComponent<Image>().sprite = b;
    }

    public void SetLineSkin(Sprite s)
    {
        SingleMono<Player>.Instance.line.sprite = s;
    }

    public void ShockMoneyUI()
    {
        foreach (var item in moneyUIs)
        {
            item.Shock();
        }
    }
}
