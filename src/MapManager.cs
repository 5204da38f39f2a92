/*
 * Each frame, only the map at GameManager's current map index acts, and only while play is on,
 * testing the blade that is not the centre against its Stone and Grass children by distance. A
 * stone in reach ends the run through GamePlayingWindow.GameOver unless fever is on; grass in
 * reach is cut, adding score, coins and fever power. Once no grass is shown,
 * GameManager.MapCleared moves on to the next map or passes the level.
 */
using GameD;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map: the turning blade cuts its Grass children and breaks on its Stone children unless in fever.
/// </summary>
public class MapManager : MonoBehaviour
{
    /// <summary>
    /// A hit needs a distance strictly under this.
    /// </summary>
    public float reach = 0.5f;

    private void Update()
    {
        var gm = SingleMono<GameManager>.Instance;
        // The identity check keeps every map but the current one from acting.
        if (!gm.playing || SingleMono<MapLoader>.Instance.mapIns[gm.mapIndexInLevel] != gameObject)
        {
            return;
        }
        var player = SingleMono<Player>.Instance;
        // With A the centre, B is the blade that turns.
        var blade = (player.aCenter ? player.B : player.A).position;
        // Stones come first, so a stone hit ends the frame before any grass is cut or the map is
        // counted as cleared.
        foreach (var stone in Children("Stone"))
        {
            if (stone.activeSelf && Vector3.Distance(stone.transform.position, blade) < reach)
            {
                // Hidden even in fever, so that stone is hit only once.
                stone.SetActive(false);
                if (!player.fever)
                {
                    SingleMono<GamePlayingWindow>.Instance.GameOver();
                    return;
                }
            }
        }
        foreach (var grass in Children("Grass"))
        {
            if (grass.activeSelf && Vector3.Distance(grass.transform.position, blade) < reach)
            {
                Cut(grass);
            }
        }
        // A map with no Grass children at all counts as cleared on its first checked frame.
        if (!Children("Grass").Exists(g => g.activeSelf))
        {
            gm.MapCleared();
        }
    }

    /// <summary>
    /// Looks only at direct children and builds a new list each call.
    /// </summary>
    private List<GameObject> Children(string name)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name == name)
            {
                list.Add(transform.GetChild(i).gameObject);
            }
        }
        return list;
    }

    /// <summary>
    /// One point and one coin, each doubled while its tool's bar runs; every 5th grass adds fever
    /// power, and the third point starts fever.
    /// </summary>
    private void Cut(GameObject grass)
    {
        grass.SetActive(false);
        var gm = SingleMono<GameManager>.Instance;
        var playingWindow = SingleMono<GamePlayingWindow>.Instance;
        // For example, with the double bar at fill 0.30 a cut is worth 2 points.
        gm.score += playingWindow.ToolDoubleTimeBar.fillAmount > 0 ? 2 : 1;
        gm.saveData.EarnMoney(playingWindow.ToolMoneyTimeBar.fillAmount > 0 ? 2 : 1, grass.transform.position);
        var player = SingleMono<Player>.Instance;
        // The count grows even in fever. For example, the 5th cut raises power from 0 to 1 and the
        // 10th from 1 to 2; at the 15th, power is 2, so fever starts.
        if (++gm.grassCut % 5 != 0 || player.fever)
        {
            return;
        }
        if (gm.FeverPower == 2)
        {
            player.SwitchToFever();
        }
        else
        {
            gm.FeverPower++;
        }
    }

    /// <summary>
    /// Goes through Cut, so score, coins and fever count as usual; the next Update on the current
    /// map then finds no grass and clears it.
    /// </summary>
    public void ClearAllGrass()
    {
        foreach (var grass in Children("Grass"))
        {
            if (grass.activeSelf)
            {
                Cut(grass);
            }
        }
    }

    /// <summary>
    /// Hides every stone without adding any score.
    /// </summary>
    public void DestroyStones()
    {
        foreach (var stone in Children("Stone"))
        {
            stone.SetActive(false);
        }
    }
}
