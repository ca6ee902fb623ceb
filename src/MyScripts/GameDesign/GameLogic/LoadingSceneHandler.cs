/*
 * The loading screen that sits over a scene change. Once its prefab is instantiated, SetSceneName
 * starts a coroutine that fades the screen in, loads the scene asynchronously while filling an
 * optional progress bar, fades out and destroys its own object. A flag makes it take only the
 * first request, and Instance points to it until it is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The loading screen. Its prefab is instantiated, then SetSceneName fades the screen in,
    /// loads the scene asynchronously (showing the progress), fades out and removes itself.
    /// </summary>
    public class LoadingSceneHandler : MonoBehaviour
    {
        #region Static Inicialization
        public static LoadingSceneHandler Instance { get; private set; }
        #endregion

        #region Setup
        [Header("======== LOADING SCREEN")]
        [Tooltip("Group faded in and out over the old and new scene.")]
        [SerializeField] private CanvasGroup _fadeGroup;
        [Tooltip("Optional bar for the load progress.")]
        [SerializeField] private Slider _progressBar;
        [Tooltip("Seconds each fade takes.")]
        [SerializeField] private float _fadeTime = 0.5f;
        #endregion

        private bool _isLoading;

        private void Awake()
        {
            Instance = this;
            // Keeps this object alive through the scene change, so the coroutine can go on to fade
            // out after the new scene loads.
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            // Clears the reference only if it still points here, so a newer screen set in Instance
            // is kept.
            if (Instance == this) Instance = null;
        }

        public void SetSceneName(string sceneName)
        {
            // Later requests are dropped while a load runs; the flag is never reset, as the object
            // destroys itself at the end.
            if (_isLoading) return;
            _isLoading = true;
            StartCoroutine(LoadScene(sceneName));
        }

        private IEnumerator LoadScene(string sceneName)
        {
            // The old scene is covered before the load starts.
            yield return Fade(0f, 1f);

            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            while (!op.isDone)
            {
                // Copies the load progress (0 to 1) to the bar on each frame until the load
                // reports done.
                if (_progressBar != null) _progressBar.value = op.progress;
                yield return null;
            }
            // Fills the bar before the fade-out, as the last value read can be below 1.
            if (_progressBar != null) _progressBar.value = 1f;

            yield return Fade(1f, 0f);
            Destroy(gameObject);
        }

        private IEnumerator Fade(float from, float to)
        {
            // With no fade group, each fade ends at once and the load goes straight on.
            if (_fadeGroup == null) yield break;
            float t = 0f;
            while (t < _fadeTime)
            {
                // Uses unscaled time, so the fade still runs when the game's time scale is 0.
                t += Time.unscaledDeltaTime;
                _fadeGroup.alpha = Mathf.Lerp(from, to, t / _fadeTime);
                yield return null;
            }
            // Sets the exact end alpha, as the last lerp step can stop short of it.
            _fadeGroup.alpha = to;
        }
    }
}
