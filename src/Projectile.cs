/*
 * On its first collision, spawns an Explosion copy that is removed after destroy seconds, releases
 * its children so they survive, then destroys itself.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameObject Explosion;

    public float destroy=2.0f;

    void OnCollisionEnter(Collision collision)
    {

        Destroy(Instantiate(Explosion,transform.position,transform.rotation), destroy);
        transform.DetachChildren();
        Destroy(gameObject);
    }
}
