/*
 * Form that saves one achievement entry, a title and details, into the section whose id arrives
 * through Shell navigation as AchievementId. The Title and Details setters re-check whether Save
 * is allowed. Save copies both fields into a single EntryModel on a background task and re-checks
 * again once the save completes. Cancel pops the page.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;


[QueryProperty(nameof(AchievementId), nameof(AchievementId))]
public class AddNewAchievementViewModel : ViewModelBase
{
    private readonly IBaseRepository<EntryModel> _repository;
    /// <summary>
    /// Filled and saved by every Save, so it also holds the values last saved, which the
    /// can-execute check compares against.
    /// </summary>
    EntryModel _entry = new EntryModel();
    int _AchievementId;
    public string? _title;
    public string? _details;

    public AddNewAchievementViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EntryModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        // Save is enabled only when both fields are non-empty and at least one of them differs
        // from what _entry holds.
        SaveCommand = new Command(() =>
        {
            Task.Run(async () =>
            {
                _entry.Title = _title;
                _entry.Details = _details;
                _entry.SectionId = AchievementId;
                await _repository.SaveItemAsync(_entry);
            }).ContinueWith((t) =>
            {
                // After a save, _entry holds the current text, so Save turns off until a field
                // changes. For example, after saving "A" and "B", changing the title to "AB"
                // enables it again.
                RefreshCanExecute();
            });
        },
        () => (
                !string.IsNullOrEmpty(_title) &&
                !string.IsNullOrEmpty(_details) &&
                _entry != null &&
                (
                    !_entry.Title.Equals(_title)
                    || !_entry.Details.Equals(_details)
                )
              )  
            ); ;

        CancelCommand = new Command(() => { navigationService.PopAsync(); });
    }

    public int AchievementId
    {
        get => _AchievementId;
        set
        {
            // Only stored; it becomes the SectionId of the saved entry.
            _AchievementId = value;
        }
    }

    public string? Title
    {
        get => _title;
        set
        {
            SetProperty(ref _title, value);

            RefreshCanExecute();
        }
    }

    public string? Details
    {
        get => _details;
        set
        {
            SetProperty(ref _details, value);

            RefreshCanExecute();
        }
    }

    public ICommand SaveCommand { get; set; }
    public ICommand CancelCommand { get; set; }

    /// <summary>
    /// ChangeCanExecute is sent to the main thread because this also runs from the save
    /// continuation, which may run on a pool thread.
    /// </summary>
    void RefreshCanExecute()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
           ((Command)SaveCommand).ChangeCanExecute();
        });
    }

    public string TitleDesc { get => Strings.TitleDesc; }
    public string EnterTitleDesc { get => Strings.EnterTitleDesc; }
    public string DetailsDesc { get => Strings.DetailDesc; }
    public string EnterDetailsDesc { get => Strings.EnterDetailDesc; }
    public string Save { get => Strings.Save; }
    public string Cancel { get => Strings.Cancel; }
}
