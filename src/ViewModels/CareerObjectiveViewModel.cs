/*
 * Edits a profile's career objectives text. Shell sets ProfileId from the route query, which
 * starts a background load of the profile, and the loaded text then fills CareerObjectives. Every
 * change to that property re-evaluates whether Save is enabled. Save writes the text back through
 * the repository on a worker thread and then refreshes the command. Text chosen on the browse page
 * arrives through MessagingCenter and replaces the current text on the main thread.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// Maps the ProfileId query parameter onto the ProfileId property, whose setter starts the
    /// load.
    /// </summary>
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class CareerObjectiveViewModel : ViewModelBase
    {
        #region Fields

        private IBaseRepository<ProfileModel> _repository;
        /// <summary>
        /// Null until LoadProfile finishes. The Save guard checks it, so Save stays disabled until
        /// the profile has arrived.
        /// </summary>
        private ProfileModel _profile;

        private int _profileId;
        private string _careerObjectives;

        #endregion

        #region Constructors

        public CareerObjectiveViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            // The worker task copies the text into _profile and saves it. The continuation then
            // re-evaluates CanExecute, and because the profile now matches the text, Save becomes
            // disabled again.
            SaveCommand = new Command(
                () =>
                {
                    Task.Run(async () =>
                    {
                        _profile.CareerObjectives = _careerObjectives;

                        await repository.SaveItemAsync(_profile);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // Enabled only when the text is non-empty, a profile is loaded, and the text
                    // differs from the stored value. Example: stored "A" and typed "A" gives
                    // false, while typed "AB" gives true.
                    return !string.IsNullOrEmpty(_careerObjectives) &&
                        _profile != null &&
                        !_profile.CareerObjectives.Equals(_careerObjectives);
                });

            // Goes back one page and leaves unsaved text behind.
            CancelCommand = new Command(() => navigationService.PopAsync());

            BrowseCommand = new Command<object>(
            async (parameters) =>
            {
                // parameters is cast to an object array: element 0 is the target route, and
                // element 1 is passed on as BrowseFileId.
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0],
                    new Dictionary<string, object>
                    {
                        { "BrowseFileId", ((object[])parameters)[1] }
                    });
            });

            // Messages sent by BrowseViewModel under this key carry the chosen text. The
            // assignment is posted to the main thread because the property raises notifications
            // for bound UI and refreshes Save.
            MessagingCenter.Subscribe<BrowseViewModel, string>(this, "CareerObjectiveSelection", (sender, arg) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    CareerObjectives = arg;
                });
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each assignment stores the id and starts a new background load.
        /// </summary>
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
            // The filter runs in SQLite, and the first match becomes the edited profile. Its
            // children are loaded as well, although only CareerObjectives is used here. The
            // continuation runs on a pool thread once the query ends.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.Id == (_profileId), false))
                .ContinueWith((t) =>
                {
                    _profile = t.Result.FirstOrDefault();
                    CareerObjectives = _profile.CareerObjectives;
                });
        }

        public string CareerObjectives
        {
            get => _careerObjectives;
            set
            {
                // SetProperty raises a notification only when the value changes, but the Save
                // refresh runs on every assignment.
                SetProperty(ref _careerObjectives, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand BrowseCommand { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// ChangeCanExecute is posted to the main thread because background continuations also call
        /// this method.
        /// </summary>
        private void RefreshCanExecute()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #endregion

        #region Localization

        /// <summary>
        /// Gives the string "BrowsePage" through nameof, for binding.
        /// </summary>
        public string BrowsePage => nameof(BrowsePage);

        public string FromPage => "CareerObjectivePage";

        public string Browse => Strings.Browse;

        public string Cancel => Strings.Cancel;

        public string Save => Strings.Save;

        public string InputYourCareerDesc => Strings.InputYourCareerDesc;

        public string CareerObjectivesDesc => Strings.CareerObjectivesDesc;

        public string EnterCareerObjectivesDesc => Strings.EnterCareerObjectivesDesc;

        #endregion
    }
}
