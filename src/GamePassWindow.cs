/*
 * A level-complete window. Showing it replays a rainbow fill animation, continuing reloads the
 * level maps and begins the next level one frame later, and ToMenu returns to the menu with a
 * TJGsa event.
 */
using GameD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePassWindow : GameWindowBase<GamePassWindow>
{
    /// <summary>
    /// Seconds the rainbow takes to fill once the 0.8-second delay has passed.
    /// </summary>
    public float during = 1f;
    public Image rainbow;
    public GameObject rainbowEndShow;

    public void ContiueGame()
    {
        StartCoroutine(ContiueGameProcess());
    }

    private IEnumerator ContiueGameProcess()
    {
        yield return null;
        SingleMono<GameManager>.Instance.InitLevelMaps(false);
        SingleMono<GameManager>.Instance.LevelBegin(false);
    }

    public void ToMenu()
    {
        SingleMono<GameManager>.Instance.ToMenu();
        TJGsa.Event(new TJGsa.Param
        {
            id = "return",
            dic = { { "from", "return_win" } }
        });
    }

    public override void Show(int effectIndex)
    {
        base.Show(effectIndex);
        StartCoroutine(RainbowProcess());
    }

    public override void Close(int effectIndex)
    {
        base.Close(effectIndex);     
    }

    public void TestRainbow()
    {
        StartCoroutine(RainbowProcess());
    }

    private IEnumerator RainbowProcess()
    {
        // Resetting first makes each Show or TestRainbow replay the fill from empty, with the end
        // marker hidden.
        rainbow.fillAmount = 0;
        rainbowEndShow.SetActive(false);
        yield return new WaitForSeconds(0.8f);
        var t = 0f;
        while (t < during)
        {
            yield return null;
            t += Time.deltaTime;
            // Example: with during 1 and t 0.5, fillAmount is 0.5. Lerp clamps, so a last frame
            // that overshoots during still gives exactly 1.
            rainbow.fillAmount = Mathf.Lerp(0, 1, t / during);
        }
        rainbowEndShow.SetActive(true);
    }
}
