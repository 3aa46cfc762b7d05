/*
 * Lists a profile's custom resume sections, leaving out sections named Skills, Languages,
 * Interests or Achievements, compared without case. Setting ProfileId loads the profile's sections
 * on a background task and replaces MoreSections on the main thread, with the activity indicator
 * shown meanwhile. AddNewCommand forwards the profile id. RenameCommand and EditCommand forward
 * the chosen section's Id to the route given in their parameter. DeleteCommand confirms, deletes
 * while blocking, then reloads the list.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("ProfileId", "ProfileId")]
public class OtherSectionViewModel : Base.ViewModelBase
{
    private IBaseRepository<SectionModel> _repository;
    private int _profileId;

    public ObservableCollection<SectionModel> MoreSections { get; private set; } = new();

    #region ActivityIndicator
    /// <summary>
    /// Starts true; the constructor hides it until LoadMoreSections shows it again.
    /// </summary>
    private bool _isRunningActivityIndicator = true;
    public bool IsRunningActivityIndicator
    {
        get => _isRunningActivityIndicator;
        set => SetProperty(ref _isRunningActivityIndicator, value);
    }

    /// <summary>
    /// -1 leaves the height unset, 0 collapses the indicator.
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

    public OtherSectionViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        UnShowRunningIndicator();

        // Unlike the Languages page, this command has no canExecute; it sends _profileId, which is
        // 0 if navigation has not set it yet.
        AddNewCommand = new Command<string>(async (route) =>
        {
            await NavigationService.NavigateToAsync(route, new Dictionary<string, object>()
            {
                { "ProfileId", _profileId },
            });
        });
        // parameters must be an object array of route string at index 0 and SectionModel at index
        // 1; Rename and Edit differ only in the route they receive.
        RenameCommand = new Command<object>(async (parameters) =>
        {
            await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object>()
            {
                { "SectionId", (((object[])parameters)[1] as SectionModel).Id },
            });
        });
        EditCommand = new Command<object>(async (parameters) =>
        {
            await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object>()
            {
                { "SectionId", (((object[])parameters)[1] as SectionModel).Id },
            });
        });
        DeleteCommand = new Command<SectionModel>(async (section) =>
        {
            var response =
                await dialogService.DisplayAlert(Strings.Delete, Strings.DeleteOtherSectionDesc, Strings.Yes, Strings.No);

            if (response)
            {
                // DeleteSection blocks until the delete is done, so the reload cannot still return
                // the deleted section.
                DeleteSection(section);
                LoadMoreSections();
            }
        });
    }


    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            // Every assignment triggers a full reload.
            LoadMoreSections();
        }
    }

    private void LoadMoreSections()
    {
        ShowRunningIndicator();

        // Passes false as the second argument here, where LanguageViewModel passes true.
        Task.Run(async () =>
         await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, false))
            .ContinueWith(t =>
            {
                // Example: sections "Projects", "skills" and "Awards" lower to "projects",
                // "skills" and "awards"; "skills" matches and is dropped, leaving Projects and
                // Awards.
                var sections = t.Result.Where(x =>
                    string.Compare(x.Name.ToLower(), "Skills".ToLower()) != 0 &&
                    string.Compare(x.Name.ToLower(), "Languages".ToLower()) != 0 &&
                    string.Compare(x.Name.ToLower(), "Interests".ToLower()) != 0 &&
                    string.Compare(x.Name.ToLower(), "Achievements".ToLower()) != 0).ToList();

                // The collection is bound to the view, so clearing and refilling happen on the
                // main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    MoreSections.Clear();
                    if (sections != null)
                    {
                        foreach (var item in sections)
                        {
                            MoreSections.Add(item);
                        }
                    }
                });

            }).ContinueWith(t =>
            {
                // The first continuation is synchronous and not unwrapped; this step runs once the
                // list is computed, possibly before the posted main-thread update has run, and
                // also after a fault.
                UnShowRunningIndicator();
            });
    }

    private void DeleteSection(SectionModel section)
    {
        // Wait blocks the command's thread until DeleteAsync completes.
        Task.Run(async () =>
        {
            await _repository.DeleteAsync(section, true);
        }).Wait();
    }

    public ICommand AddNewCommand { get; set; }
    public ICommand EditCommand { get; set; }
    public ICommand RenameCommand { get; set; }
    public ICommand DeleteCommand { get; set; }

    #region Page
    /// <summary>
    /// Route names exposed for the view to pass as command parameters.
    /// </summary>
    public string AddNewOtherSectionPage => "AddNewOtherSectionPage";
    public string RenameOtherSectionPage => "RenameOtherSectionPage";
    public string EditOtherSectionDetailPage => "EditOtherSectionDetailPage";
    #endregion Page

    #region OtherSection
    public string AddNew => Strings.AddNew;
    public string Rename => Strings.Rename;
    public string Edit => Strings.Edit;
    public string Delete => Strings.Delete;
    #endregion OtherSection

    #region OtherSection Desc
    public string OtherSectionDesc => Strings.OtherSectionDesc;
    public string SectionNameDesc => Strings.SectionNameDesc;
    #endregion OtherSection Desc
}
