/*
 * Drives the app as a test user: starts the host on a data folder, follows Shell routes, runs
 * commands, queues answers into Phone.Taps and polls until a condition holds. Tests run one at a
 * time because every helper reads the shared Shell.Current and IPlatformApplication.Current.
 */
using NetMauiDocxResumeCreator;
using NetMauiDocxResumeCreator.Persistent;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetMauiDocxResumeCreator.Tests;

// What a user does: starts the app (app data in a new temporary folder), navigates, taps, and waits for what shows up.
public static class User
{
    public static string StartApp(string dataFolder = null)
    {
        // With no folder given, a new empty temporary one is created; handing the returned path
        // back restarts over the same data.
        dataFolder ??= Directory.CreateTempSubdirectory("resume-test-").FullName;
        MauiHost.Start(MauiProgram.CreateMauiApp, dataFolder);
        _ = Shell.Current.CurrentPage;
        return dataFolder;
    }

    public static async Task<T> GoTo<T>(string route, params (string Key, object Value)[] query)
    {
        await Shell.Current.GoToAsync(route, query.ToDictionary(q => q.Key, q => q.Value));
        // The page's binding context is cast to T, so T is the view model type, not the page.
        return (T)Shell.Current.CurrentPage.BindingContext;
    }

    public static T Page<T>() => (T)Shell.Current.CurrentPage.BindingContext;

    public static void Tap(System.Windows.Input.ICommand command, object parameter = null)
    {
        Assert.True(command.CanExecute(parameter));
        command.Execute(parameter);
    }

    public static void Answer(params object[] taps)
    {
        foreach (var tap in taps)
            Phone.Taps.Enqueue(tap);
    }

    public static void WaitFor(Func<bool> condition, int seconds = 20)
    {
        var until = DateTime.UtcNow.AddSeconds(seconds);
        // Polls every 20 ms; a throwing condition counts as not yet true, and the test fails after
        // the deadline.
        while (!Try(condition))
        {
            Assert.True(DateTime.UtcNow < until, "timed out waiting");
            Thread.Sleep(20);
        }
    }

    public static IBaseRepository<T> Repository<T>() => IPlatformApplication.Current.Services.GetRequiredService<IBaseRepository<T>>();

    private static bool Try(Func<bool> condition)
    {
        try { return condition(); }
        catch (Exception) { return false; }
    }
}
