using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// The game's localization: one JSON file per language (a TextAsset each, in the order of the
    /// language toggles of the options menu). A file holds one object per kind of text:
    /// "texts" (id -> text), "items" (id -> {"name", "description"}), "quests" (code -> {"name",
    /// "description"}), "npcs" (character -> {code -> text}), "dialogues" (code -> text),
    /// "creationProps" (name -> {"name", "details"}), "skills", "seasons" and "poi" (id -> text).
    /// A look-up of an id that the file does not hold gives null; the callers show their own marker.
    /// </summary>
    [Serializable]
    public class LanguageData
    {
        #region Data
        [Header("======== LOCALIZATION")]
        [Tooltip("One localization file (JSON) per language, in the order of the language toggles.")]
        [SerializeField] private List<TextAsset> _localizationFileList;

        [Tooltip("Index of the language in use; saved as 'languageSelected' in PlayerPrefs.")]
        public int languageSelected;

        // Every text of the loaded file, by its path in the file: "texts/newGame", "items/apple/name" ...
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        private int _languageLoadedId = -1;

        public bool LanguageLoaded { get; private set; }
        #endregion

        #region Loading
        /// <summary>
        /// Loads the language saved in PlayerPrefs (the first one if none was saved, or if the saved
        /// one has no file).
        /// </summary>
        public void Language_LoadLocalization()
        {
            if (PlayerPrefs.HasKey("languageSelected"))
            {
                languageSelected = PlayerPrefs.GetInt("languageSelected");
            }

            if (_localizationFileList == null || languageSelected < 0 || languageSelected >= _localizationFileList.Count)
            {
                languageSelected = 0;
            }

            _texts.Clear();
            _languageLoadedId = languageSelected;
            LanguageLoaded = false;

            if (_localizationFileList == null || _localizationFileList.Count == 0 || _localizationFileList[languageSelected] == null)
            {
                Debug.LogError("LANGUAGE: no localization file for language " + languageSelected + ".");
                return;
            }

            JSONNode root = JSON.Parse(_localizationFileList[languageSelected].text);
            if (root == null || !root.IsObject)
            {
                Debug.LogError("LANGUAGE: the localization file of language " + languageSelected + " is not a JSON object.");
                return;
            }

            AddTexts(string.Empty, root);
            LanguageLoaded = true;
            Debug.Log("LANGUAGE: loaded language " + languageSelected + " (" + _texts.Count + " texts).");
        }

        private void AddTexts(string path, JSONNode node)
        {
            foreach (var entry in node)
            {
                string entryPath = path.Length == 0 ? entry.Key : path + "/" + entry.Key;
                if (entry.Value.IsObject)
                {
                    AddTexts(entryPath, entry.Value);
                }
                else
                {
                    _texts[entryPath] = entry.Value.Value;
                }
            }
        }

        /// <summary>
        /// The text at that path of the selected language's file, or null. Loads the file first if
        /// the selected language is not the one loaded (not loaded yet, or changed in the options).
        /// </summary>
        private string GetText(string path)
        {
            if (_languageLoadedId != languageSelected)
            {
                Language_LoadLocalization();
            }

            return _texts.TryGetValue(path, out string text) ? text : null;
        }
        #endregion

        #region Look-ups
        public string Language_GetText(string txtId) => GetText("texts/" + txtId);
        public string Language_GetItemNameText(string txtId) => GetText("items/" + txtId + "/name");
        public string Language_GetItemDescriptionText(string txtId) => GetText("items/" + txtId + "/description");
        public string Language_GetQuestNameText(string txtId) => GetText("quests/" + txtId + "/name");
        public string Language_GetQuestDescriptionText(string txtId) => GetText("quests/" + txtId + "/description");
        public string Language_GetNpcText(string npcName, string txtId) => GetText("npcs/" + npcName + "/" + txtId);
        public string Language_GetDialogueText(string txtId) => GetText("dialogues/" + txtId);
        public string Language_GetCreationPropsNameText(string txtId) => GetText("creationProps/" + txtId + "/name");
        public string Language_GetCreationPropsDetailsText(string txtId) => GetText("creationProps/" + txtId + "/details");
        public string Language_GetSkillText(string txtId) => GetText("skills/" + txtId);
        public string Language_GetSeasonText(string seasonName) => GetText("seasons/" + seasonName);
        public string Language_GetPoiText(string txtId) => GetText("poi/" + txtId);
        #endregion
    }
}
