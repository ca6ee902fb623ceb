using System;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One normal daily route of a NPC.
    /// </summary>
    [Serializable]
    public class NpcRoutesData
    {
    }
}
