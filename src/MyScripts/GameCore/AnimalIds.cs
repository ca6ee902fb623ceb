namespace MyScripts.GameCore
{
    /// <summary>
    /// Index into CreaturesManager's animal data list.
    /// </summary>
    public enum AnimalIds
    {
        Chick,
        Chicken,
        Calf,
        Cow,
        Lamb,
        Sheep,
        Piglet,
        Pig
    }
}
