using NetMauiDocxResumeCreator.Constants;
#if ANDROID
using Android.Content;
using Android.Content.PM;
#endif

namespace NetMauiDocxResumeCreator.Services;

public class WordOpeningService
{
#if ANDROID
    private const string _wordMimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
    private static Android.App.Activity _activity;

    public static void Initialize(Android.App.Activity activity)
    {
        _activity = activity;
    }

    public bool IsMsWordInstalled()
    {
        try
        {
            _activity.PackageManager.GetPackageInfo(Strings.MS_WORD_PACKAGE_NAME, 0);
            return true;
        }
        catch (PackageManager.NameNotFoundException)
        {
            return false;
        }
    }

    public void GotoMsWordMarket()
    {
        var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Strings.MS_WORD_PACKAGE_NAME));
        intent.AddFlags(ActivityFlags.NewTask);
        _activity.StartActivity(intent);
    }

    public void OpenDocument(string filePath)
    {
        var uri = AndroidX.Core.Content.FileProvider.GetUriForFile(_activity, Strings.UriProvider, new Java.IO.File(filePath));
        var intent = new Intent(Intent.ActionView);
        intent.SetDataAndType(uri, _wordMimeType);
        intent.SetPackage(Strings.MS_WORD_PACKAGE_NAME);
        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
        _activity.StartActivity(intent);
    }
#else
    public bool IsMsWordInstalled()
    {
        return Launcher.CanOpenAsync("ms-word:").GetAwaiter().GetResult();
    }

    public void GotoMsWordMarket()
    {
        Launcher.OpenAsync("market://details?id=" + Strings.MS_WORD_PACKAGE_NAME).GetAwaiter().GetResult();
    }

    public void OpenDocument(string filePath)
    {
        Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(filePath) }).GetAwaiter().GetResult();
    }
#endif
}
