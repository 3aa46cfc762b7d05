/*
 * Shows and manages the entries of a profile's "Languages" section. Setting ProfileId starts
 * LoadLanguage, which fetches the profile's sections with children on a background task and picks
 * the one named "Languages", ignoring case. It then refills LanguageEntries on the main thread, or
 * creates and saves an empty section if none exists. The chosen or created section is kept in
 * _section. AddNewCommand passes that section's Id on and can run only when it is above zero.
 * DeleteCommand asks for confirmation, deletes the entry while blocking, then reloads.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

/// <summary>
/// Shell assigns ProfileId from the "ProfileId" query parameter, and that assignment is what
/// triggers the first load.
/// </summary>
[QueryProperty("ProfileId", "ProfileId")]
public class LanguageViewModel : Base.ViewModelBase
{
    private IBaseRepository<SectionModel> _repository;
    /// <summary>
    /// Null until LoadLanguage settles it; the null-conditional in AddNewCommand's canExecute turns
    /// null into "cannot execute".
    /// </summary>
    private SectionModel _section;
    private int _profileId;

    public ObservableCollection<EntryModel> LanguageEntries { get; private set; } = new();


    public LanguageViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        // The indicator field starts as running, so it is hidden here until a load actually
        // begins.
        UnShowRunningIndicator();

        // canExecute is re-read only when LoadLanguage's last continuation calls ChangeCanExecute,
        // so the button stays disabled until a section with an Id above zero is in _section.
        AddNewCommand = new Command<string>(async (route) =>
        {
            await NavigationService.NavigateToAsync(route, new Dictionary<string, object>()
            {
                { "LanguageId", _section.Id },
            });
        }, (route) => _section?.Id > 0);

        // parameters must be an object array holding the route string at index 0 and the
        // EntryModel at index 1; any other shape fails on the casts.
        EditCommand = new Command<object>(async (parameters) =>
        {
            await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object>()
            {
                { "EntryId", (((object[])parameters)[1] as EntryModel).Id },
            });
        });

        DeleteCommand = new Command<EntryModel>(async (entry) =>
        {
            var response =
                await dialogService.DisplayAlert(Strings.Delete, Strings.DeleteLanguageDesc, Strings.Yes, Strings.No);

            if (response)
            {
                // DeleteEntry waits for the delete to finish, so the reload that follows no longer
                // sees the removed entry.
                DeleteEntry(entry);
                LoadLanguage();
            }
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            // Every assignment reloads, even when the value is unchanged.
            LoadLanguage();
        }
    }

    private void LoadLanguage()
    {
        ShowRunningIndicator();

        Task.Run(async () =>
            await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, true))
            .ContinueWith(async t =>
            {
                // Both sides are lower-cased, so "languages" or "LANGUAGES" also match; only the
                // first match is used.
                var language = t.Result.Where(x => string.Compare(x.Name.ToLower(), "Languages".ToLower()) == 0).FirstOrDefault();
                if (language != null)
                {
                    _section = language;
                    // The continuation runs on a pool thread, so changes to the bound collection
                    // are posted to the main thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LanguageEntries.Clear();
                        foreach (var entry in language.EntryList)
                        {
                            LanguageEntries.Add(entry);
                        };
                    });
                }
                else
                {
                    // With no existing section one is created so new entries have a parent;
                    // LanguageEntries keeps whatever it held before.
                    _section = new SectionModel();
                    _section.ProfileId = _profileId;
                    _section.Name = "Languages";
                    await _repository.SaveItemAsync(_section);
                }
            }).Unwrap().ContinueWith(t =>
            {
                // Unwrap makes this step wait for the async lambda, including the save, so the
                // indicator hides and AddNewCommand re-evaluates only after _section is final; it
                // runs whether or not the earlier steps faulted.
                UnShowRunningIndicator();
                MainThread.BeginInvokeOnMainThread(() => ((Command)AddNewCommand).ChangeCanExecute());
            });
    }

    private void DeleteEntry(EntryModel entry)
    {
        // Wait blocks the caller, the command's thread, until DeleteAsync has completed.
        Task.Run(async () =>
        {
            await _repository.DeleteAsync(entry, true);
        }).Wait();
    }

    public ICommand AddNewCommand { get; set; }
    public ICommand EditCommand { get; set; }
    public ICommand DeleteCommand { get; set; }

    #region ActivityIndicator
    /// <summary>
    /// Starts true; the constructor switches it off until LoadLanguage shows it.
    /// </summary>
    private bool _isRunningActivityIndicator = true;
    public bool IsRunningActivityIndicator
    {
        get => _isRunningActivityIndicator;
        set => SetProperty(ref _isRunningActivityIndicator, value);
    }

    /// <summary>
    /// -1 leaves the height unset so the indicator takes its natural size, while 0 collapses it;
    /// the Show and UnShow methods switch between these two.
    /// </summary>
    private double _heightRequestActivityIndicator = -1;
    public double HeightRequestActivityIndicator
    {
        get => _heightRequestActivityIndicator;
        set => SetProperty(ref _heightRequestActivityIndicator, value);
    }

    private void ShowRunningIndicator()
    {
        IsRunningActivityIndicator = true;
        HeightRequestActivityIndicator = -1;
    }
    private void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }
    #endregion  ActivityIndicator

    #region Page
    /// <summary>
    /// Route names exposed for the view to pass as command parameters.
    /// </summary>
    public string AddNewLanguagePage => "AddNewLanguagePage";
    public string EditLanguagePage => "EditLanguagePage";
    #endregion Page   

    #region Languages
    public string AddNew => Strings.AddNew;
    public string Edit => Strings.Edit;
    public string Delete => Strings.Delete;
    #endregion Languages

    #region Language Desc
    public string TitleDesc => Strings.TitleDesc;
    public string DetailsDesc => Strings.DetailDesc;
    #endregion Language Desc
}
