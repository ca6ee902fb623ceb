namespace MyScripts.KickStarter
{
    public class KickStarterPledge { }
}
