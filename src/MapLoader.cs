using GameD;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the current level's maps from the scene's templates; only the current map is shown.
/// </summary>
public class MapLoader : SingleMono<MapLoader>
{
    public GameObject[] templates;
    public List<GameObject> mapIns = new List<GameObject>();

    /// <summary>
    /// Example: with 2 templates, level 2 takes templates 1, 0, 1.
    /// </summary>
    public void Load(int level, int count)
    {
        foreach (var item in mapIns)
        {
            Destroy(item);
        }
        mapIns.Clear();
        for (int i = 0; i < count; i++)
        {
            var ins = Instantiate(templates[(level - 1 + i) % templates.Length], transform);
            ins.SetActive(i == 0);
            mapIns.Add(ins);
        }
    }
}
