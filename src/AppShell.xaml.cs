/*
 * Hosts the app's navigation shell and acts as its own binding source, so its XAML can bind
 * directly to the menu labels, link addresses and two commands defined here. Construction
 * registers every page route first, then loads the XAML, then sets the binding context. The
 * commands take the string they act on as their command parameter and hand it to the platform
 * launcher or share sheet.
 */
using System.Windows.Input;

namespace NetMauiDocxResumeCreator;

public partial class AppShell : Shell
{
    public AppShell()
    {
        // Routes are registered before the XAML is loaded, so they already exist when the shell
        // content is built. Because of the binding context set below, bindings declared in that
        // XAML resolve against properties of this same instance.
        InitializeRouting();
        InitializeComponent();
        this.BindingContext = this;
    }

    /// <summary>
    /// Takes the address from the command parameter and passes it to the system launcher. Each read
    /// of this property builds a new Command, so anything bound to it keeps whichever instance it
    /// read.
    /// </summary>
    public ICommand OpenUrlCommand
    {
        get => new Command<string>(async (url) => {
            await Launcher.OpenAsync(url);
        });
    }

    /// <summary>
    /// Opens the platform share sheet for the address given as the command parameter. The localized
    /// download-link text is used as the sheet's title.
    /// </summary>
    public ICommand ShareUriCommand
    {
        get => new Command<string>(async (uri) => {
            var request = new ShareTextRequest
            {
                Uri = uri,
                Title = Constants.Strings.Download_link
            };
            await Share.RequestAsync(request);
        });
    }

