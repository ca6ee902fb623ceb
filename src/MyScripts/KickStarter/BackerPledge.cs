namespace MyScripts.KickStarter
{
    public static class BackerPledge
    {
        public const KickStarterPledge NO_PLEDGE = KickStarterPledge.None;
    }
}
