using Cinemachine;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameCamera;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Tourists
{
    public class TouristTownController : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
