using NetMauiDocxResumeCreator.Constants;

namespace NetMauiDocxResumeCreator.Services;

public class EnviromentService
{
    public string GetResumeDirectory()
    {
#if ANDROID
        var directory = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath, Strings.ResumeDirectory);
#else
        var directory = Path.Combine(FileSystem.AppDataDirectory, Strings.ResumeDirectory);
#endif
        Directory.CreateDirectory(directory);
        return directory;
    }

    public string GetEndUserResumeFolder()
    {
#if ANDROID
        return Android.OS.Environment.DirectoryDocuments + "/" + Strings.ResumeDirectory;
#else
        return GetResumeDirectory();
#endif
    }
}
