/*
 * Lists the entries of a profile's achievements section and routes add, edit and delete actions
 * for them. Shell navigation sets ProfileId, which loads the profile's sections on a background
 * task. The load picks the section named "Achievements", ignoring case, and copies its entries
 * into AchievementEntries on the main thread; when there is no such section it creates and saves
 * one. Add passes the section's Id to the next page, edit passes the chosen entry's Id, and delete
 * asks first, removes the entry and reloads. An activity indicator is shown while a load runs and
 * collapsed after it.
 */
using System.Collections.ObjectModel;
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


/// <summary>
/// Shell assigns ProfileId from the navigation query, and its setter starts the load.
/// </summary>
[QueryProperty(nameof(ProfileId), nameof(ProfileId))]
public class AchievementViewModel : ViewModelBase
{
    private IBaseRepository<SectionModel> _repository;
    /// <summary>
    /// Null until the first load finishes; the AddNew command stays disabled until this holds a
    /// section with a positive Id.
    /// </summary>
    private SectionModel? _section;
    private int _profileId;

    public ObservableCollection<EntryModel> AchievementEntries { get; private set; } = new ObservableCollection<EntryModel>();

    bool _isRunningActivityIndicator = true;
    double _heightRequestActivityIndicator = -1;

    public AchievementViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        // Replaces the field defaults so the indicator is hidden and collapsed until a ProfileId
        // arrives.
        UnShowRunningIndicator();
      
        // The can-execute check (_section?.Id > 0) keeps this body from reading _section before a
        // load has found or saved the section.
        AddNewCommand = new Command<string>(async (route) =>
        {
            await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "AchievementId", _section.Id } });
        }, (route) => _section?.Id > 0);

        EditCommand = new Command<object>(async (parameters) =>
        {
            // The command parameter is an object array: element 0 is the route string and element
            // 1 is the EntryModel to edit.
            var route = (string)((object[])parameters)[0];
            var entry = (((object[])parameters)[1] as EntryModel);

            await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "EntryId", entry.Id } });

        });

        DeleteCommand = new Command<EntryModel>(async (entry) =>
        {
            var confirmed = await dialogService.DisplayAlert(Strings.Delete, Strings.DeleteAchievementDesc, Strings.Yes, Strings.No);

            if (confirmed)
            {
                // DeleteEntry blocks until the delete finishes, so the reload that follows no
                // longer sees the removed entry.
                DeleteEntry(entry);

                LoadAchievement();
            }
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;

            // Every assignment reloads, even when the id is unchanged.
            LoadAchievement();
        }
    }

    void LoadAchievement()
    {
        ShowRunningIndicator();

        Task.Run(async () =>
        {
            return await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, true);
        }).ContinueWith(async (t) =>
        {
            // Both sides are lower-cased, so a section named "ACHIEVEMENTS" or "achievements"
            // matches; if several match, the first one wins.
            var section = t.Result.Where(x => string.Compare(x.Name.ToLower(), "Achievements".ToLower()) == 0).FirstOrDefault();

            if (section != null)
            {
                _section = section;
                // The collection is bound to the UI, so it is cleared and refilled on the main
                // thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    AchievementEntries.Clear();
                    foreach (var entry in section.EntryList)
                    {
                        AchievementEntries.Add(entry);
                    }
                });
            }
            else
            {
                // With no matching section, one named "Achievements" is created for this profile
                // and saved, and the list is left as it was.
                _section = new SectionModel();
                _section.ProfileId = _profileId;
                _section.Name = "Achievements";

                await _repository.SaveItemAsync(_section);
            }

        }).Unwrap().ContinueWith((t) =>
        {
            // The async continuation yields a Task of Task, and Unwrap makes this step wait for
            // the inner save. The indicator is therefore hidden, and AddNew re-checked on the main
            // thread, only after _section is final.
            UnShowRunningIndicator();
            MainThread.BeginInvokeOnMainThread(() => ((Command)AddNewCommand).ChangeCanExecute());
        });
    }

    void DeleteEntry(EntryModel entry)
    {
        Task.Run(async () =>
        {
            await _repository.DeleteAsync(entry, true);
        }).Wait();
    }

    public ICommand AddNewCommand { get; set; }
    public ICommand EditCommand { get; set; }
    public ICommand DeleteCommand { get; set; }

    public bool IsRunningActivityIndicator
    {
        get => _isRunningActivityIndicator;
        set
        {
            SetProperty(ref _isRunningActivityIndicator, value);
        }
    }

    public double HeightRequestActivityIndicator
    {
        get => _heightRequestActivityIndicator;
        set
        {
            SetProperty(ref _heightRequestActivityIndicator, value);
        }
    }

    void ShowRunningIndicator()
    {
        IsRunningActivityIndicator = true;
        // A HeightRequest of -1 leaves the indicator's height unset, while the 0 set in
        // UnShowRunningIndicator collapses it.
        HeightRequestActivityIndicator = -1;
    }

    void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }

    public string AddNewAchievementPage
    {
        // Returns the property's own name, which serves as the route string for the add page.
        get => nameof(AddNewAchievementPage);
    }

    public string EditAchievementPage
    {
        get => nameof(EditAchievementPage);
    }

    public string AddNew
    {
        get => Strings.AddNew;
    }

    public string Edit
    {
        get => Strings.Edit;
    }

    public string Delete
    {
        get => Strings.Delete;
    }

    public string TitleDesc
    {
        get => Strings.TitleDesc;
    }

    public string DetailsDesc
    {
        get => Strings.DetailDesc;
    }
}
