/*
 * Launches a copy of a Rigidbody prefab along world Z on a repeating timer, keeping at most one
 * live copy, parented under the launcher.
 */
using UnityEngine;

public class Launcher : MonoBehaviour
{
    public float time=1.5f;
    public Rigidbody prefab;
    public float Speed=5.0f;

    
    void Start()
    {
        // The first call comes after 1 second, then one every time seconds; later edits to time do
        // not change the running schedule.
        InvokeRepeating("Launch",1,time);
        
    }

    private Rigidbody rb;

    void Launch()
    {
        // rb reads as null once its spawned copy has been destroyed, so a new copy launches only
        // after the previous one is gone.
        if(prefab && rb==null && gameObject.activeInHierarchy){
            rb=Instantiate(prefab,transform.position,transform.rotation) as Rigidbody;
            rb.velocity = new Vector3(0, 0, Speed);
            rb.transform.SetParent(transform);
        }
    }
}
