namespace MyScripts.GameDesign.DiarySystem
{
    public class DiaryManager { }
}
