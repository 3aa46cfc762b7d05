/*
 * Lists a profile's work experiences and routes add, edit and delete actions to other pages.
 * ProfileId arrives from navigation, and its setter calls LoadWorkExperiences. That method fetches
 * every matching record with its children on a background thread. On the main thread it then
 * replaces the collection contents and hides the activity indicator. Deleting asks for
 * confirmation, blocks until the repository delete finishes, and reloads. The indicator starts as
 * running in its field but is hidden in the constructor until a load begins.
 */
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class WorkExperienceViewModel : ViewModelBase
    {
        private IBaseRepository<WorkExperienceModel> _repository;
        public ObservableCollection<WorkExperienceModel> WorkExperiences { get; private set; } = new();

        private int _profileId;
        private bool _isRunningActivityIndicator = true;
        private double _heightRequestActivityIndicator = -1;

        public WorkExperienceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<WorkExperienceModel> repository) : base(dialogService,navigationService)
        {
            _repository = repository;
            UnShowRunningIndicator();
            AddNewCommand = new Command<string>(async (route) =>
            {
                // The add page receives the current ProfileId under the key "ProfileId".
                await NavigationService.NavigateToAsync(route,new Dictionary<string, object>() { { nameof(ProfileId),ProfileId } });
            });

            EditCommand = new Command<object>(async (parameters) =>
            {
                // Expects an object array with the route at index 0 and the WorkExperienceModel at
                // index 1, whose Id is passed as WorkExperienceId.
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0],new Dictionary<string, object>() { { "WorkExperienceId",(((object[])parameters)[1] as WorkExperienceModel).Id } });
            });

            DeleteCommand = new Command<WorkExperienceModel>(async (workExperience) =>
            {
                var result = await dialogService.DisplayAlert(Constants.Strings.Delete,Constants.Strings.DeleteExperienceDesc,Constants.Strings.Yes,Constants.Strings.No);
                if (result == true)
                {
                    // DeleteWorkExperience waits for the delete synchronously, so the reload runs
                    // only after the record is gone.
                    DeleteWorkExperience(workExperience);
                    LoadWorkExperiences();
                }
            });
        }

        public int ProfileId
        {
            get => _profileId;
            set
            {
                _profileId = value;
                LoadWorkExperiences();
            }
        }

        private void LoadWorkExperiences()
        {
            ShowRunningIndicator();
            Task.Run<List<WorkExperienceModel>>(async () =>
            {
                // Selects records whose ProfileId matches the current one, loading their children
                // too.
                return await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId,recursive:true);
            }).ContinueWith(t =>
            {
                var workExperiences = t.Result;
                // Collection and indicator updates are posted to the main thread because this
                // continuation runs on a background thread and bound collections must be changed
                // on the UI thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Clearing and re-adding replaces the whole list, so reloading after deleting
                    // one of three records leaves two.
                    WorkExperiences.Clear();
                    foreach (var item in workExperiences)
                    {
                        WorkExperiences.Add(item);
                    }
                    UnShowRunningIndicator();
                });
            });
        }

        private void DeleteWorkExperience(WorkExperienceModel workExperience)
        {
            Task.Run(async () =>
            {
                // Passes recursive: true, matching the recursive load, and the caller blocks on
                // Wait until it completes.
                await _repository.DeleteAsync(workExperience, recursive: true);
            }).Wait();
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
            // -1 gives the indicator its natural height; 0 in UnShowRunningIndicator collapses it
            // so it takes no space.
            HeightRequestActivityIndicator = -1;
        }
        private void UnShowRunningIndicator()
        {
            IsRunningActivityIndicator = false;
            HeightRequestActivityIndicator = 0;
        }

        public string AddNewWorkExperiencePage => nameof(AddNewWorkExperiencePage);
        public string EditWorkExperiencePage => nameof(EditWorkExperiencePage);
        public string AddNew => Constants.Strings.AddNew;
        public string Edit => Constants.Strings.Edit;
        public string Delete => Constants.Strings.Delete;
        public string CompanyNameDesc => Constants.Strings.CompanyNameDesc;
        public string DesignationDesc => Constants.Strings.DesignationDesc;
        public string JobDescriptionDesc => Constants.Strings.JobDescriptionDesc;
        public string IsCurrentEmployedDesc => Constants.Strings.IsCurrentEmployedDesc;
        public string JoiningDateDesc => Constants.Strings.JoiningDateDesc;
        public string LeavingDateDesc => Constants.Strings.LeavingDateDesc;
    }
}
