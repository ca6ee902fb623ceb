// Stand-in for Facepunch.Steamworks (no Steam client here): SteamClient.Init always fails and nothing reports a valid login.
using System;
using System.Collections.Generic;
using Steamworks.Data;

namespace Steamworks
{
    public struct SteamId
    {
        public ulong Value;

        public override string ToString() => Value.ToString();
    }

    public static class SteamClient
    {
        /// <summary>Stays false: there is no Steam client to connect to.</summary>
        public static bool IsValid => false;

        public static SteamId SteamId => default;

        /// <summary>Fails as when Steam is not running.</summary>
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            throw new Exception("Steam init failed: Steam is not running (app id " + appid + ").");
        }

        public static void RunCallbacks() { }

        public static void Shutdown() { }
    }

    public static class SteamUserStats
    {
        /// <summary>Never raised: no stats can be loaded without Steam.</summary>
        public static event Action<Achievement, int, int> OnAchievementProgress;

        /// <summary>Empty: no achievement list can be loaded without Steam.</summary>
        public static IEnumerable<Achievement> Achievements => new Achievement[0];

        public static bool RequestCurrentStats() => false;

        public static bool StoreStats() => false;

        public static bool ResetAll(bool includeAchievements) => false;
    }
}

namespace Steamworks.Data
{
    public struct Achievement
    {
        public string Identifier { get; }
        public string Name { get; }
        public bool State => false;

        /// <summary>Fails: an achievement can't be set without Steam.</summary>
        public bool Trigger(bool apply = true) => false;
    }
}

namespace Facepunch.Steamworks
{
    internal static class NamespaceMarker { }
}
