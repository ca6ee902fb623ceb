using MyScripts.GameCore;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// On the preview of a creation being placed: checks each frame if it can be built where it is (not
    /// overlapping other props) and tints the preview green or red.
    /// </summary>
    public class CreationPreVizHandler : JokerBehaviour
    {
        #region Attributes
        [Header("======== CHECK")]
        [Tooltip("Radius around the preview that must be free to build.")]
        [SerializeField] private float _checkRadius = 0.5f;
        [Tooltip("Layers that block the build.")]
        [SerializeField] private LayerMask _blockingLayers;

        [Header("======== GRAPHICS")]
        [SerializeField] private Renderer[] _previewRenderers;
        [SerializeField] private Color _colorCanBuild = new Color(0f, 1f, 0f, 0.5f);
        [SerializeField] private Color _colorCantBuild = new Color(1f, 0f, 0f, 0.5f);

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _canBuild;

        private readonly Collider[] _overlaps = new Collider[8];
        #endregion

        #region Check
        /// <summary>
        /// Normal build check: free of other props where the preview is; tells the GameManager.
        /// </summary>
        public void Check_NormalBuild()
        {
            int hits = Physics.OverlapSphereNonAlloc(transform.position, _checkRadius, _overlaps, _blockingLayers);
            bool canBuild = true;
            for (int i = 0; i < hits; i++)
            {
                if (_overlaps[i].transform.IsChildOf(transform)) continue;
                canBuild = false;
                break;
            }

            _canBuild = canBuild;
            for (int i = 0; i < _previewRenderers.Length; i++)
            {
                _previewRenderers[i].material.color = canBuild ? _colorCanBuild : _colorCantBuild;
            }

            GameManager.Instance.CreationPositionToBuildToggle(canBuild);
        }
        #endregion
    }
}
