/*
 * Turns mouse or touch input into ropes. A press above the player spawns a rope at the pointer and
 * attaches the player, but only while alive, unpaused, not frozen and with no rope out. The first
 * such press sets LogicHandler.started, and releasing breaks the rope. rope_count resets through
 * OnRopeDestroyed, called from PlayerController.breakRope, so at most one rope exists at a time.
 */
using UnityEngine;

public class RopesManager : MonoBehaviour
{
    // Start is called before the first frame update
    public Transform prefab;
    public GameObject player;
    private PlayerController _controller;
    private Touch _touch;
    short rope_count;
    void Start()
    {
        _controller = player.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !LogicHandler.playerdeath)
        {
            // The pointer must be above the player in world space; timeScale == 1 excludes the
            // paused state, where it is 0.
            if (player.transform.position.y < Camera.main.ScreenToWorldPoint(Input.mousePosition).y && Time.timeScale == 1 && !LogicHandler.freeze && rope_count < 1)
            {

                createRope();
                if (!LogicHandler.started) LogicHandler.started = true;
            }

        }
        if (Input.GetMouseButtonUp(0))
        {
            // If the rope already broke by reeling in, rope_count is 0 and release does nothing.
            if (rope_count > 0)
            {
                _controller.breakRope();
            }

        }

    }
    void createRope()
    {
        // Re-fetched because AdHandler's revive assigns a new player to this manager.
        _controller = player.GetComponent<PlayerController>();
        // The prefab's own transform and fields are set first so the clone inherits them; the rope
        // sits at z = -1.
        prefab.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        prefab.position = new Vector3(prefab.position.x, prefab.position.y, -1);
        prefab.GetComponentInChildren<RopeHandler>().player_position = player.transform;
        prefab.GetComponent<RopeDestroyer>().player = _controller;
        Instantiate(prefab, prefab.position, Quaternion.identity);
        // Instantiate runs the clone's RopeDestroyer.Awake, which sets player.rope before setRope
        // reads it.
        _controller.setRope();
        rope_count++;
    }

    /// <summary>
    /// Returns 1 for zero and positive values, -1 for negative ones and NaN.
    /// </summary>
    private float signOf(float val)
    {
        if (Mathf.Abs(val) == val)
        {
            return 1;
        }
        return -1;
    }
    public void OnRopeDestroyed()
    {
        rope_count = 0;
    }
}
