using GameD;
using UnityEngine;

/// <summary>
/// One map: the turning blade cuts its Grass children and breaks on its Stone children unless in fever.
/// </summary>
public class MapManager : MonoBehaviour
{
    public float reach = 0.5f;

    private void Update()
    {
        var gm = SingleMono<GameManager>.Instance;
        if (!gm.playing || SingleMono<MapLoader>.Instance.mapIns[gm.mapIndexInLevel] != gameObject)
        {
            return;
        }
        var player = SingleMono<Player>.Instance;
        var blade = (player.aCenter ? player.B : player.A).position;
        var grassLeft = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            var item = transform.GetChild(i).gameObject;
            if (!item.activeSelf)
            {
                continue;
            }
            var near = Vector3.Distance(item.transform.position, blade) < reach;
            if (item.name == "Stone" && near)
            {
                item.SetActive(false);
                if (!player.fever)
                {
                    SingleMono<GamePlayingWindow>.Instance.GameOver();
                    return;
                }
            }
            else if (item.name == "Grass")
            {
                if (near)
                {
                    Cut(item);
                }
                grassLeft |= item.activeSelf;
            }
        }
        if (!grassLeft)
        {
            gm.MapCleared();
        }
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
        gm.score += playingWindow.ToolDoubleTimeBar.fillAmount > 0 ? 2 : 1;
        gm.saveData.EarnMoney(playingWindow.ToolMoneyTimeBar.fillAmount > 0 ? 2 : 1, grass.transform.position);
        var player = SingleMono<Player>.Instance;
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

    public void ClearAllGrass()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var item = transform.GetChild(i).gameObject;
            if (item.name == "Grass" && item.activeSelf)
            {
                Cut(item);
            }
        }
    }

    public void DestroyStones()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var item = transform.GetChild(i).gameObject;
            if (item.name == "Stone")
            {
                item.SetActive(false);
            }
        }
    }
}
