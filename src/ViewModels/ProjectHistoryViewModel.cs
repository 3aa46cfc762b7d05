/*
 * Lists the project entries of one profile and lets the user add, edit or delete them. Shell
 * navigation sets ProfileId from the query string, and its setter starts a background load whose
 * result is copied into ProjectHistories on the main thread. The add and edit commands navigate to
 * a route and pass the profile or project id as a parameter. Delete asks for confirmation, deletes
 * synchronously and then reloads. The indicator properties are switched on at the start of each
 * load and off when it ends.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("ProfileId", "ProfileId")]
public class ProjectHistoryViewModel : ViewModelBase
{
    private readonly IBaseRepository<ProjectModel> _repository;
    private int _profileId;
    private bool _isRunningActivityIndicator = true;
    /// <summary>
    /// A height of -1 leaves the indicator's height unset so it takes its natural size, while 0
    /// collapses it; ShowRunningIndicator and UnShowRunningIndicator switch between these two
    /// values.
    /// </summary>
    private double _heightRequestActivityIndicator = -1;

    public ObservableCollection<ProjectModel> ProjectHistories { get; private set; } = new ObservableCollection<ProjectModel>();

    public ProjectHistoryViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProjectModel> repository)
        : base(dialogService, navigationService)
    {
        _repository = repository;
        // Starts hidden; the indicator appears once ProfileId is assigned and a load begins.
        UnShowRunningIndicator();

        AddNewCommand = new Command<string>(async (route) => await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "ProfileId", ProfileId } }));
        // The command parameter must be an object array holding the route string at index 0 and
        // the ProjectModel at index 1. Only the project's Id is passed on, so a project with Id 7
        // navigates with ProjectId = 7.
        EditCommand = new Command<object>(async (parameters) => await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object> { { "ProjectId", (((object[])parameters)[1] as ProjectModel).Id } }));
        DeleteCommand = new Command<ProjectModel>(async (project) =>
        {
            bool isDelete = await dialogService.DisplayAlert(Constants.Strings.Delete, Constants.Strings.DeleteProjectDesc, Constants.Strings.Yes, Constants.Strings.No);
            if (isDelete)
            {
                // DeleteProject blocks until the delete has finished, so the reload that follows
                // no longer returns the removed project.
                DeleteProject(project);
                LoadProjects();
            }
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            // Every assignment starts a fresh load, including an assignment that repeats the same
            // id.
            LoadProjects();
        }
    }

    private void LoadProjects()
    {
        ShowRunningIndicator();

        // The filter reads _profileId when the query runs, so it uses the latest assigned id. The
        // continuation runs off the UI thread, which is why it switches to the main thread before
        // touching the bound collection.
        Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, true)).ContinueWith(t =>
        {
            var projects = t.Result;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Clearing first replaces the list instead of appending to it, so repeated loads
                // do not duplicate entries.
                ProjectHistories.Clear();
                foreach (ProjectModel ph in projects)
                {
                    ProjectHistories.Add(ph);
                }

                UnShowRunningIndicator();
            });
        });
    }

    private void DeleteProject(ProjectModel project)
    {
        Task.Run(async () => await _repository.DeleteAsync(project, true)).Wait();
    }

    public ICommand AddNewCommand { get; set; }

    public ICommand EditCommand { get; set; }

    public ICommand DeleteCommand { get; set; }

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
        HeightRequestActivityIndicator = -1;
    }

    private void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }

    /// <summary>
    /// Returns the property's own name, which the view passes to AddNewCommand as the navigation
    /// route.
    /// </summary>
    public string AddNewProjectHistoryPage => nameof(AddNewProjectHistoryPage);
    public string EditProjectHistoryPage => nameof(EditProjectHistoryPage);
    public string AddNew => Constants.Strings.AddNew;
    public string Edit => Constants.Strings.Edit;
    public string Delete => Constants.Strings.Delete;
    public string ProjectNameDesc => Constants.Strings.ProjectNameDesc;
    public string DurationDesc => Constants.Strings.DurationDesc;
    public string RoleDesc => Constants.Strings.RoleDesc;
    public string TeamSizeDesc => Constants.Strings.TeamSizeDesc;
    public string DescriptionDesc => Constants.Strings.DescriptionDesc;
}
