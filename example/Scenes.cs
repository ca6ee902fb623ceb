// The scenes that the scripts load by name, built as their scene files would hold them.
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public const string First = "MainMenu";

        public static void RegisterAll()
        {
            Host.RegisterScene(First, BuildMainMenu);
        }

        private static void BuildMainMenu()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("BackupFolderManager", typeof(BackupFolderManager));
        }
    }
}
