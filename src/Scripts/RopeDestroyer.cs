/*
 * Registers its own transform as the player's current rope on Awake, and BreakRope destroys the
 * rope's GameObject.
 */
using UnityEngine;

public class RopeDestroyer : MonoBehaviour
{
    public GameObject instance;
    public PlayerController player;
    private void Awake()
    {
        instance = this.gameObject;
        // player was set on the prefab by RopesManager before Instantiate, so the clone has it
        // here.
        player.rope = instance.transform;
    }
    public void BreakRope()
    {
        Destroy(this.gameObject);
    }

}
