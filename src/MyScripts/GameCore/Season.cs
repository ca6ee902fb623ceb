/*
 * The four seasons in calendar order, Spring having value 0.
 */
namespace MyScripts.GameCore
{
    public enum Season
    {
        Spring,
        Summer,
        Fall,
        Winter
    }
}
