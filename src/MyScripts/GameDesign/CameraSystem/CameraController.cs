using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.CameraSystem
{
    /// <summary>
    /// The game camera: follows a target at a fixed offset (the local player's camera target when it is given none,
    /// or when a quest's view is gone), can be moved at once to a position, shakes for a moment, converts world
    /// positions to screen (canvas) positions, and takes the field of view saved in the options.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        #region Static Inicialization
        public static CameraController Instance { get; private set; }
        #endregion

        #region Setup
        [Header("======== CAMERA")]
        [Tooltip("The camera that renders the game.")]
        [SerializeField] private Camera _myCamera;
        [Tooltip("Transform the camera follows.")]
        [SerializeField] private Transform _target;
        [Tooltip("Offset kept from the followed point.")]
        [SerializeField] private Vector3 _offset = new Vector3(0f, 10f, -10f);
        [Tooltip("How fast the camera catches up with its target.")]
        [SerializeField] private float _followSpeed = 5f;

        [Header("======== SHAKE")]
        [Tooltip("Seconds a shake lasts.")]
        [SerializeField] private float _shakeDuration = 0.3f;
        [Tooltip("Strength of the shake.")]
        [SerializeField] private float _shakeStrength = 0.2f;
        #endregion

        private Vector3 _followPoint;
        private float _shakeTimer;

        public Camera GetMyCamera => _myCamera;

        private void Awake()
        {
            Instance = this;
            if (_myCamera == null) _myCamera = GetComponent<Camera>();
            _followPoint = transform.position - _offset;
        }

        private void Start()
        {
            ApplySavedFov();
            MainMenu.OnMainMenuOptionsChanged += ApplySavedFov;
        }

        private void OnDestroy() => MainMenu.OnMainMenuOptionsChanged -= ApplySavedFov;

        private void ApplySavedFov() => _myCamera.fieldOfView = CoreManager.Instance.GraphicsGetFov;

        public void SetTarget(Transform target) => _target = target;

        /// <summary> Puts the camera on the position at once (no smoothing), e.g. after a teleport. </summary>
        public void MoveToPosition(Vector3 position)
        {
            _followPoint = position;
            transform.position = _followPoint + _offset;
        }

        public Vector3 ConvertPositionToCanvas(Vector3 worldPosition) => _myCamera.WorldToScreenPoint(worldPosition);

        public void ShakeCamera() => _shakeTimer = _shakeDuration;

        private void LateUpdate()
        {
            if (_target == null && GameManager.Instance.GetLocalPlayerController != null)
                _target = GameManager.Instance.GetLocalPlayerController.GetComponent<CharacterHandler>().GetCameraTarget;
            if (_target != null)
            {
                _followPoint = Vector3.Lerp(_followPoint, _target.position, Mathf.Clamp01(_followSpeed * Time.deltaTime));
            }

            Vector3 shake = Vector3.zero;
            if (_shakeTimer > 0f)
            {
                _shakeTimer -= Time.deltaTime;
                shake = Random.insideUnitSphere * _shakeStrength;
            }

            transform.position = _followPoint + _offset + shake;
        }
    }
}
