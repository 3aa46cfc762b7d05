/*
 * End-to-end tests that start the app and drive it through its view models and shell. They cover
 * Home opening the Profiles, Templates and Resumes pages, the keep-screen-on setting surviving a
 * restart, the Help text, and the flyout's links and share. Phone records what the app opens and
 * shares. User.WaitFor covers work the view models finish on background threads before the checks.
 */
using System.Reflection;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using NetMauiDocxResumeCreator.Controls;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Views;

namespace NetMauiDocxResumeCreator.Tests;

public class AppTests
{
    [Fact]
    public async Task HomeOpensEachPageWithItsListLoaded()
    {
        User.StartApp();
        var resumeFolder = IPlatformApplication.Current.Services.GetRequiredService<EnviromentService>().GetResumeDirectory();
        // An empty file is enough, because the Resumes list is expected to show it by name.
        File.WriteAllText(Path.Combine(resumeFolder, "Mine.docx"), "");
        var home = User.Page<HomeViewModel>();

        User.Tap(home.TapCommand, home.ProfilesPage);
        Assert.IsType<ProfilesPage>(Shell.Current.CurrentPage);
        // A fresh start holds exactly one profile, named Sample.
        User.WaitFor(() => User.Page<ProfileViewModel>().Profiles.Single().ProfileName == "Sample");
        await Shell.Current.GoToAsync("..");

        User.Tap(home.TapCommand, home.TemplatesPage);
        Assert.IsType<TemplatesPage>(Shell.Current.CurrentPage);
        Assert.Equal(2, User.Page<TemplateViewModel>().TemplateFiles.Count);
        await Shell.Current.GoToAsync("..");

        User.Tap(home.TapCommand, home.ResumesPage);
        Assert.IsType<ResumesPage>(Shell.Current.CurrentPage);
        User.WaitFor(() => User.Page<ResumeViewModel>().Resumes.Single().FileName == "Mine.docx");
    }

    [Fact]
    public void SettingsKeepScreenOnIsSavedAndApplied()
    {
        var dataFolder = User.StartApp();
        // Shell item 1 is the Settings content, as AppShell builds its items.
        Shell.Current.CurrentItem = Shell.Current.Items[1];
        var settings = User.Page<SettingsViewModel>();
        Assert.True(settings.IsToggled);

        settings.IsToggled = false;
        // Turning the switch off is applied to the phone at once, not only on restart.
        Assert.False(Phone.KeepScreenOn);

        // Restarting on the same data folder proves the choice was stored, and that it is applied
        // again at start before the page is even opened.
        User.StartApp(dataFolder);
        Assert.False(Phone.KeepScreenOn);
        Shell.Current.CurrentItem = Shell.Current.Items[1];
        Assert.False(User.Page<SettingsViewModel>().IsToggled);
    }

    [Fact]
    public void HelpShowsHeaderAndSteps()
    {
        User.StartApp();
        Shell.Current.CurrentItem = Shell.Current.Items[2];

        Assert.IsType<HelpPage>(Shell.Current.CurrentPage);
        var help = User.Page<HelpViewModel>();
        Assert.Equal("How to create your résumé", help.Header);
        Assert.StartsWith("1. Profiles", help.Steps);
    }

    [Fact]
    public void FlyoutMenuOpensTheLinksAndSharesTheAppLink()
    {
        User.StartApp();
        var shell = (AppShell)Shell.Current.BindingContext;
        Assert.IsType<FlyoutHeaderContent>(shell.FlyoutHeader);
        var footer = Assert.IsType<FlyoutFooterContent>(shell.FlyoutFooter);
        // The footer label is a private field, so reflection reads its text.
        Assert.Equal("Version 1.0", ((Label)typeof(FlyoutFooterContent).GetField("label", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(footer)).Text);

        User.Tap(shell.OpenUrlCommand, shell.Look_at_other_apps_url);
        User.Tap(shell.OpenUrlCommand, shell.App_url);
        User.Tap(shell.ShareUriCommand, shell.App_url);

        // The opens and the share complete asynchronously, and Opened is an unordered bag, so both
        // sides are sorted before comparing.
        User.WaitFor(() => Phone.Opened.Count == 2 && !Phone.Shared.IsEmpty);
        Assert.Equal(new[] { shell.App_url, shell.Look_at_other_apps_url }.Order(), Phone.Opened.Order());
        Assert.Equal(shell.App_url, Phone.Shared.OfType<ShareTextRequest>().Single().Uri);
    }
}
