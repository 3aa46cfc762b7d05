/*
 * Lists the education rows of one profile and lets the user add, edit or delete them. Setting
 * ProfileId from the navigation query starts a background load of that profile's EducationModel
 * rows with their children. The results are copied into Educations on the main thread, and the
 * activity-indicator properties show progress while the load runs. Add and edit navigate to other
 * pages, passing the profile or education id as query data. Delete asks for confirmation, removes
 * the row and its children synchronously, and then reloads.
 */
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
    public class EducationViewModel : ViewModelBase
    {
        private IBaseRepository<EducationModel> _repository;
        public ObservableCollection<EducationModel> Educations { get; private set; } = new();

        private int _profileId;
        private bool _isRunningActivityIndicator = true;
        private double _heightRequestActivityIndicator = -1;

        public EducationViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EducationModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;
            // The fields start as "showing", but the indicator is hidden at once; only a load
            // shows it, until its results are in.
            UnShowRunningIndicator();
            AddNewCommand = new Command<string>(async (route) =>
            {
                // The next page receives the profile id under the key "ProfileId", so a new row
                // can be tied to this profile.
                await NavigationService.NavigateToAsync(route, new Dictionary<string, object>() { { nameof(ProfileId), ProfileId } });
            });

            EditCommand = new Command<object>(async (parameters) =>
            {
                // The parameter must be an object[] of { route, EducationModel }. Any other shape
                // throws an invalid cast or a null reference here.
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object>() { { "EducationId", (((object[])parameters)[1] as EducationModel).Id } });
            });

            DeleteCommand = new Command<EducationModel>(async (education) =>
            {
                var result = await dialogService.DisplayAlert(Constants.Strings.Delete, Constants.Strings.DeleteEducationDesc, Constants.Strings.Yes, Constants.Strings.No);
                if (result == true)
                {
                    // DeleteEducation blocks until the delete is done, so the reload that follows
                    // never sees the removed row.
                    DeleteEducation(education);
                    LoadEducations();
                }
            });
        }

        public int ProfileId
        {
            get => _profileId;
            set
            {
                _profileId = value;
                LoadEducations();
            }
        }

        private void LoadEducations()
        {
            ShowRunningIndicator();
            Task.Run<List<EducationModel>>(async () =>
            {
                // The filter reads the _profileId field when the query runs.
                return await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, recursive: true);
            }).ContinueWith(t =>
            {
                // If the query failed, t.Result rethrows inside this continuation, so nothing is
                // posted: the list stays as it was and the indicator keeps showing.
                var educations = t.Result;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Educations.Clear();
                    foreach (var item in educations)
                    {
                        Educations.Add(item);
                    }
                    UnShowRunningIndicator();
                });
            });
        }

        private void DeleteEducation(EducationModel education)
        {
            Task.Run(async () =>
            {
                // Wait() blocks the calling thread until the row and its children are deleted.
                // When the delete command runs this, that is the UI thread.
                await _repository.DeleteAsync(education, recursive: true);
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

        /// <summary>
        /// A HeightRequest of -1 lets the indicator take its natural size, while 0 collapses it, so
        /// a hidden indicator takes no space in the layout.
        /// </summary>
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
        /// Each of these two returns its own property name, which matches the class name of the
        /// page it stands for.
        /// </summary>
        public string AddNewEducationPage => nameof(AddNewEducationPage);
        public string EditEducationPage => nameof(EditEducationPage);
        public string AddNew => Constants.Strings.AddNew;
        public string Edit => Constants.Strings.Edit;
        public string Delete => Constants.Strings.Delete;
        public string CourseDegreeDesc => Constants.Strings.CourseDegreeDesc;
        public string SchoolDesc => Constants.Strings.SchoolDesc;
        public string GradeDesc => Constants.Strings.GradeDesc;
        public string IsPursuingDesc => Constants.Strings.IsPursuingDesc;
        public string StartDateDesc => Constants.Strings.StartDateDesc;
        public string EndDateDesc => Constants.Strings.EndDateDesc;
    }
}
