namespace MyScripts.GameDesign.PetsSystem
{
    /// <summary>
    /// Index into PetsManager's pet data list.
    /// </summary>
    public enum PetId
    {
        Dog
    }
}
