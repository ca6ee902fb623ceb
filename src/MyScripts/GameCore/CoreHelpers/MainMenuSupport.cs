/*
 * Holds the scene objects and the current choices that MainMenu reads and writes directly through
 * public fields. UpdateUiByCharacterVisual copies a character's look into the choice fields and
 * turns on one mark per option group, so the menu's marks and stored choices agree.
 * MusicReduceVolume is a coroutine that a caller has to run with StartCoroutine. It lowers the
 * menu music's volume a little every frame until it reaches zero.
 */
using System.Collections;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// Scene pieces of the main menu that MainMenu works on: the menu characters (bodies, hairs and
    /// their materials), the choices of the new game window, the theme camera, the menu music and
    /// the store review links.
    /// </summary>
    public class MainMenuSupport : MonoBehaviour
    {
        #region Characters
        [Header("======== MENU CHARACTERS")]
        [Tooltip("Body of each menu character (0 male, 1 female).")]
        public GameObject[] characterBody;
        [Tooltip("Male hair objects, one per hair type.")]
        public GameObject[] characterHairMale;
        [Tooltip("Female hair objects, one per hair type.")]
        public GameObject[] characterHairFemale;
        [Tooltip("Root of each gender's menu character.")]
        public GameObject[] characterGender;
        [Tooltip("Script of each gender's menu character.")]
        public MainMenuCharacter[] characterGenderScript;
        /// <summary>
        /// Public but hidden from the Inspector, so they are not assigned by hand there.
        /// </summary>
        [HideInInspector] public Material[] bodyMaterials;
        [HideInInspector] public Material[] hairMaterialsMale;
        [HideInInspector] public Material[] hairMaterialsFemale;
        #endregion

        #region New Game Choices
        /// <summary>
        /// Plain public ints that MainMenu reads when the new game starts. Gender has no field
        /// here; it only shows through its marks.
        /// </summary>
        [Header("======== NEW GAME CHOICES")]
        public int hairTypeSelected;
        public int hairColorSelected;
        public int skinColorSelected;
        public int faceTypeSelected;
        public int infancySelected;
        public int gameModeSelected;
        public int _startingIslandSelected;

        [Tooltip("Marks of the selected gender option.")]
        [SerializeField] private GameObject[] _genderMarks;
        [Tooltip("Marks of the selected hair type option.")]
        [SerializeField] private GameObject[] _hairTypeMarks;
        [Tooltip("Marks of the selected skin color option.")]
        [SerializeField] private GameObject[] _skinColorMarks;
        [Tooltip("Marks of the selected hair color option.")]
        [SerializeField] private GameObject[] _hairColorMarks;
        [Tooltip("Marks of the selected face option.")]
        [SerializeField] private GameObject[] _faceTypeMarks;
        #endregion

        #region Camera And Music
        [Header("======== CAMERA AND MUSIC")]
        public MainMenuThemeCamera cameraForTheme;
        public AudioSource menuMusic;
        [Tooltip("Volume lost per second when the music fades out.")]
        [SerializeField] private float _musicFadeSpeed = 1f;
        #endregion

        #region Review Links
        [Header("======== REVIEW LINKS")]
        [SerializeField] private string _linkToReviewSteam;
        [SerializeField] private string _linkToReviewEgs;
        [SerializeField] private string _linkToReviewGog;

        public string GetLinkToReviewSteam => _linkToReviewSteam;
        public string GetLinkToReviewEgs => _linkToReviewEgs;
        public string GetLinkToReviewGog => _linkToReviewGog;
        #endregion

        /// <summary>
        /// Takes the look of a character as the current choices and marks them in the menu.
        /// </summary>
        public void UpdateUiByCharacterVisual(int gender, int hairType, int skinColor, int hairColor, int faceType)
        {
            // Gender is not stored; it only picks which gender mark is lit below.
            hairTypeSelected = hairType;
            skinColorSelected = skinColor;
            hairColorSelected = hairColor;
            faceTypeSelected = faceType;

            SetMark(_genderMarks, gender);
            SetMark(_hairTypeMarks, hairType);
            SetMark(_skinColorMarks, skinColor);
            SetMark(_hairColorMarks, hairColor);
            SetMark(_faceTypeMarks, faceType);
        }

        /// <summary>
        /// Lights only the mark at the selected index and hides every other one. An index outside
        /// the array, such as -1, leaves all marks of that group off. Null entries are skipped.
        /// </summary>
        private static void SetMark(GameObject[] marks, int selected)
        {
            for (int i = 0; i < marks.Length; i++)
            {
                if (marks[i] != null) marks[i].SetActive(i == selected);
            }
        }

        /// <summary>
        /// Uses unscaled time, so the fade also runs while Time.timeScale is 0. With the default
        /// speed of 1, a volume of 1 takes about a second; at 60 frames per second each frame takes
        /// off about 0.0167.
        /// </summary>
        public IEnumerator MusicReduceVolume()
        {
            while (menuMusic != null && menuMusic.volume > 0f)
            {
                // The clamp at zero lets the last step land exactly on 0f, which is what ends the
                // while loop.
                menuMusic.volume = Mathf.Max(0f, menuMusic.volume - _musicFadeSpeed * Time.unscaledDeltaTime);
                yield return null;
            }
        }
    }
}
