/*
 * Decides, each time the death panel is enabled, whether the rewarded-ad button appears. With no
 * ad ready or a revive already used, the ad button is hidden and retry moves into its slot.
 * Otherwise retry goes back to its position saved in Awake.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class DeathPanelController : MonoBehaviour
{
    public Button retry;
    public Button ad_button;
    private Vector3 retrypos;
    private void Awake()
    {
        // Captured once, before any move, so OnEnable can restore it.
        retrypos = retry.transform.position;
    }
    private void OnEnable()
    {
        if (!Advertisement.IsReady() || LogicHandler.hasRevived)
        {
            ad_button.gameObject.SetActive(false);
            retry.transform.position = ad_button.transform.position;
        }
        else
        {
            ad_button.gameObject.SetActive(true);
            retry.transform.position = retrypos;
        }
    }
}
