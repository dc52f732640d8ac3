using UnityEngine;

/// <summary>
/// Enemy fireball launched on a ballistic arc at target that damages the castle on any trigger hit.
/// </summary>
public class ProjectileFire : MonoBehaviour
{
    public Transform target;
    public GameObject objetivo;
    public bool shouldCollideCastle;


    public float initialAngle;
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

        // Launch speed v = sqrt(g d² / (2 (d tan a + h))) / cos a for height drop h. With g 9.81,
        // a 45°, d 10, h 0 that is about 9.9. The root has no real value when d tan a + h is not
        // positive.
        float initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

        // Built along +Z first, then turned towards the target about Y.
        Vector3 velocity = new Vector3(0, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

        // Rotate our velocity to match the direction between the two objects
        float angleBetweenObjects = Vector3.Angle(Vector3.forward, planarTarget - planarPostion) * (p.x > this.transform.position.x ? 1 : -1);
        Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

        // Fire!
        rigidbody.velocity = finalVelocity;

    }


    public void Awake()
    {
        shouldCollideCastle = true;
        // Fires on spawn, so target must already be set on the prefab.
        Fire();

        objetivo = GameObject.Find("Objetivo");
    }


    public void OnTriggerEnter(Collider other)
    {
        // Any trigger overlap counts as a castle hit and removes the ball.
        if (shouldCollideCastle)
        {
            objetivo.GetComponent<ScriptVida>().RecibirAtaque();

            Destroy(this.gameObject);
        }
    }
}
