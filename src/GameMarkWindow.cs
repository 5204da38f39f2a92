/*
 * A rating prompt. No closes it. Yes marks the save as rated, adds the two skin names set in the
 * Inspector to ownSkins, calls TJSDKBase.RateGame with the current channel, saves, and shows two
 * gift messages half a second apart.
 */
using GameD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameD.GameManagerBase<GameManager>;

public class GameMarkWindow : GameWindowBase<GameMarkWindow>
{
    public string skinGive;
    public string lineSkinGive;
    protected override bool MainGroupManaged => false;
    public override SingleMode singleMode => SingleMode.Replace_Old2New;

    public void No()
    {
        Close(0);
    }

    public void Yes()
    {
        var sd =SingleMono<GameManager>.Instance.saveData;
        sd.marked = true;
        sd.ownSkins.Add(skinGive);
        sd.ownSkins.Add(lineSkinGive);
        
        TJSDKBase.Instance.RateGame(SingleMono<GameManager>.Instance.channel);
        // Save runs after the flag and both skins are set, so all three are written together.
        sd.Save();
        
        StartCoroutine(GiftInfoProcess());
        Close(0);
    }

    IEnumerator GiftInfoProcess()
    {
        SingleMono<ShowInfo>.Instance.Show("取得了新的锯子!");
        yield return new WaitForSeconds(0.5f);
        SingleMono<ShowInfo>.Instance.Show("取得了新的链条!");
    }
}
