/*
 * Sets up the home page: builds the UI, binds the view model and applies the keep-screen-on
 * preference. It then seeds a sample profile when Stub.IsRenewDatabase is set or on a first
 * install. Seeding reads a packaged file, turns it into a ProfileModel and inserts it with its
 * children through the repository. The constructor blocks until seeding and the flag write finish.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Storage;
using NetMauiDocxResumeCreator.ViewModels;
using System.IO;
using System.Threading.Tasks;

namespace NetMauiDocxResumeCreator.Views;

public partial class HomePage : ContentPage
{
    private readonly IBaseRepository<ProfileModel> _baseRepository;
    private readonly IProfileStorageService _profileStorageService;

    public HomePage(HomeViewModel viewModel,
                    IBaseRepository<ProfileModel> baseRepository,
                    IProfileStorageService profileStorageService)
    {
        InitializeComponent();
        Title = Strings.Home;
        BindingContext = viewModel;

        _baseRepository = baseRepository;
        _profileStorageService = profileStorageService;

        // If the preference was never saved, the screen is kept on.
        DeviceDisplay.Current.KeepScreenOn = Preferences.Default.Get("KeepOnScreen", true);

        if (Stub.IsRenewDatabase) // Renew database and insert sample profile
        {
            // Wait() holds the constructor until the insert and the "FirstInstalation" flag write
            // have both run.
            Task.Run(async () => await InitializeSampleProfileAsync())
                .ContinueWith(t => Preferences.Default.Set("FirstInstalation", true))
                .Wait();
        }
        else if (!Preferences.Default.Get("FirstInstalation", false)) // Insert sample profile only in first installation
        {
            // A missing key reads as false, so only a fresh install enters here; setting the flag
            // afterwards keeps later launches from inserting again.
            Task.Run(async () => await InitializeSampleProfileAsync())
                .ContinueWith(t => Preferences.Default.Set("FirstInstalation", true))
                .Wait();
        }
    }

    private async Task InitializeSampleProfileAsync()
    {
        using var stream = await FileSystem.OpenAppPackageFileAsync(Strings.SampleProfileFile);
        using var reader = new StreamReader(stream);

        // Reads the packaged sample through the storage service to get the profile to insert.
        var profile = _profileStorageService.LoadFile(reader);

        // recursive: true also stores the profile's nested child entities, not just the top row.
        await _baseRepository.InsertWithChildrenAsync(profile, recursive: true);
    }
}
