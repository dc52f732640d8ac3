using UnityEngine;

/// <summary>
/// Castle shot that flies at its parent enemy and tells it to explode on contact.
/// </summary>
public class ProjectileFireCastle : MonoBehaviour
{
    public Transform target;
    public float initialAngle;
    public bool collided;
    public void Fire()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        Vector3 p = target.position;

        float gravity = Physics.gravity.magnitude;
        // Selected angle in radians
        float angle = initialAngle * Mathf.Deg2Rad;

        // Positions of this object and the target on the same plane
        Vector3 planarTarget = new Vector3(p.x, 0, p.z);
        Vector3 planarPostion = new Vector3(this.transform.position.x, 0, this.transform.position.z);

        // Planar distance between objects
        float distance = Vector3.Distance(planarTarget, planarPostion);
        // Distance along the y axis between objects
        float yOffset = this.transform.position.y - p.y;

        // Same launch formula as the enemy fireball, with a fixed 45° angle set in Awake.
        float initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

        Vector3 velocity = new Vector3(0, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

        // Rotate our velocity to match the direction between the two objects
        float angleBetweenObjects = Vector3.Angle(Vector3.forward, planarTarget - planarPostion) * (p.x > this.transform.position.x ? 1 : -1);
        Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

        // Fire!
        rigidbody.velocity = finalVelocity;

    }

    public void Awake()
    {
        collided = false;
        initialAngle = 45;
        // The parent is the target and also receives ExplodeBall, so this must spawn as the
        // enemy's child.
        target = this.transform.parent;
        Fire();
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged "enemy" count; other triggers are ignored.
        if (other.tag == "enemy")
        {
            collided = true;
            this.transform.parent.GetComponent<Enemigo>().ExplodeBall();
        }
    }
}
