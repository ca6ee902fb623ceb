namespace MyScripts.GameDesign.DiarySystem
{
    public class DiaryData { }
}
