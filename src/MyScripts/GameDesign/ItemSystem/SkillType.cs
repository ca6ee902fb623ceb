namespace MyScripts.GameDesign.ItemSystem
{
    public class SkillType { }
}
