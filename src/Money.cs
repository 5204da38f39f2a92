/*
 * A coin counter that adds itself to GameManager.moneyUIs and follows saveData.MoneyChange. While
 * inactive it only updates the text. Given a screen position, it flies a coin effect from that
 * point to the counter before updating. Otherwise a useEffect of 0 plays the shake animation and
 * the text updates.
 */
using GameD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    Animator ani;
    RectTransform rt;
    public Text text;
    public GameObject moneyEffect;

    private void Start()
    {
        rt = GetComponent<RectTransform>();
        SingleMono<GameManager>.Instance.moneyUIs.Add(this);
        ani = GetComponent<Animator>();
        text.text = SingleMono<GameManager>.Instance.saveData.Money.ToString();
        SingleMono<GameManager>.Instance.saveData.MoneyChange += SaveData_MoneyChange;
    }

    private void OnDestroy()
    {
        // Unsubscribing here stops saveData from calling into a destroyed counter.
        SingleMono<GameManager>.Instance.saveData.MoneyChange -= SaveData_MoneyChange;
    }

    private void SaveData_MoneyChange(int useEffect, Vector3? useMoveEffect = null)
    {
        if (!gameObject.activeInHierarchy)
        {
            text.text = SingleMono<GameManager>.Instance.saveData.Money.ToString();
            return;
        }
        if (useMoveEffect!=null)
        {
            StartCoroutine(MoveEffectProcess((Vector3)useMoveEffect));
            return;
        }
        if (useEffect==0)
        {
            Shock();
        }
        text.text = SingleMono<GameManager>.Instance.saveData.Money.ToString();
    }

    public float during = 0.5f;

    private IEnumerator MoveEffectProcess(Vector3 posA)
    {
        // Turns the screen point into a world point on this RectTransform's plane using the UI
        // camera, and writes the result back into posA.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, posA, SingleMono<GameManager>.Instance.camUI,out posA);
        var posB= transform.position;
        var ins = Instantiate(moneyEffect, transform);
        ins.transform.localScale = Vector3.one;
        ins.transform.position = posA;
        ins.SetActive(true);
        var t = 0f;
        while (t < during)
        {
            yield return null;
            t += Time.deltaTime;
            // Example: with during 0.5 and 0.25 seconds elapsed, the coin is halfway to the
            // counter.
            ins.transform.position = Vector3.Lerp(posA, posB, t / during);
        }
        Destroy(ins);
        // Shows the current total, since the money may have changed again while the coin flew.
        text.text = SingleMono<GameManager>.Instance.saveData.Money.ToString();
        Shock();
    }

    public void Shock()
    {
        ani.Play("Process");
    }
}
