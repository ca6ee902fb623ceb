using UnityEngine;

namespace MyScripts.GameDesign.CameraSystem
{
    /// <summary>
    /// Mini map camera: stays above its target at a fixed height, following it on the ground plane.
    /// </summary>
    public class CameraMiniMap : MonoBehaviour
    {
        #region Setup
        [Header("======== MINI MAP")]
        [Tooltip("Height kept above the target.")]
        [SerializeField] private float _height = 100f;
        [Tooltip("Transform the mini map follows (the local player).")]
        [SerializeField] private Transform _target;
        #endregion

        public void SetTarget(Transform target) => _target = target;

        private void LateUpdate()
        {
            if (_target == null) return;
            Vector3 pos = _target.position;
            transform.position = new Vector3(pos.x, pos.y + _height, pos.z);
        }
    }
}
