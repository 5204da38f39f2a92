using GameD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two sawblades on a line: the one that is not the centre turns around the centre, and a touch
/// swaps them.
/// </summary>
public class Player : SingleMono<Player>
{
    public Transform A, B;
    public Image line;
    public bool aCenter = true;
    /// <summary>
    /// While any object is held here, a touch does not swap the centre.
    /// </summary>
    public List<Object> touchLock = new List<Object>();
    /// <summary>
    /// While any object is held here, the blades do not turn.
    /// </summary>
    public List<Object> roLock = new List<Object>();
    /// <summary>
    /// Degrees a second.
    /// </summary>
    public float turnSpeed = 120;
    public float length = 2;
    public bool fever;

    private void Update()
    {
        if (!SingleMono<GameManager>.Instance.playing || roLock.Count > 0)
        {
            return;
        }
        var center = aCenter ? A : B;
        var other = aCenter ? B : A;
        var d = other.position - center.position;
        var rad = turnSpeed * Time.deltaTime * Mathf.Deg2Rad;
        other.position = center.position + new Vector3(d.x * Mathf.Cos(rad) - d.y * Mathf.Sin(rad), d.x * Mathf.Sin(rad) + d.y * Mathf.Cos(rad));
    }

    public void Touch()
    {
        if (touchLock.Count == 0)
        {
            aCenter = !aCenter;
        }
    }

    /// <summary>
    /// A at the map's start, B beside it, A the centre.
    /// </summary>
    public void PlaceOn(GameObject map)
    {
        A.position = map.transform.position;
        B.position = A.position + new Vector3(length, 0);
        aCenter = true;
    }

    public void SwitchToFever()
    {
        StopAllCoroutines();
        StartCoroutine(FeverProcess());
    }

    IEnumerator FeverProcess()
    {
        fever = true;
        SingleMono<GameManager>.Instance.FeverPower = 3;
        yield return new WaitForSeconds(SingletonConfigInResource<GameConfig>.Instance.FeverTimeDuring);
        fever = false;
        SingleMono<GameManager>.Instance.FeverPower = 0;
    }
}
