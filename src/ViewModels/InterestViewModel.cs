/*
 * Lists the entries of a profile's "Interests" section and lets the user add, edit or delete them.
 * Setting ProfileId starts a background load of all the profile's sections. The section named
 * Interests, compared without case, fills InterestEntries on the main thread; if there is no such
 * section, a new empty one is saved so entries have a parent. When the load ends, the indicator is
 * hidden and AddNewCommand re-checks whether it can run, because adding needs a section with a
 * database id.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty(nameof(ProfileId), nameof(ProfileId))]
public class InterestViewModel : ViewModelBase
{
    private IBaseRepository<SectionModel> _repository;
    private SectionModel _section;
    private int _profileId;

    public ObservableCollection<EntryModel> InterestEntries { get; private set; } = new ObservableCollection<EntryModel>();

    bool _isRunningActivityIndicator = true;
    double _heightRequestActivityIndicator = -1;

    public InterestViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        // The fields start as "showing", but the indicator is hidden at once; only a load shows
        // it.
        UnShowRunningIndicator();

        // Disabled until _section holds a stored row: a null section or an Id of 0 makes the
        // lifted comparison false. The next page gets the section's id as "InterestId".
        AddNewCommand = new Command<string>(async (route) =>
        {
            await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "InterestId", _section.Id } });
        }, (route) => _section?.Id > 0);

        EditCommand = new Command<object>(async (parameters) =>
        {
            var route = (string)((object[])parameters)[0];
            // The parameter must be an object[] of { route, EntryModel }; any other shape throws
            // here.
            var entry = (((object[])parameters)[1] as EntryModel);

            await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "EntryId", entry.Id } });
        });

        DeleteCommand = new Command<EntryModel>(async (entry) =>
        {
            var confirmed = await dialogService.DisplayAlert(Strings.Delete, Strings.DeleteInterestDesc, Strings.Yes, Strings.No);

            if (confirmed)
            {
                DeleteEntry(entry);

                // DeleteEntry has already finished, so the reload reads the shortened list.
                LoadInterest();
            }
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;

            LoadInterest();
        }
    }

    void LoadInterest()
    {
        ShowRunningIndicator();

        Task.Run(async () =>
        {
            return await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, true);
        }).ContinueWith(async (t) =>
        {
            // Both sides are lower-cased, so "interests" and "INTERESTS" match as well. If several
            // sections match, the first one is used.
            var section = t.Result.Where(x => string.Compare(x.Name.ToLower(), "Interests".ToLower()) == 0).FirstOrDefault();

            if (section != null)
            {
                _section = section;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    InterestEntries.Clear();
                    foreach (var entry in section.EntryList)
                    {
                        InterestEntries.Add(entry);
                    }
                });
            }
            else
            {
                // With no Interests section yet, one is created for this profile and saved.
                // InterestEntries is not cleared on this path.
                _section = new SectionModel();
                _section.ProfileId = _profileId;
                _section.Name = "Interests";

                await _repository.SaveItemAsync(_section);
            }

        }).Unwrap().ContinueWith((t) =>
        {
            // Unwrap makes this step wait for the whole async body, including the save, not just
            // its first await. A plain ContinueWith also runs after a failed load, so the
            // indicator is hidden either way.
            UnShowRunningIndicator();
            // By now _section has been set. CanExecuteChanged is raised on the main thread so
            // bound buttons can refresh their enabled state.
            MainThread.BeginInvokeOnMainThread(() => ((Command)AddNewCommand).ChangeCanExecute());
        });
    }

    void DeleteEntry(EntryModel entry)
    {
        Task.Run(async () =>
        {
            // Wait() blocks the caller, which is the UI thread from the delete command, until the
            // delete finishes.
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

    /// <summary>
    /// A HeightRequest of -1 gives the indicator its natural size, and 0 collapses it.
    /// </summary>
    void ShowRunningIndicator()
    {
        IsRunningActivityIndicator = true;
        HeightRequestActivityIndicator = -1;
    }

    void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }

    public string AddNewInterestPage
    {
        get => nameof(AddNewInterestPage);
    }

    public string EditInterestPage
    {
        get => nameof(EditInterestPage);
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
