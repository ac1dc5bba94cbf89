using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Finishing hook for the fire effect, meant to be called at the end of its animation.
/// </summary>
public class FireAniSetActive : MonoBehaviour
{
    public RectTransform PosIni; // 불꽃연출 위치초기화용
    void Start()
    {

    }

    /// <summary>
    /// Sets the Idle trigger while still active, then deactivates and resets position and scale,
    /// so the next activation starts from PosIni's layout.
    /// </summary>
    public void SetOff()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Idle");
        gameObject.SetActive(false);
        gameObject.GetComponent<RectTransform>().anchoredPosition = PosIni.anchoredPosition;
        gameObject.GetComponent<RectTransform>().localScale = PosIni.localScale;
    }

    public void SetTextOff()
    {
        // Looks for the world-space TextMeshPro; a TextMeshProUGUI child is not matched.
        gameObject.GetComponentInChildren<TMPro.TextMeshPro>().text = string.Empty;
    }
}
