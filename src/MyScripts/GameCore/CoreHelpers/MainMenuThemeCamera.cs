using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// Main menu camera: eases between its theme view and a close view of the character (while
    /// the new game or wardrobe window is open).
    /// </summary>
    public class MainMenuThemeCamera : MonoBehaviour
    {
        #region Setup
        [Header("======== THEME CAMERA")]
        [Tooltip("View of the menu theme.")]
        [SerializeField] private Transform _themeView;
        [Tooltip("Close view of the character.")]
        [SerializeField] private Transform _characterView;
        [Tooltip("How fast the camera moves between views.")]
        [SerializeField] private float _moveSpeed = 3f;
        #endregion

        public bool MoveToCharacter { get; set; }

        private void LateUpdate()
        {
            Transform view = MoveToCharacter ? _characterView : _themeView;
            if (view == null) return;
            float t = Mathf.Clamp01(_moveSpeed * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, view.position, t);
            transform.rotation = Quaternion.Slerp(transform.rotation, view.rotation, t);
        }
    }
}
