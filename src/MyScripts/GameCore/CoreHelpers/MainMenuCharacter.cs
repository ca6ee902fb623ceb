using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// A character model of the new game / wardrobe menu (one per gender): shows the chosen face and
    /// plays its "selected" pose when its gender is picked.
    /// </summary>
    public class MainMenuCharacter : MonoBehaviour
    {
        #region Setup
        [Header("======== MENU CHARACTER")]
        [Tooltip("Renderer of the face.")]
        [SerializeField] private Renderer _faceRenderer;
        [Tooltip("Face textures, the index is the face type.")]
        [SerializeField] private Texture[] _faceTextures;
        [Tooltip("Animator of the model.")]
        [SerializeField] private Animator _animator;
        #endregion

        private static readonly int SelectedParam = Animator.StringToHash("Selected");

        public void SetFaceType(int faceId)
        {
            if (_faceRenderer == null || faceId < 0 || faceId >= _faceTextures.Length) return;
            _faceRenderer.material.mainTexture = _faceTextures[faceId];
        }

        public void Selected(bool toggle)
        {
            if (_animator != null) _animator.SetBool(SelectedParam, toggle);
        }
    }
}
