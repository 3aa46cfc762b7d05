// Stand-in for Microsoft.Maui.Essentials (ApplicationModel, DataTransfer, Storage, Devices, Media) on a phone simulated by StandIn.Phone:
// its files, preferences, installed apps, permission answers and picked files, and what it was asked to open or share.
using System.Reflection;
using System.Text.Json;
using StandIn;

namespace Microsoft.Maui.ApplicationModel
{
    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the calling thread, unlike MAUI, which posts it to the UI
        /// thread unless it is already there. In this stub the view models' CanExecute refreshes
        /// therefore run on the background thread that asks for them.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    public static class Permissions
    {
        public abstract class BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }

        public class Photos : BasePermission { }

        public class Camera : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(Phone.Permissions.GetValueOrDefault(typeof(TPermission).Name, PermissionStatus.Unknown));

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(Phone.Permissions[typeof(TPermission).Name] = Phone.PermissionAnswer);
    }

    public interface IAppInfo
    {
        string PackageName { get; }

        string VersionString { get; }
    }

    // The package name and version the app's build gives (ApplicationId, ApplicationDisplayVersion).
    public static class AppInfo
    {
        public static IAppInfo Current { get; } = new AppInfoImplementation();

        private sealed class AppInfoImplementation : IAppInfo
        {
            public string PackageName => Metadata("ApplicationId");

            public string VersionString => Metadata("ApplicationDisplayVersion");

            private static string Metadata(string key)
                => Microsoft.Maui.Controls.Application.Current.GetType().Assembly
                    .GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Phone.CanOpen(uri));

        public static Task<bool> OpenAsync(string uri)
        {
            if (!Phone.CanOpen(uri))
                return Task.FromResult(false);
            Phone.Opened.Add(uri);
            return Task.FromResult(true);
        }

        public static Task<bool> OpenAsync(OpenFileRequest request)
        {
            Phone.Opened.Add(request.File.FullPath);
            return Task.FromResult(true);
        }
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Uri { get; set; }
    }

    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath) : base(fullPath) { }
    }

    public class ShareFileRequest : ShareRequestBase
    {
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Phone.Shared.Add(request);
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest request)
        {
            Phone.Shared.Add(request);
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public class FileBase
    {
        public FileBase(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath) { }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public interface IFileSystem
    {
        string AppDataDirectory { get; }

        string CacheDirectory { get; }
    }

    // The app's private folders on the phone; app-package files are the Resources/Raw files copied beside the program.
    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new FileSystemImplementation();

        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Phone.DataFolder, "files")).FullName;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Phone.DataFolder, "cache")).FullName;

        public static Task<Stream> OpenAppPackageFileAsync(string filename)
            => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        private sealed class FileSystemImplementation : IFileSystem
        {
            public string AppDataDirectory => FileSystem.AppDataDirectory;

            public string CacheDirectory => FileSystem.CacheDirectory;
        }
    }

    public interface IPreferences
    {
        T Get<T>(string key, T defaultValue);

        void Set<T>(string key, T value);
    }

    // Preferences kept in a file in the app-data folder, so they last between starts.
    public static class Preferences
    {
        public static IPreferences Default { get; } = new PreferencesImplementation();

        private sealed class PreferencesImplementation : IPreferences
        {
            private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

            public T Get<T>(string key, T defaultValue)
            {
                lock (this)
                    return Load().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
            }

            public void Set<T>(string key, T value)
            {
                lock (this)
                {
                    var values = Load();
                    values[key] = JsonSerializer.SerializeToElement(value);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
                }
            }

            private static Dictionary<string, JsonElement> Load()
                => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new();
        }
    }

    public class FilePickerFileType
    {
        // The phone's picker lets the user pick any file; the app checks the name itself.
        public FilePickerFileType(IDictionary<Microsoft.Maui.Devices.DevicePlatform, IEnumerable<string>> fileTypes) { }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public interface IFilePicker
    {
        Task<FileResult> PickAsync(PickOptions options = null);
    }

    public static class FilePicker
    {
        public static IFilePicker Default { get; } = new FilePickerImplementation();

        private sealed class FilePickerImplementation : IFilePicker
        {
            public Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult(Phone.Pick());
        }
    }
}

namespace Microsoft.Maui.Devices
{
    public readonly record struct DevicePlatform(string Name)
    {
        public static DevicePlatform Android { get; } = new("Android");
    }

    public static class DeviceInfo
    {
        public static Version Version => Phone.Version;
    }

    public interface IDeviceDisplay
    {
        bool KeepScreenOn { get; set; }
    }

    public static class DeviceDisplay
    {
        public static IDeviceDisplay Current { get; } = new DeviceDisplayImplementation();

        private sealed class DeviceDisplayImplementation : IDeviceDisplay
        {
            public bool KeepScreenOn
            {
                get => Phone.KeepScreenOn;
                set => Phone.KeepScreenOn = value;
            }
        }
    }
}

namespace Microsoft.Maui.Media
{
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public interface IMediaPicker
    {
        bool IsCaptureSupported { get; }

        Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null);

        Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null);
    }

    public static class MediaPicker
    {
        public static IMediaPicker Default { get; } = new MediaPickerImplementation();

        private sealed class MediaPickerImplementation : IMediaPicker
        {
            public bool IsCaptureSupported => Phone.HasCamera;

            public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Phone.Pick());

            /// <summary>
            /// Without a camera this returns null, whereas MAUI throws FeatureNotSupportedException
            /// when capture is not supported.
            /// </summary>
            public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Phone.HasCamera ? Phone.Pick() : null);
        }
    }
}
