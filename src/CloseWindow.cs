/*
 * Deactivates the child named WindowIns when CloseNow is called; a missing child throws.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour
{
    public void CloseNow()
    {
        transform.Find("WindowIns").gameObject.SetActive(false);
    }
}
