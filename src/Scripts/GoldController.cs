/*
 * A collectible coin. On any trigger contact it adds one gold through GoldHandler, plays the
 * pickup sound, refreshes and saves the total, then removes itself.
 */
using UnityEngine;

public class GoldController : MonoBehaviour
{
    public GoldHandler reference;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        reference.total_gold++;
        reference.playSound();
        reference.onUpdated();
        Destroy(this.gameObject);
    }
    private void LateUpdate()
    {
        // Coins left more than 10 units below the camera are cleaned up.
        if (this.transform.position.y < Camera.main.transform.position.y - 10f) Destroy(this.gameObject);
    }
}
