/*
 * Loads the JSON localization file for the current language and looks texts up in it. The file is
 * parsed on enable and again whenever the GameManager ready event or the CoreManager language
 * event fires, taking the language index from CoreManager. Lookups walk the top-level context
 * groups and their entries, match an entry's "key" field, return the requested field and replace
 * the player-name tag with the bold player name.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;

namespace Zalbeto.GraphFlow.Runtime
{
    [CreateAssetMenu(fileName = "New Localization", menuName = "NEW STORY MODE/Localization")]
    public class LocalizationContainer : ScriptableObject
    {
        /// <summary>
        /// Index into localizationFileList; a value outside the list makes Load throw.
        /// </summary>
        public int currentLanguage = 0;
        public List<TextAsset> localizationFileList;
        internal string playerName = "";
        private JSONNode currentJson;

        private void OnEnable()
        {
            GameManager.OnGameReadyToPlay += ChangeLanguage;
            CoreManager.OnLanguageChanged += ChangeLanguage;
            Load();
        }

        private void OnDisable()
        {
            GameManager.OnGameReadyToPlay -= ChangeLanguage;
            CoreManager.OnLanguageChanged -= ChangeLanguage;
        }

        private void ChangeLanguage()
        {
            currentLanguage = CoreManager.Instance.GetLanguageInfo.languageSelected;
            Load();
        }

        public JSONNode Load()
        {
            var file = localizationFileList[currentLanguage];
            string jsonData = file.text;
            currentJson = JSON.Parse(jsonData);
            return currentJson;
        }

        /// <summary>
        /// An empty context searches every group; otherwise group names are compared with trailing
        /// whitespace ignored. For the "tasks" filter the key is "name:index": "intro:2" returns
        /// element 2 of the matching entry's tasks array, and an unparsable index such as "intro:x"
        /// leaves id at 0. A key that is not found returns "". Any exception, such as a tasks key
        /// without ':', is logged and also returns "".
        /// </summary>
        public string GetText(string key, string filter = "text", string context = "")
        {
            try
            {
                foreach (var servers in currentJson)
                {
                    if (!string.IsNullOrEmpty(context) && servers.Key.TrimEnd() != context.TrimEnd())
                    {
                        continue;
                    }
                    foreach (var texts in servers.Value)
                    {
                        if (filter == "tasks")
                        {
                            string[] splitKeys = key.Split(':');
                            string keyText = splitKeys[0];
                            if (texts.Value["key"] != keyText)
                            {
                                continue;
                            }
                            int id = 0;
                            int.TryParse(splitKeys[1], out id);
                            return FormatText(texts.Value[filter].AsArray[id]);
                        }
                        else if (texts.Value["key"] == key)
                        {
                            return FormatText(texts.Value[filter]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogError($"Text NOT FOUND, key: {key}, filter: {filter}, context: {context}");
                return "";
            }
            return "";
        }

        /// <summary>
        /// Returns the first group whose name matches context, or the very first group when context
        /// is empty, and null when nothing matches.
        /// </summary>
        public JSONNode GetTextList(string context)
        {
            foreach (var servers in currentJson)
            {
                if (!string.IsNullOrEmpty(context) && servers.Key.TrimEnd() != context.TrimEnd())
                {
                    continue;
                }
                return servers.Value;
            }
            
            return null;
        }

        /// <summary>
        /// Wraps the current playerName in bold tags wherever the placeholder appears.
        /// </summary>
        private string FormatText(string msg)
        {
            return msg.Replace("<player_name>", $"<b>{playerName}</b>");
        }
    }
}
