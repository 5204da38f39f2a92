/*
 * A revive offer shown after a failure. It counts down from coutDownTime to 0 in whole seconds and
 * then fails the level, unless the player revives by ShowReward or by paying reliveMoneyCost. Each
 * successful revive stops all coroutines, so the countdown can no longer reach ReliveFail.
 */
using GameD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameD.GameManagerBase<GameManager>;
using static GameD.TJAds;
using static TJ.DevKit;

public class GameReliveWindow : GameWindowBase<GameReliveWindow>
{
    public Text countDownText;
    public int coutDownTime = 5;
    public int reliveMoneyCost;

    public override void Show(int effectIndex)
    {
        base.Show(effectIndex);
        // Stopping first keeps a repeated Show from running two countdowns at once.
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // Shows coutDownTime + 1 numbers. The default of 5 shows 5 down to 0 and fails after about
        // 6 seconds.
        for (int i = coutDownTime; i >= 0; i--)
        {
            countDownText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
        ReliveFail();
    }

    void Relive()
    {
        SingleMono<GameManager>.Instance.LevelRelive();
        
    }

    public void ReliveFail()
    {
        SingleMono<GameManager>.Instance.LevelFail();
        StopAllCoroutines();
    }

    public void ReliveByAds()
    {
        if (SingleMono<GameManager>.Instance.runMode == RunMode.Development)
        {
            Relive();
            StopAllCoroutines();
            return;
        }

        var p = new Param();
        p.cbi.Add(TJ.DevKit.EventType.发放奖励, () => 
        {
            TJGsa.Event(new TJGsa.Param
            {
                id = "revive_free",
            });
            Relive();
            StopAllCoroutines(); 
        });
        ShowReward(p);
    }
    public void ReliveByMoney()
    {
        var sd= SingleMono<GameManager>.Instance.saveData;
        // With too little money this returns without a message, an event, or stopping the
        // countdown.
        if (sd.Money < reliveMoneyCost)
        {
            return;
        }
        sd.Money -= reliveMoneyCost;
        TJGsa.Event(new TJGsa.Param
        {
            id = "revive_coin",
        });
        Relive();
        StopAllCoroutines();
    }
}
