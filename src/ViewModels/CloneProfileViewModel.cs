/*
 * Creates a copy of an existing profile under a new name. Setting ProfileId from the route query
 * loads the full profile graph in the background, and the name is pre-filled with a clone prefix
 * plus the original name, together with the desired position. OK writes the edited name and
 * position onto that loaded graph and inserts it, with all its children, as new rows. It then goes
 * back one page.
 */
using System.Windows.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("ProfileId", "ProfileId")]
public class CloneProfileViewModel : ViewModelBase
{
    private readonly IBaseRepository<ProfileModel> _repository;
    /// <summary>
    /// The loaded source graph. It is edited and inserted again, so after OK its objects carry the
    /// new ids instead of the original ones.
    /// </summary>
    private ProfileModel _profile;
    private int _profileId;
    private string _profileName;
    private string _desirePosition;

    public CloneProfileViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository)
        : base(dialogService, navigationService)
    {
        _repository = repository;
        // The continuation runs once the insert task has ended and goes back one page on the main
        // thread, where Shell navigation runs.
        OKCommand = new Command(() =>
        {
            Task.Run(async () =>
            {
                _profile.ProfileName = _profileName;
                _profile.DesirePosition = _desirePosition;
                // InsertWithChildrenAsync resets every id to 0, so these same objects become a new
                // profile with new child rows, and the source rows are left untouched.
                await repository.InsertWithChildrenAsync(_profile, recursive: true);
            }).ContinueWith(t =>
            {
                MainThread.BeginInvokeOnMainThread(() => navigationService.PopAsync());
            });
        }, () =>
        {
            // Only the name is required, and an empty desired position is allowed. The button
            // stays disabled until the source profile has loaded.
            return !string.IsNullOrEmpty(_profileName) && _profile != null;
        });
        CancelCommand = new Command(() =>
        {
            // Goes back one page without inserting anything.
            navigationService.PopAsync();
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            // Each assignment starts a new background load of the source profile.
            LoadProfile();
        }
    }

    private void LoadProfile()
    {
        // Loads the profile together with its children and section entries, so the clone copies
        // every child row too.
        Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _profileId, true)).ContinueWith(t =>
        {
            _profile = t.Result.FirstOrDefault();
            // Example: an original name "Dev" becomes the Strings.CloneHyphen text followed by
            // "Dev". Assigning through the property also refreshes the OK button.
            ProfileName = Strings.CloneHyphen + _profile.ProfileName;
            DesirePosition = _profile.DesirePosition;
        });
    }

    public string ProfileName
    {
        get => _profileName;
        set
        {
            SetProperty(ref _profileName, value);
            RefreshCanExecute();
        }
    }

    public string DesirePosition
    {
        get => _desirePosition;
        set
        {
            SetProperty(ref _desirePosition, value);
            RefreshCanExecute();
        }
    }

    public ICommand OKCommand { get; set; }
    public ICommand CancelCommand { get; set; }

    private void RefreshCanExecute()
    {
        // Posted to the main thread because the property setters are also reached from the
        // background load continuation.
        MainThread.BeginInvokeOnMainThread(() => ((Command)OKCommand).ChangeCanExecute());
    }

    public string ProfileNameDesc => Strings.ProfileNameDesc;

    public string EnterProfileNameDesc => Strings.EnterProfileNameDesc;

    public string DesirePositionDesc => Strings.DesirePositionDesc;

    public string EnterDesirePositionDesc => Strings.EnterDesirePositionDesc;

    public string OK => Strings.OK;
    public string Cancel => Strings.Cancel;
}
