namespace MyScripts.GameDesign.BugReport
{
    public class AutoCheckPastBugs { }
}