    /// <summary>
    /// Each route key is produced with nameof, so it is exactly the page's class name, and
    /// navigation by that name resolves to the page type registered beside it. A page missing from
    /// this list cannot be reached by route name. Registration goes through the static Routing
    /// class, so it is not tied to this shell instance.
    /// </summary>
    private static void InitializeRouting()
    {
        Routing.RegisterRoute(nameof(Views.HelpPage), typeof(Views.HelpPage));
        Routing.RegisterRoute(nameof(Views.HomePage), typeof(Views.HomePage));
        Routing.RegisterRoute(nameof(Views.SettingsPage), typeof(Views.SettingsPage));
        Routing.RegisterRoute(nameof(Views.ProfilesPage), typeof(Views.ProfilesPage));
        Routing.RegisterRoute(nameof(Views.ResumesPage), typeof(Views.ResumesPage));
        Routing.RegisterRoute(nameof(Views.TemplatesPage), typeof(Views.TemplatesPage));
        Routing.RegisterRoute(nameof(Views.CloneProfilePage), typeof(Views.CloneProfilePage));
        Routing.RegisterRoute(nameof(Views.RenameProfilePage), typeof(Views.RenameProfilePage));
        Routing.RegisterRoute(nameof(Views.AddNewProfilePage), typeof(Views.AddNewProfilePage));
        Routing.RegisterRoute(nameof(Views.ProfileDetailPage), typeof(Views.ProfileDetailPage));
        Routing.RegisterRoute(nameof(Views.ContactInformationPage), typeof(Views.ContactInformationPage));
        Routing.RegisterRoute(nameof(Views.CareerObjectivePage), typeof(Views.CareerObjectivePage));
        Routing.RegisterRoute(nameof(Views.WorkExperiencePage), typeof(Views.WorkExperiencePage));
        Routing.RegisterRoute(nameof(Views.EditWorkExperiencePage), typeof(Views.EditWorkExperiencePage));
        Routing.RegisterRoute(nameof(Views.AddNewWorkExperiencePage), typeof(Views.AddNewWorkExperiencePage));
        Routing.RegisterRoute(nameof(Views.ProjectHistoryPage), typeof(Views.ProjectHistoryPage));
        Routing.RegisterRoute(nameof(Views.EditProjectHistoryPage), typeof(Views.EditProjectHistoryPage));
        Routing.RegisterRoute(nameof(Views.AddNewProjectHistoryPage), typeof(Views.AddNewProjectHistoryPage));
        Routing.RegisterRoute(nameof(Views.EducationPage), typeof(Views.EducationPage));
        Routing.RegisterRoute(nameof(Views.EditEducationPage), typeof(Views.EditEducationPage));
        Routing.RegisterRoute(nameof(Views.AddNewEducationPage), typeof(Views.AddNewEducationPage));
        Routing.RegisterRoute(nameof(Views.SkillPage), typeof(Views.SkillPage));
        Routing.RegisterRoute(nameof(Views.EditSkillPage), typeof(Views.EditSkillPage));
        Routing.RegisterRoute(nameof(Views.AddNewSkillPage), typeof(Views.AddNewSkillPage));
        Routing.RegisterRoute(nameof(Views.LanguagePage), typeof(Views.LanguagePage));
        Routing.RegisterRoute(nameof(Views.EditLanguagePage), typeof(Views.EditLanguagePage));
        Routing.RegisterRoute(nameof(Views.AddNewLanguagePage), typeof(Views.AddNewLanguagePage));
        Routing.RegisterRoute(nameof(Views.InterestPage), typeof(Views.InterestPage));
        Routing.RegisterRoute(nameof(Views.EditInterestPage), typeof(Views.EditInterestPage));
        Routing.RegisterRoute(nameof(Views.AddNewInterestPage), typeof(Views.AddNewInterestPage));
        Routing.RegisterRoute(nameof(Views.AchievementPage), typeof(Views.AchievementPage));
        Routing.RegisterRoute(nameof(Views.EditAchievementPage), typeof(Views.EditAchievementPage));
        Routing.RegisterRoute(nameof(Views.AddNewAchievementPage), typeof(Views.AddNewAchievementPage));
        Routing.RegisterRoute(nameof(Views.OtherSectionPage), typeof(Views.OtherSectionPage));
        Routing.RegisterRoute(nameof(Views.RenameOtherSectionPage), typeof(Views.RenameOtherSectionPage));
        Routing.RegisterRoute(nameof(Views.AddNewOtherSectionPage), typeof(Views.AddNewOtherSectionPage));
        Routing.RegisterRoute(nameof(Views.EditOtherSectionDetailPage), typeof(Views.EditOtherSectionDetailPage));
        Routing.RegisterRoute(nameof(Views.AddNewOtherSectionDetailEntryPage), typeof(Views.AddNewOtherSectionDetailEntryPage));
        Routing.RegisterRoute(nameof(Views.EditOtherSectionDetailEntryPage), typeof(Views.EditOtherSectionDetailEntryPage));
        Routing.RegisterRoute(nameof(Views.ReferencePage), typeof(Views.ReferencePage));
        Routing.RegisterRoute(nameof(Views.AddNewReferencePage), typeof(Views.AddNewReferencePage));
        Routing.RegisterRoute(nameof(Views.EditReferencePage), typeof(Views.EditReferencePage));
        Routing.RegisterRoute(nameof(Views.DeclarationPage), typeof(Views.DeclarationPage));
        Routing.RegisterRoute(nameof(Views.PhotoPage), typeof(Views.PhotoPage));
        Routing.RegisterRoute(nameof(Views.SignaturePage), typeof(Views.SignaturePage));
        Routing.RegisterRoute(nameof(Views.CoverLetterPage), typeof(Views.CoverLetterPage));
        Routing.RegisterRoute(nameof(Views.BrowsePage), typeof(Views.BrowsePage));
    }

    /// <summary>
    /// The menu label properties return the localized text from Constants.Strings, while the
    /// properties ending in _url return fixed address literals that are not localized.
    /// </summary>
    public string Home => Constants.Strings.Home;

    public string Setting => Constants.Strings.Setting;

    public string Help => Constants.Strings.Help;

    public string Look_at_other_apps => Constants.Strings.Look_at_other_apps;

    /// <summary>
    /// This is a store search address, not a single app listing.
    /// </summary>
    public string Look_at_other_apps_url => "https://play.google.com/store/search?q=pub:Example Developer&c=apps";

    public string Paid_version => Constants.Strings.Paid_version;

    public string Paid_version_url => "https://play.google.com/store/apps/details?id=com.garmedor.prodocxresumecreator";

    public string Rating => Constants.Strings.Rating;

    /// <summary>
    /// This property is named ShareText rather than Share, which keeps it distinct from the Share
    /// API used by ShareUriCommand.
    /// </summary>
    public string ShareText => Constants.Strings.Share;

    /// <summary>
    /// This literal is identical to Paid_version_url, so both properties open the same listing.
    /// </summary>
    public string App_url => "https://play.google.com/store/apps/details?id=com.garmedor.prodocxresumecreator";
}
