/*
 * Shows the saved best score each time the object is enabled.
 */
using GameD;
using UnityEngine;
using UnityEngine.UI;

public class MaxScore : MonoBehaviour
{
    public Text scoreText;

    private void OnEnable()
    {
        scoreText.text = SingleMono<GameManager>.Instance.saveData.maxScore.ToString();
    }
}
