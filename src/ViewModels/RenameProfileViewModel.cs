/*
 * Edits a profile's name and desired position. Shell navigation assigns ProfileId, and its setter
 * loads the profile on a background task and fills both editable properties from it. Each property
 * change re-evaluates whether Save is allowed. Saving copies both values onto the loaded entity
 * and stores it, and Cancel pops the page.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("ProfileId", "ProfileId")]
public class RenameProfileViewModel : ViewModelBase
{
    private readonly IBaseRepository<ProfileModel> _repository;
    private ProfileModel _profile;
    private int _profileId;
    private string _profileName;
    private string _desirePosition;

    public RenameProfileViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository)
        : base(dialogService, navigationService)
    {
        _repository = repository;
        SaveCommand = new Command(() =>
        {
            Task.Run(async () =>
            {
                // Both values are copied onto the entity before saving, so afterwards they match
                // the inputs and CanExecute evaluates to false.
                _profile.ProfileName = _profileName;
                _profile.DesirePosition = _desirePosition;
                RefreshCanExecute();
                await repository.SaveItemAsync(_profile);
            }).ContinueWith(t =>
            {
            });
        }, () =>
        {
            // Save requires both fields to be non-empty, the profile to be loaded, and at least
            // one field to differ from its stored value. For example, changing only DesirePosition
            // is enough to enable Save.
            return !string.IsNullOrEmpty(_profileName)
            && !string.IsNullOrEmpty(_desirePosition)
            && _profile != null
            && (!_profile.ProfileName.Equals(_profileName) || !_profile.DesirePosition.Equals(_desirePosition));
        });
        CancelCommand = new Command(() =>
        {
            navigationService.PopAsync();
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            LoadProfile();
        }
    }

    private void LoadProfile()
    {
        // Loads the profile through a list query filtered by Id and takes the first match. The
        // setters in the continuation run on a background thread, which is why RefreshCanExecute
        // posts to the main thread.
        Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _profileId, true)).ContinueWith(t =>
        {
            _profile = t.Result.FirstOrDefault();
            ProfileName = _profile.ProfileName;
            DesirePosition = _profile.DesirePosition;
        });
    }

    public string ProfileName
    {
        get => _profileName;
        set
        {
            SetProperty(ref _profileName, value);
            // Both setters refresh the command, so the Save button tracks a change in either
            // field.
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

    public ICommand SaveCommand { get; set; }
    public ICommand CancelCommand { get; set; }

    private void RefreshCanExecute()
    {
        MainThread.BeginInvokeOnMainThread(() => ((Command)SaveCommand).ChangeCanExecute());
    }

    public string ProfileNameDesc => Constants.Strings.ProfileNameDesc;

    public string EnterProfileNameDesc => Constants.Strings.EnterProfileNameDesc;

    public string DesirePositionDesc => Constants.Strings.DesirePositionDesc;

    public string EnterDesirePositionDesc => Constants.Strings.EnterDesirePositionDesc;

    public string Save => Constants.Strings.Save;
    public string Cancel => Constants.Strings.Cancel;
}
