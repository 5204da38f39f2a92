/*
 * A level-failure window with three choices: a plain retry, a return to the menu, or a forced
 * retry that restarts the level and switches the player into fever. In development run mode the
 * forced retry runs at once. Otherwise it runs only when ShowReward fires the callback registered
 * in Param, and that callback also sends a fever_start event.
 */
using GameD;
using System.Collections;
using System.Collections.Generic;
using static GameD.TJAds;
using static TJ.DevKit;
using static GameD.GameManagerBase<GameManager>;

public class GameOverWindow : GameWindowBase<GameOverWindow>
{
    public void ForceRetry() 
    {
        if (SingleMono<GameManager>.Instance.runMode == RunMode.Development)
        {
            StartCoroutine(ForceRetryProcess());
            return;
        }

        Param p = new Param();
        p.cbi.Add(EventType.发放奖励, ()=> 
        {
            StartCoroutine(ForceRetryProcess());
            TJGsa.Event(new TJGsa.Param
            {
                id = "fever_start",
            });
        });
        ShowReward(p);
    }

    private IEnumerator ForceRetryProcess()
    {
        Retry();
        // Yields one frame between restarting the level and calling SwitchToFever.
        yield return null;
        SingleMono<Player>.Instance.SwitchToFever();
    }

    public void Retry()
    {
        SingleMono<GameManager>.Instance.InitLevelMaps();
        SingleMono<GameManager>.Instance.LevelBegin();
    }

    public void ToMenu()
    {
        SingleMono<GameManager>.Instance.ToMenu();
        TJGsa.Event(new TJGsa.Param
        {
            id = "return",
            dic = { { "from", "return_fail" } }
        });
    }
}
