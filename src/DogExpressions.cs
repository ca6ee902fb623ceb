/*
 * Caches the SkinnedMeshRenderer of the assigned dogHead object when the component wakes, and
 * exposes inspector sliders for an expression index from 0 to 5 and a weight from 0 to 100.
 */
using UnityEngine;

public class DogExpressions : MonoBehaviour
{
    [Header("Facial Parameters:")]
    [SerializeField]
    GameObject dogHead;

    SkinnedMeshRenderer headMesh;

    [SerializeField]
    [TextArea(1, 6)]
    string guide;

    [Range(0, 5)]
    public int whichExpression;

    [Range(0, 100)]
    public float weight;

    private void Awake()
    {
        headMesh = dogHead.GetComponent<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
