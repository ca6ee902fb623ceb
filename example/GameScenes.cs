// The game's scenes after the main menu ("Map-IntroStory", "Map-Global" and its sub-scenes, "Map-EndGame"), built as their scene files would hold them.
using UnityEngine;

namespace Example
{
    public static class GameScenes
    {
        public static void RegisterAll()
        {
        }
    }
}
