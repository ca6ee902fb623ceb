/*
 * Kinds of scene ambience: outdoors, inside a house or inside a cave.
 */
namespace MyScripts.GameCore
{
    public enum SceneAmbientType
    {
        Outdoor,
        IndoorHouse,
        IndoorCave
    }
}
