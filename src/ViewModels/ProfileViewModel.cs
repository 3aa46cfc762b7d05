/*
 * Backs a list of saved profiles: it loads every profile with its children from the repository
 * into Profiles and exposes commands to add, import, clone, share, edit, rename, delete and
 * generate documents. The clone, edit and rename commands receive an object array holding a route
 * and a profile, and pass that profile's Id on as "ProfileId". Generation happens in two steps.
 * GenerateCommand remembers the profile and opens the templates page, and a later
 * "TemplateSelection" message carries the chosen template name back to create the resume and cover
 * letter. LoadProfiles runs whenever Dummy is set, after an import and after a delete.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.Services.Storage;
using NetMauiDocxResumeCreator.Utils;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

/// <summary>
/// Navigating here with a Dummy query value sets the property below, which reloads the list; the
/// value itself is only stored.
/// </summary>
[QueryProperty(nameof(Dummy), nameof(Dummy))]
public class ProfileViewModel : ViewModelBase
{
    private readonly IBaseRepository<ProfileModel> _repository;
    private readonly IDialogService _dialogService;
    private bool _isRunningActivityIndicator;
    private double _heightRequestActivityIndicator;
    private readonly IProfileStorageService _profileStorageService;
    private const string _profileExtension = ".json";
    private const string _wordExtension = ".docx";
    /// <summary>
    /// Written by GenerateCommand and read later by the TemplateSelection handler, so it holds
    /// whichever profile was last chosen for generation.
    /// </summary>
    private ProfileModel _generatingProfile;
    private string _dummy;

    public ProfileViewModel(IDialogService dialogService
                            , INavigationService navigationService
                            , IBaseRepository<ProfileModel> repository
                            , IProfileStorageService profileStorageService
                            , IResumeGenerationService resumeGenerationService
                            , IResumeCommonService resumeCommonService) : base(dialogService, navigationService)
    {
        _repository = repository;
        _profileStorageService = profileStorageService;
        _dialogService = dialogService;

        // The bound parameter is the route string itself, such as AddNewProfilePage below.
        AddNewCommand = new Command<string>(async (route) => await navigationService.NavigateToAsync(route)
        );

        ImportCommand = new Command(async () =>
        {
            // At OS major version 13 or higher the picker opens directly; below that, the storage
            // read permission must come back Granted, or the command does nothing.
            if (DeviceInfo.Version.Major >= 13)
            {
                await PickAndShow();
            }
            else
            {
                var status = await PermissionsCheck.CheckAndRequestStorageReadPermission();
                if (status == PermissionStatus.Granted)
                {
                    await PickAndShow();
                }
            }
        }
        );

        // The parameter must be an object array whose element 0 is the route string and element 1
        // is the ProfileModel; EditCommand and RenameCommand read it the same way.
        CloneCommand = new Command<object>(async (parameters) =>
        {
            await navigationService.NavigateToAsync(parameters: new Dictionary<string, object>
                            {
                                { "ProfileId", ((parameters as object[])[1] as ProfileModel).Id }
                            },
                            route: (string)(parameters as object[])[0]);
        }
        );

        ShareCommand = new Command<ProfileModel>(async (profile) =>
        {
            // The export goes to the cache directory as ProfileName plus ".json", so sharing a
            // profile named "Dev" writes "Dev.json", and File.Create replaces any earlier copy.
            var localFilePath = Path.Combine(FileSystem.Current.CacheDirectory, $"{profile.ProfileName}{_profileExtension}");

            using var outputFileStream = File.Create(localFilePath);
            using var streamWriter = new StreamWriter(outputFileStream);

            _profileStorageService.SaveFile(streamWriter, profile);
            // Closing here flushes the serialized profile to disk before the share sheet reads the
            // file; the using declarations would otherwise dispose only at the end of the lambda.
            streamWriter.Close();

            await Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(new ShareFileRequest() { File = new ShareFile(localFilePath) });
        }
        );

        EditCommand = new Command<object>(async (parameters) =>
        {
            await navigationService.NavigateToAsync(parameters: new Dictionary<string, object>
                            {
                                { "ProfileId", ((parameters as object[])[1] as ProfileModel).Id }
                            },
                            route: (string)(parameters as object[])[0]);
        }
        );

        RenameCommand = new Command<object>(async (parameters) =>
        {
            await navigationService.NavigateToAsync(parameters: new Dictionary<string, object>
                            {
                                { "ProfileId", ((parameters as object[])[1] as ProfileModel).Id }
                            },
                            route: (string)(parameters as object[])[0]);
        }
        );

        DeleteCommand = new Command<ProfileModel>(async (profile) =>

        {
            // DeleteProfile blocks until the repository delete finishes, so the LoadProfiles call
            // that follows reads the list without the removed profile.
            if (await _dialogService.DisplayAlert(NetMauiDocxResumeCreator.Constants.Strings.Delete, NetMauiDocxResumeCreator.Constants.Strings.DeleteProfileDesc, NetMauiDocxResumeCreator.Constants.Strings.Yes, NetMauiDocxResumeCreator.Constants.Strings.No))
            {
                DeleteProfile(profile);
                LoadProfiles();
            }
        }
                    );

        GenerateCommand = new Command<ProfileModel>(async (profile) =>
        {
            _generatingProfile = profile;

            // IsGenerating=true is handed to the templates page, and the pick comes back through
            // the TemplateSelection message handled below.
            await navigationService.NavigateToAsync(route: "TemplatesPage",
                                                    parameters: new Dictionary<string, object>
                                                    {
                                                        {"IsGenerating",true }
                                                    });
        }
            );

        // arg is a template file name under Template/Word. For "Modern.docx" the suggested resume
        // name is "Modern - " followed by the Resume text and ".docx".
        MessagingCenter.Subscribe<TemplateViewModel, string>(this, "TemplateSelection", async(sender, arg) =>
        {
            var wordPath = $"Template/Word/{arg}";

            var resumeFilename = await _dialogService.DisplayPromptAsync(NetMauiDocxResumeCreator.Constants.Strings.Info, NetMauiDocxResumeCreator.Constants.Strings.EnterResumeName, NetMauiDocxResumeCreator.Constants.Strings.OK, NetMauiDocxResumeCreator.Constants.Strings.Cancel, null, -1, null, $"{Path.GetFileNameWithoutExtension(wordPath)} - {NetMauiDocxResumeCreator.Constants.Strings.Resume}{_wordExtension}");
            // A cancelled or empty prompt ends the handler with nothing generated and no
            // navigation.
            if (!string.IsNullOrEmpty(resumeFilename))
            {
                // Any other extension is swapped for .docx, so "cv.txt" becomes "cv.docx" and "cv"
                // becomes "cv.docx"; the inner check appends .docx if ChangeExtension still left
                // none.
                if (!string.Equals(_wordExtension, Path.GetExtension(resumeFilename), StringComparison.OrdinalIgnoreCase))
                {
                    resumeFilename = Path.ChangeExtension(resumeFilename, _wordExtension);
                    if (string.IsNullOrEmpty(Path.GetExtension(resumeFilename)))
                        resumeFilename += _wordExtension;
                }
                // Answering No to the overwrite question aborts the whole run, cover letter and
                // navigation included.
                if (resumeCommonService.IsFileExisted(resumeFilename))
                {
                    if (!await _dialogService.DisplayAlert(NetMauiDocxResumeCreator.Constants.Strings.Info, NetMauiDocxResumeCreator.Constants.Strings.ResumeExistedDesc, NetMauiDocxResumeCreator.Constants.Strings.Yes, NetMauiDocxResumeCreator.Constants.Strings.No))
                        return;
                }

                // The indicator is switched on the main thread because it raises bound property
                // changes.
                MainThread.BeginInvokeOnMainThread(ShowRunningIndicator);

                await resumeGenerationService.GenerateResumeResumeDirectory(_generatingProfile, wordPath, resumeFilename);

                var coverLetterPath = "Template/Word/Cover Letter.docx";

                // The default cover letter name comes from the final resume name, so "cv.docx"
                // suggests "cv - " plus the Cover_Letter text plus ".docx". Cancelling skips only
                // the cover letter, because the resume already exists by now.
                var coverLetterFilename = await _dialogService.DisplayPromptAsync(NetMauiDocxResumeCreator.Constants.Strings.Info, NetMauiDocxResumeCreator.Constants.Strings.EnterCoverLetterName, NetMauiDocxResumeCreator.Constants.Strings.OK, NetMauiDocxResumeCreator.Constants.Strings.Cancel, null, -1, null, $"{Path.GetFileNameWithoutExtension(resumeFilename)} - {NetMauiDocxResumeCreator.Constants.Strings.Cover_Letter}{_wordExtension}");
                if (!string.IsNullOrEmpty(coverLetterFilename))
                {
                    if (!string.Equals(_wordExtension, Path.GetExtension(coverLetterFilename), StringComparison.OrdinalIgnoreCase))
                    {
                        coverLetterFilename = Path.ChangeExtension(coverLetterFilename, _wordExtension);
                        if (string.IsNullOrEmpty(Path.GetExtension(coverLetterFilename)))
                            coverLetterFilename += _wordExtension;
                    }
                    if (resumeCommonService.IsFileExisted(coverLetterFilename))
                    {
                        // Declining the overwrite here skips just the cover letter, and the run
                        // still hides the indicator and navigates on.
                        if (await _dialogService.DisplayAlert(NetMauiDocxResumeCreator.Constants.Strings.Info, NetMauiDocxResumeCreator.Constants.Strings.ResumeExistedDesc, NetMauiDocxResumeCreator.Constants.Strings.Yes, NetMauiDocxResumeCreator.Constants.Strings.No))
                        {
                            await resumeGenerationService.GenerateCoverLetterResumeDirectory(_generatingProfile, coverLetterPath, coverLetterFilename);
                        }
                    }
                    else
                    {
                        await resumeGenerationService.GenerateCoverLetterResumeDirectory(_generatingProfile, coverLetterPath, coverLetterFilename);
                    }
                }
                MainThread.BeginInvokeOnMainThread(UnShowRunningIndicator);
                // Pops the templates page first, then sends GoToResumePage so subscribers can move
                // on to the generated documents.
                await navigationService.PopAsync();
                MessagingCenter.Send(this, "GoToResumePage");
            }
        });
    }

    public string Dummy
    {
        get => _dummy;
        set
        {
            _dummy = value;
            LoadProfiles();
        }
    }

    /// <summary>
    /// Returns the picked file, or null on cancel or on any exception. A picked file whose name
    /// does not end in "json" is returned without being imported. The type filter is given only for
    /// Android, as the application/json MIME type.
    /// </summary>
    public async Task<FileResult> PickAndShow()
    {
        var customFileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.Android, new[] { "application/json" } },
        });
        PickOptions options = new()
        {
            FileTypes = customFileType
        };

        try
        {
            var result = await FilePicker.Default.PickAsync(options);
            if (result != null)
            {
                if (result.FileName.EndsWith("json", StringComparison.OrdinalIgnoreCase))
                {
                    // Both the stream and the reader stay open until the method ends, so they
                    // cover the parse and the insert.
                    using var stream = await result.OpenReadAsync();
                    using StreamReader reader = new StreamReader(stream);
                    var profile = _profileStorageService.LoadFile(reader);
                    // The parsed profile is stored as a new record together with its child
                    // entities.
                    await _repository.InsertWithChildrenAsync(profile);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // The alert is not awaited, so LoadProfiles starts while the message is
                        // still on screen.
                        _dialogService.DisplayAlert("Info", $"{NetMauiDocxResumeCreator.Constants.Strings.ImportProfileDesc} \"{ result.FileName}\".", NetMauiDocxResumeCreator.Constants.Strings.OK);
                    });
                    LoadProfiles();
                }

                return result;
            }
        }
        catch (Exception ex)
        {
            // Failures in picking, parsing or inserting all end here: the full exception is
            // written to debug output and only its message is shown.
            Debug.WriteLine(ex.ToString());
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _dialogService.DisplayAlert(NetMauiDocxResumeCreator.Constants.Strings.Info, ex.Message, NetMauiDocxResumeCreator.Constants.Strings.OK);
            });
        }

        return null;
    }

    public ObservableCollection<ProfileModel> Profiles { get; set; } = new ObservableCollection<ProfileModel>();

    public ICommand GenerateCommand { get; set; }
    public ICommand CloneCommand { get; set; }
    public ICommand ShareCommand { get; set; }
    public ICommand EditCommand { get; set; }
    public ICommand RenameCommand { get; set; }
    public ICommand DeleteCommand { get; set; }
    public ICommand AddNewCommand { get; set; }
    public ICommand ImportCommand { get; set; }

    /// <summary>
    /// Fire-and-forget: the indicator turns on in the caller's thread, the fetch runs on the thread
    /// pool, and the continuation goes back to the main thread. On failure it shows the inner
    /// exception message and keeps the old items; on success it clears and refills the same
    /// collection instance, so bindings stay attached.
    /// </summary>
    private void LoadProfiles()
    {
        ShowRunningIndicator();

        Task.Run(async () =>
        {
            return await _repository.GetAllWithChildrenAsync();
        })
            .ContinueWith(t =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (t.IsFaulted)
                        _dialogService.DisplayAlert(NetMauiDocxResumeCreator.Constants.Strings.Info, t.Exception.InnerException.Message, NetMauiDocxResumeCreator.Constants.Strings.OK);
                    else
                    {
                        Profiles.Clear();
                        foreach (var profile in t.Result)
                            Profiles.Add(profile);
                    }

                    UnShowRunningIndicator();
                });
            });
    }

    /// <summary>
    /// Wait blocks the caller, the DeleteCommand handler, until the delete completes; a failure
    /// surfaces here as an AggregateException.
    /// </summary>
    private void DeleteProfile(ProfileModel profile)
    {
        Task.Run(async () =>
        {
            await _repository.DeleteAsync(profile, true);
        })
            .Wait();
    }

    /// <summary>
    /// Route names the view passes as command parameters or navigation targets.
    /// </summary>
    public string AddNewProfilePage => "AddNewProfilePage";

    public string CloneProfilePage => "CloneProfilePage";

    public string RenameProfilePage => "RenameProfilePage";

    public string ProfileDetailPage => "ProfileDetailPage";

    public bool IsRunningActivityIndicator
    {
        get => _isRunningActivityIndicator;
        set => SetProperty(ref _isRunningActivityIndicator, value);
    }

    public double HeightRequestActivityIndicator
    {
        get => _heightRequestActivityIndicator;
        set => SetProperty(ref _heightRequestActivityIndicator, value);
    }

    private void ShowRunningIndicator()
    {
        IsRunningActivityIndicator = true;
        // A HeightRequest of -1 lets the indicator take its natural height, and 0 collapses it
        // when hidden.
        HeightRequestActivityIndicator = -1;
    }

    private void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }

    /// <summary>
    /// Button and menu labels taken from the shared string constants.
    /// </summary>
    public string AddNew => NetMauiDocxResumeCreator.Constants.Strings.AddNew;

    public string Clone => NetMauiDocxResumeCreator.Constants.Strings.Clone;

    public string Rename => NetMauiDocxResumeCreator.Constants.Strings.Rename;

    public string Import => NetMauiDocxResumeCreator.Constants.Strings.Import;

    public string Delete => NetMauiDocxResumeCreator.Constants.Strings.Delete;

    public string Generate => NetMauiDocxResumeCreator.Constants.Strings.Generate;

    public string Share => NetMauiDocxResumeCreator.Constants.Strings.Share;

    public string Edit => NetMauiDocxResumeCreator.Constants.Strings.Edit;
}
