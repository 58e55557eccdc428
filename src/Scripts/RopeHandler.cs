/*
 * Draws the rope as a two-point LineRenderer from the finger anchor to the player. The anchor end
 * is set once, while the player end follows every frame at z = -0.3.
 */
using UnityEngine;

public class RopeHandler : MonoBehaviour
{
    public Transform finger_position;
    public Transform player_position;
    LineRenderer line;
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.SetPosition(0, finger_position.position);
        Vector3 pos = player_position.position;
        pos = new Vector3(pos.x, pos.y, -0.3f);
        line.SetPosition(1, pos);
    }
    void Update()
    {
        Vector3 pos = player_position.position;
        pos = new Vector3(pos.x, pos.y, -0.3f);
        line.SetPosition(1, pos);
    }
}
