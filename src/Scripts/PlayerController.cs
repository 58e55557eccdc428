/*
 * A player that swings on a rope through a DistanceJoint2D. setRope anchors the joint at the rope
 * and starts reeling in at startdragspeed units per second. When the joint shortens to 0.5 or the
 * input is released, breakRope disables the joint, destroys the rope object and tells RopesManager
 * another may be made. Destroy spawns an explosion, hides the sprite, removes this component and
 * shows an ad one time in five.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Transform rope;

    RopesManager ropes;
    // Start is called before the first frame update
    DistanceJoint2D joint;
    public float startdragspeed = 2.0f;
    float _currentdragspeed;
    Rigidbody2D rb;
    public Transform explosion;
    public bool isDestroyed;
    public AdHandler adHandler;
    void Start()
    {
        joint = GetComponent<DistanceJoint2D>();
        rb = GetComponent<Rigidbody2D>();
        isDestroyed = false;
        ropes = rope.GetComponent<RopesManager>();
        joint.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs even with the joint disabled; the speed is 0 until the first setRope.
        joint.distance -= _currentdragspeed * Time.deltaTime;
        // The rope null check stops repeated breaks once the rope is gone.
        if (joint.distance <= 0.5 && rope != null)
        {
            breakRope();
        }

    }
    public void Bounce(float val)
    {
        rb.AddForce(new Vector2(val, 0));
    }

    public void breakRope()
    {
        if (rope != null && ropes != null)
        {


            joint.enabled = false;
            joint.distance = 2f;

            // The rope object must carry a RopeDestroyer; its Awake assigned this rope field.
            rope.GetComponent<RopeDestroyer>().BreakRope();

            rope = null;
            ropes.OnRopeDestroyed();
        }
    }
    public void setRope()
    {
        joint.enabled = true;
        joint.connectedAnchor = rope.position;
        _currentdragspeed = startdragspeed;
    }
    public void Destroy()
    {
        Instantiate(explosion, transform);
        GetComponent<Renderer>().enabled = false;
        // Object.Destroy is deferred to the end of the frame, so the lines after it still run.
        Destroy(this);
        isDestroyed = true;
        // The integer Range gives 0 to 4, so only 0 passes: a 1 in 5 chance.
        if (Random.Range(0, 5) < 1)
        {
            adHandler.showAd();
        }
    }
}
