/*
 * Backs the page that edits a profile's declaration. The profile id arrives as a navigation query
 * value, and setting it starts a background load that copies the stored declaration into the bound
 * Declaration property. Changes to Declaration, whether typed by the user or sent as a selection
 * message from BrowseViewModel, re-check whether Save is enabled. Save writes the text back into
 * the loaded profile and persists it in the background. Next and Browse open other routes and pass
 * along the profile id or a browse file id as query values.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// Shell assigns the navigation query value named ProfileId to the ProfileId property, and that
    /// setter starts the load.
    /// </summary>
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class DeclarationViewModel : ViewModelBase
    {
        #region Fields

        private IBaseRepository<ProfileModel> _repository;
        /// <summary>
        /// Holds the profile loaded for ProfileId. It stays null until the background load
        /// finishes, which keeps Save disabled until then.
        /// </summary>
        private ProfileModel _profile;

        private int _profileId;
        private string _declaration;

        #endregion

        #region Constructors

        public DeclarationViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                () =>
                {
                    // The save runs on a thread-pool task. The continuation re-checks Save's state
                    // once the task ends, whether or not the write succeeded.
                    Task.Run(async () =>
                    {
                        // Copying the text into the loaded entity makes the can-execute test see
                        // equal values afterwards. For example, stored "A" and typed "AB" enable
                        // Save, and after saving both are "AB", so Save turns off until the next
                        // edit.
                        _profile.Declaration = _declaration;

                        await repository.SaveItemAsync(_profile);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // Save is enabled only with non-empty text, a loaded profile, and text that
                    // differs from the stored declaration.
                    return !string.IsNullOrEmpty(_declaration) && 
                        _profile != null &&
                        !_declaration.Equals(_profile.Declaration);
                });

            CancelCommand = new Command(() => navigationService.PopAsync());

            // The command parameter is the route to open, and the current profile's id travels
            // with it as the ProfileId query value.
            NextCommand = new Command<string>(
            async (parameter) =>
            {
                await navigationService.NavigateToAsync(parameter,
                    new Dictionary<string, object>
                    {
                        { nameof(ProfileId), _profile.Id },
                    });
            });

            // The parameter must be an object array: element 0 is the route string and element 1
            // is passed on as the BrowseFileId query value.
            BrowseCommand = new Command<object>(
            async (parameters) =>
            {
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0],
                    new Dictionary<string, object>
                    {
                        { "BrowseFileId", ((object[])parameters)[1] }
                    });
            });

            // When a BrowseViewModel sends the DeclarationSelection message with a string, that
            // string replaces the declaration text. The assignment is posted to the main thread
            // because the setter updates bound state.
            MessagingCenter.Subscribe<BrowseViewModel, string>(this, "DeclarationSelection", (sender, arg) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Declaration = arg;
                });
            });
        }

        #endregion

        #region Properties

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
            // Queries for profiles whose Id matches the stored id. The continuation runs on a pool
            // thread and keeps the first match.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.Id == (_profileId), false))
                .ContinueWith((t) =>
                {
                    _profile = t.Result.FirstOrDefault();
                    // Assigning through the property setter raises change notification and
                    // refreshes Save's state.
                    Declaration = _profile.Declaration;
                });
        }

        public string Declaration
        {
            get => _declaration;
            set
            {
                SetProperty(ref _declaration, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public ICommand BrowseCommand { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// ChangeCanExecute is posted to the main thread because the callers include thread-pool
        /// continuations from loading and saving.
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

        public string BrowsePage
        {
            get
            {
                // Returns the text BrowsePage via nameof, so renaming this property changes the
                // value.
                return nameof(BrowsePage);
            }
        }

        public string FromPage
        {
            get
            {
                // Unlike BrowsePage, this value is a fixed literal and is not tied to a property
                // name.
                return "DeclarationPage";
            }
        }

        public string Browse
        {
            get
            {
                // Captions come from the localized Strings resources.
                return Strings.Browse;
            }
        }

        public string Cancel
        {
            get
            {
                return Strings.Cancel;
            }
        }

        public string Save
        {
            get
            {
                return Strings.Save;
            }
        }

        public string InputYourDeclarationDesc
        {
            get
            {
                return Strings.InputYourDeclarationDesc;
            }
        }

        public string DeclarationDesc
        {
            get
            {
                return Strings.DeclarationDesc;
            }
        }

        public string EnterDeclarationDesc
        {
            get
            {
                return Strings.EnterDeclarationDesc;
            }
        }


        #endregion
    }
}
