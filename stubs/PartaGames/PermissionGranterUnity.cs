// Stand-in for PartaGames.Android.PermissionGranterUnity (Android runtime-permission plugin): answers the host's setting instead of a device.
using System;
using UnityEngine;

namespace PartaGames.Android
{
    public static class PermissionGranterUnity
    {
        // Host setting: whether the (pretend) user has granted / grants permissions.
        public static bool granted = true;

        public static bool IsPermissionGranted(string permission)
        {
            return granted;
        }

        // Asks for the permission; the answer is the host setting, reported at once.
        public static void GrantPermission(string permission, Action<string, bool> callback)
        {
            bool answer = granted;
            Engine.Log("[permission] " + permission + (answer ? " granted" : " denied"));
            callback?.Invoke(permission, answer);
        }
    }
}
