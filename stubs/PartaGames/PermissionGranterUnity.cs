// Stand-in for PartaGames.Android.PermissionGranterUnity (Android runtime-permission plugin): the data folder is the device, so a fresh one has nothing granted; the user's answer is the host's setting.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PartaGames.Android
{
    public static class PermissionGranterUnity
    {
        // Host setting: what the (pretend) user answers to the next request.
        public static bool answer = true;

        // The device's grants, one permission a line, kept in the data folder.
        static string FilePath => Path.Combine(Engine.dataFolder, "grantedPermissions.txt");

        public static bool IsPermissionGranted(string permission)
        {
            return File.Exists(FilePath) && File.ReadAllLines(FilePath).Contains(permission);
        }

        // Asks the user unless already granted (a grant stays); the answer is reported at once.
        public static void GrantPermission(string permission, Action<string, bool> callback)
        {
            bool granted = IsPermissionGranted(permission);
            if (!granted && answer)
            {
                File.AppendAllText(FilePath, permission + "\n");
                granted = true;
            }
            Engine.Log("[permission] " + permission + (granted ? " granted" : " denied"));
            callback?.Invoke(permission, granted);
        }
    }
}
