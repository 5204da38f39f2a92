/*
 * The in-game HUD, tying together the fever meter, a one-time tutorial and five consumable tool
 * buttons. The meter follows GameManager's FeverPowerAdded event, subscribed in Start and removed
 * in OnDestroy. Each Show restarts the tutorial coroutine, which holds entries keyed by this
 * window in the Player's touchLock and roLock, and reloads tool counts from
 * saveData.ToolItemPackage. Each tool button spends one item through ToolItemUse. The double and
 * money tools run 15-second draining bars, and BreakProcessAll stops fever and both timers.
 */
using GameD;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameD.GameManagerBase<GameManager>;

public class GamePlayingWindow : GameWindowBase<GamePlayingWindow>
{
    /// <summary>
    /// One meter point per power level; child 0 of each point is its lit marker.
    /// </summary>
    [ArrayEx] public GameObject[] feverPowerPoints;
    public GameObject feverPowerRoot;
    private Coroutine feverCoroutine;
    public Animator clearInfo;
    private Coroutine newPlayerHelpC;
    /// <summary>
    /// Taps counted by OnTouch during the tutorial, which ends after two. Nothing in this class
    /// resets it.
    /// </summary>
    private int touchCount;
    /// <summary>
    /// The tutorial lets a tap through only while the player's A-to-B direction is within 5 degrees
    /// of this vector.
    /// </summary>
    public Vector3 newPlayerHelpLockDir;
    public GameObject Tap;
    /// <summary>
    /// Indices 0 to 4 map to fever, clear, destroy, double and money, matching the ToolItemPackage
    /// slots.
    /// </summary>
    [ArrayEx] public Button[] ToolItemButtons;

    public Coroutine ToolDoubleProcessIns;
    public Coroutine ToolMoneyProcessIns;
    public Image ToolDoubleTimeBar;
    public Image ToolMoneyTimeBar;

    public void GameOver()
    {
        SingleMono<GameManager>.Instance.LevelFail();
    }

    public void ToMenu()
    {
        SingleMono<GameManager>.Instance.ToMenu();
    }

    private void Start()
    {
        SingleMono<GameManager>.Instance.FeverPowerAdded += Instance_FeverPowerAdded;
        InitToolItem();
    }

