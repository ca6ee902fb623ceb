/*
 * Removes its own GameObject a set number of seconds after it starts, 1.5 by default.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float time = 1.5f;
    
    void Start()
    {
        Destroy(gameObject,time);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
