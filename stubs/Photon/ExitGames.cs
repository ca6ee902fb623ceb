// Stand-in for Photon's ExitGames.Client.Photon types (no Photon server here): the Hashtable used for custom properties.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Key/value table for custom properties; reading a missing key gives null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public Hashtable(int capacity) : base(capacity) { }

        public new object this[object key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }
    }
}