    /// <summary>
    /// Power 0 hides the meter; otherwise the first power points light up, and 3 starts the fever
    /// countdown.
    /// </summary>
    private void Instance_FeverPowerAdded(int power)
    {
        if (power == 0)
        {
            feverPowerRoot.SetActive(false);
            return;
        }
        feverPowerRoot.SetActive(true);
        for (int i = 0; i < feverPowerPoints.Length; i++)
        {
            // Example: power 2 lights points 0 and 1 and darkens every later point.
            if (i + 1 <= power)
            {
                feverPowerPoints[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                feverPowerPoints[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        if (power == 3)
        {
            feverCoroutine = StartCoroutine(FeverCountDown());
        }
    }

    public void FeverBreak()
    {
        // The handle is null if power never reached 3, so there is nothing to stop.
        if (feverCoroutine != null)
        {
            StopCoroutine(feverCoroutine);
        }
        feverPowerRoot.SetActive(false);
    }

    /// <summary>
    /// Keeps the meter lit for FeverTimeDuring minus 3 seconds, then blinks it off and on once per
    /// second three times and hides it. Example: a duration of 10 waits 7 seconds, blinks for 3,
    /// and then hides.
    /// </summary>
    private IEnumerator FeverCountDown()
    {
        float all = SingletonConfigInResource<GameConfig>.Instance.FeverTimeDuring;
        float t = 3;
        yield return new WaitForSeconds(all - t);
        while (t > 0)
        {
            t--;
            feverPowerRoot.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            feverPowerRoot.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        feverPowerRoot.SetActive(false);
    }

    private void OnDestroy()
    {
        SingleMono<GameManager>.Instance.FeverPowerAdded -= Instance_FeverPowerAdded;
    }

    public void ShowClear()
    {
        clearInfo.Play("Process");
    }

    public override void Show(int effectIndex)
    {
        base.Show(effectIndex);
        // Stops the previous tutorial run and releases its player locks, so two runs never change
        // them at once and none is left held.
        if (newPlayerHelpC != null)
        {
            StopCoroutine(newPlayerHelpC);
            SingleMono<Player>.Instance.touchLock.Remove(this);
            SingleMono<Player>.Instance.roLock.Remove(this);
        }
        newPlayerHelpC = StartCoroutine(NewPlayerHelp());
        FreshToolItemCount();
    }

    /// <summary>
    /// Does nothing once saveData.newPlayerHelpFin is set. Otherwise it locks touch for 2 seconds
    /// and marks the tutorial done. Each frame after that it frees touch and locks rotation while
    /// the player is aligned, and locks touch again when not. After two taps, it waits 1.5 seconds
    /// and releases both locks.
    /// </summary>
    IEnumerator NewPlayerHelp()
    {
        Tap.SetActive(false);
        var sd = SingleMono<GameManager>.Instance.saveData;
        if (sd.newPlayerHelpFin)
        {
            yield break;
        }
        var player = SingleMono<Player>.Instance;
        player.touchLock.Add(this);
        yield return new WaitForSeconds(2f);
        // The flag is set before any tap, so a later Show skips the tutorial even if this run is
        // cut short.
        sd.newPlayerHelpFin = true;
        do
        {
            yield return null;
            if (Vector3.Angle(PlayerDir(), newPlayerHelpLockDir) < 5 && touchCount < 2)
            {
                player.touchLock.Remove(this);
                // The Contains check adds the rotation lock and shows Tap once per aligned stretch
                // rather than every frame.
                if (!player.roLock.Contains(this))
                {
                    player.roLock.Add(this);
                    Tap.SetActive(true);
                }
            }
            else
            {
                if (!player.touchLock.Contains(this))
                {
                    player.touchLock.Add(this);
                }
            }
        }
        while (touchCount < 2);
        yield return new WaitForSeconds(1.5f);
        player.roLock.Remove(this);
        player.touchLock.Remove(this);
    }

    /// <summary>
    /// Counts a tap only while the tutorial holds the rotation lock. It then frees that lock so the
    /// loop can take it again at the next alignment.
    /// </summary>
    public void OnTouch()
    {
        if (!SingleMono<Player>.Instance.roLock.Contains(this))
        {
            return;
        }
        Tap.SetActive(false);
        touchCount++;
        SingleMono<Player>.Instance.roLock.Remove(this);
    }

    /// <summary>
    /// Returns the vector from whichever of A and B is the current center to the other one.
    /// </summary>
    public Vector3 PlayerDir()
    {
        var player = SingleMono<Player>.Instance;
        var center = player.aCenter ? player.A : player.B;
        var other = player.aCenter ? player.B : player.A;
        return other.position - center.position;
    }

    /// <summary>
    /// Expects at least five buttons. Start calls this once, so listeners are not added again on
    /// each Show.
    /// </summary>
    private void InitToolItem()
    {
        ToolItemButtons[0].onClick.AddListener(ToolFever);
        ToolItemButtons[1].onClick.AddListener(ToolClear);
        ToolItemButtons[2].onClick.AddListener(ToolDestroy);
        ToolItemButtons[3].onClick.AddListener(ToolDouble);
        ToolItemButtons[4].onClick.AddListener(ToolMoney);
        ToolDoubleTimeBar.fillAmount = ToolMoneyTimeBar.fillAmount = 0;
    }

    /// <summary>
    /// Writes "X" plus the count into each button's child named Text. ToolItemPackage needs an
    /// entry for every button index.
    /// </summary>
    private void FreshToolItemCount()
    {
        var data = SingleMono<GameManager>.Instance.saveData.ToolItemPackage;
        for (int i = 0; i < ToolItemButtons.Length; i++)
        {
            ToolItemButtons[i].transform.Find("Text").GetComponent<Text>().text=$"X{data[i]}";
        }
    }

    public void BreakProcessAll()
    {
        FeverBreak();
        ToolDoubleBreak();
        ToolMoneyBreak();
    }

    /// <summary>
    /// When the slot count is zero or less, shows a message and returns false. Otherwise it spends
    /// one item, refreshes the labels and returns true.
    /// </summary>
    bool ToolItemUse(int itemIndexInPackage)
    {
        var sd = SingleMono<GameManager>.Instance.saveData;
        if (sd.ToolItemPackage[itemIndexInPackage]<=0)
        {
            SingleMono<ShowInfo>.Instance.Show("道具不足");
            return false;
        }
        sd.ToolItemPackage[itemIndexInPackage]--;
        print(sd.ToolItemPackage[itemIndexInPackage]);
        FreshToolItemCount();
        return true;
    }

    public void ToolFever()
    {
        if (!ToolItemUse(0)) 
        {
            return;
        }
        SingleMono<Player>.Instance.SwitchToFever();
    }

    public void ToolClear()
    {
        if (!ToolItemUse(1))
        {
            return;
        }
        var gm = SingleMono<GameManager>.Instance;
        // Acts on the map instance at the current mapIndexInLevel, which must carry a MapManager.
        SingleMono<MapLoader>.Instance.mapIns[gm.mapIndexInLevel].GetComponent<MapManager>().ClearAllGrass();
    }
    public void ToolDestroy()
    {
        if (!ToolItemUse(2))
        {
            return;
        }
        var gm = SingleMono<GameManager>.Instance;
        SingleMono<MapLoader>.Instance.mapIns[gm.mapIndexInLevel].GetComponent<MapManager>().DestroyStones();
    }
    public void ToolDoubleBreak()
    {
        if (ToolDoubleProcessIns!=null)
        {
            StopCoroutine(ToolDoubleProcessIns);
        }
        ToolDoubleTimeBar.fillAmount = 0;
    }
    public void ToolDouble()
    {
        if (!ToolItemUse(3))
        {
            return;
        }
        // Stopping the running timer first makes a second use restart the full 15 seconds instead
        // of running two bars.
        if (ToolDoubleProcessIns != null)
        {
            StopCoroutine(ToolDoubleProcessIns);
        }
        ToolDoubleProcessIns = StartCoroutine(ToolItemCountDown(ToolDoubleTimeBar, 15, ()=> {
            ToolDoubleBreak();
        }));
    }

    /// <summary>
    /// Stops the money timer if one was ever started and empties its bar.
    /// </summary>
    public void ToolMoneyBreak()
    {
        if (ToolMoneyProcessIns != null)
        {
            StopCoroutine(ToolMoneyProcessIns);
        }
        ToolMoneyTimeBar.fillAmount = 0;
    }
    public void ToolMoney()
    {
        if (!ToolItemUse(4))
        {
            return;
        }
        if (ToolMoneyProcessIns != null)
        {
            StopCoroutine(ToolMoneyProcessIns);
        }
        ToolMoneyProcessIns = StartCoroutine(ToolItemCountDown(ToolMoneyTimeBar, 15, () => {
            ToolMoneyBreak();
        }));
    }

    /// <summary>
    /// Drains img.fillAmount from 1 toward 0 over during seconds, then calls fin. Example: during
    /// 15 with 6 seconds elapsed gives 9/15 = 0.6.
    /// </summary>
    private IEnumerator ToolItemCountDown(Image img, float during,Action fin)
    {
        var t = during;
        while (t>0)
        {
            img.fillAmount = t / during;
            yield return null;
            t -= Time.deltaTime;
        }
        fin();
    }
}
