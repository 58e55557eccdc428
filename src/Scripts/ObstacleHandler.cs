/*
 * Controls one obstacle. Init places it randomly left or right with a small tilt. LateUpdate
 * recycles it once it is 7 units below the camera by having ObstacleManager spawn another.
 * Touching the player while alive breaks the rope, destroys the player and records this obstacle
 * as the cause of death.
 */
using UnityEngine;

public class ObstacleHandler : MonoBehaviour
{
    public PlayerController player;
    public ObstacleManager manager;
    public void Init()
    {
        // The integer Range gives 0 to 19, so values up to 10 send 11 in 20 obstacles right,
        // mirrored by flipping x scale.
        if (Random.Range(0, 20) <= 10)
        {
            // x falls between 1.3 and 2.8 on the right, or -1.3 and -2.8 on the left.
            transform.position = new Vector3(1.3f + Random.Range(0f, 1.5f), transform.position.y, transform.position.z);
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
        }
        else
        {
            transform.position = new Vector3(-1.3f - Random.Range(0f, 1.5f), transform.position.y, transform.position.z);
        }
        // The integer Range gives a tilt of -15 to 14 degrees.
        transform.Rotate(new Vector3(0, 0, Random.Range(-15, 15)));
    }
    private void LateUpdate()
    {
        // Refreshed every frame so that after a revive this uses the new player AdHandler stored
        // in the manager.
        this.player = manager.player;
        if (this.transform.position.y <= Camera.main.transform.position.y - 7f)
        {
            manager.createObstacle();
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The playerdeath check stops a second obstacle from re-killing an already dead player.
        if (collision.gameObject.tag == "Player" && !LogicHandler.playerdeath)
        {
            if (player != null)
            {
                player.breakRope();
                player.Destroy();
                LogicHandler.playerdeath = true;
                LogicHandler.deathObstacle = this;
            }
        }
    }
}
