/*
 * Lists the references stored for one profile and lets the user add, edit or delete them. Shell
 * navigation assigns ProfileId, and its setter starts a repository query on a background task. The
 * query result is copied into References on the main thread. Add and edit navigate to a route with
 * the profile or reference id as a parameter. Delete confirms with a dialog, blocks until the
 * record is removed and then reloads the list. The indicator is shown for the length of each load.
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
public class ReferenceViewModel : ViewModelBase
{
    private readonly IBaseRepository<ReferenceModel> _repository;
    private int _profileId;
    private bool _isRunningActivityIndicator = true;
    /// <summary>
    /// A height of -1 lets the indicator take its natural height and 0 collapses it; the two helper
    /// methods below toggle between these values together with the running flag.
    /// </summary>
    private double _heightRequestActivityIndicator = -1;

    public ObservableCollection<ReferenceModel> References { get; private set; } = new ObservableCollection<ReferenceModel>();

    public ReferenceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ReferenceModel> repository)
        : base(dialogService, navigationService)
    {
        _repository = repository;
        UnShowRunningIndicator();

        AddNewCommand = new Command<string>(async (route) => await NavigationService.NavigateToAsync(route, new Dictionary<string, object> { { "ProfileId", ProfileId } }));
        // Expects an object array with the route string at index 0 and the ReferenceModel at index
        // 1. Only the Id is forwarded, so a reference with Id 3 navigates with ReferenceId = 3.
        EditCommand = new Command<object>(async (parameters) => await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object> { { "ReferenceId", (((object[])parameters)[1] as ReferenceModel).Id } }));
        DeleteCommand = new Command<ReferenceModel>(async (reference) =>
        {
            bool isDelete = await dialogService.DisplayAlert(Constants.Strings.Delete, Constants.Strings.DeleteReferenceDesc, Constants.Strings.Yes, Constants.Strings.No);
            if (isDelete)
            {
                // The delete is waited on before reloading, so the refreshed list cannot still
                // contain the removed reference.
                DeleteReference(reference);
                LoadReferences();
            }
        });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            // Each assignment reloads the list, even when the id has not changed.
            LoadReferences();
        }
    }

    private void LoadReferences()
    {
        ShowRunningIndicator();

        // The filter reads _profileId when the query runs, not when the task is created. The
        // continuation runs on a thread-pool thread, so the collection update is posted to the
        // main thread.
        Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, true)).ContinueWith(t =>
        {
            var references = t.Result;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // When the repository returns null the current list is kept unchanged, but the
                // indicator is still hidden below.
                if (references != null)
                {
                    // Clearing before adding makes each load replace the list, so repeated loads
                    // add no duplicates.
                    References.Clear();
                    foreach (ReferenceModel reference in references)
                    {
                        References.Add(reference);
                    }
                }

                UnShowRunningIndicator();
            });
        });
    }

    private void DeleteReference(ReferenceModel reference)
    {
        Task.Run(async () => await _repository.DeleteAsync(reference, true)).Wait();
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
    /// Returns its own name, which is used as the route for adding a reference.
    /// </summary>
    public string AddNewReferencePage => nameof(AddNewReferencePage);
    public string EditReferencePage => nameof(EditReferencePage);
    public string AddNew => Constants.Strings.AddNew;
    public string Edit => Constants.Strings.Edit;
    public string Delete => Constants.Strings.Delete;
    public string FullNameDesc => Constants.Strings.FullNameDesc;
    public string DesignationDesc => Constants.Strings.DesignationDesc;
    public string OrganizationDesc => Constants.Strings.OrganizationDesc;
    public string EmailAddressDesc => Constants.Strings.EmailAddressDesc;
    public string PhoneNumberDesc => Constants.Strings.PhoneNumberDesc;
}
