// Stand-in for the phone and its user: what the user taps in dialogs, the files they pick, the apps installed, the permission answers,
// and what the phone was asked to open or share. The caller (the host, a test) sets and reads it.
using System.Collections.Concurrent;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace StandIn
{
    public static class Phone
    {
        public static string DataFolder { get; private set; }

        // Dialog answers in the order the user gives them: a bool for an alert's accept/cancel, a string (or null to cancel) for a prompt.
        public static ConcurrentQueue<object> Taps { get; } = new();

        public static ConcurrentQueue<string> PickedFiles { get; } = new();

        public static ConcurrentBag<string> Dialogs { get; } = new();

        public static ConcurrentBag<string> Opened { get; } = new();

        public static ConcurrentBag<object> Shared { get; } = new();

        // URI schemes the installed apps open; the browser and the store come with the phone.
        public static HashSet<string> InstalledApps { get; } = new();

        public static ConcurrentDictionary<string, PermissionStatus> Permissions { get; } = new();

        public static PermissionStatus PermissionAnswer { get; set; }

        public static Version Version { get; set; }

        public static bool HasCamera { get; set; }

        public static bool KeepScreenOn { get; set; }

        internal static bool CanOpen(string uri)
        {
            lock (InstalledApps)
                return InstalledApps.Contains(uri.Split(':')[0]);
        }

        internal static FileResult Pick() => PickedFiles.TryDequeue(out var path) ? new FileResult(path) : null;

        // A new start of the app on a phone whose app data lives in dataFolder: what the last run left in memory is gone.
        internal static void Start(string dataFolder)
        {
            DataFolder = dataFolder;
            Taps.Clear();
            PickedFiles.Clear();
            Dialogs.Clear();
            Opened.Clear();
            Shared.Clear();
            Permissions.Clear();
            lock (InstalledApps)
            {
                InstalledApps.Clear();
                InstalledApps.UnionWith(new[] { "http", "https", "market" });
            }
            PermissionAnswer = PermissionStatus.Granted;
            Version = new Version(14, 0);
            HasCamera = true;
            MessagingCenter.Clear();
        }
    }
}
