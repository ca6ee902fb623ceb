/*
 * Declares the scene ground type enum, which defines no values.
 */
namespace MyScripts.Environment
{
    public enum SceneGroundType
    {
    }
}
