/*
 * A level progress bar. It shows the current and next level numbers, and plays Fill, Select or
 * Empty on each item depending on whether it comes before, at or after mapIndexInLevel.
 */
using GameD;
using UnityEngine;
using UnityEngine.UI;

public class LevelProcess : SingleMono<LevelProcess>
{
    public Text levelA, levelB;
    [ArrayEx] public Animator[] processItems;
    public override SingleMode singleMode => SingleMode.Replace_Old2New;

    void Start()
    {
        SetLevelProcess();
    }
    void FreshLevelNumber()
    {    
        var sd = SingleMono<GameManager>.Instance.saveData;
        levelA.text = (sd.curLevel).ToString();
        levelB.text = (1 + sd.curLevel).ToString();
    }

    [ContextMenu("SetLevelProcess")]
    public void SetLevelProcess(bool FreshNumber = true)
    {
        if (FreshNumber)
        {
            FreshLevelNumber();
        }
        var index = SingleMono<GameManager>.Instance.mapIndexInLevel;
        // Example: with index 1 and three items, item 0 plays Fill, item 1 Select and item 2
        // Empty.
        for (int i = 0; i < processItems.Length; i++)
        {
            if (i < index)
            {
                processItems[i].Play("Fill");
            }
            else if (i > index)
            {
                processItems[i].Play("Empty");
            }
            else
            {
                processItems[i].Play("Select");
            }
        }
    }

    /// <summary>
    /// Updates only the two level numbers, not the item animations.
    /// </summary>
    [ContextMenu("FreshLevelProcess")]
    public void FreshLevelProcess()
    {
        FreshLevelNumber();
    }
}
