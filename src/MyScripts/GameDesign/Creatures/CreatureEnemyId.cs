namespace MyScripts.GameDesign.Creatures
{
    public class CreatureEnemyId { }
}
