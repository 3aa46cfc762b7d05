/*
 * Edits the one cover letter of a profile. Shell navigation sets ProfileId, which loads that
 * profile's stored letter, or a new one, on a background task and copies its values into Date,
 * AddressTo and Body. _coverLetter keeps the stored values while the three fields hold the edits,
 * and each setter re-evaluates SaveCommand. Save is enabled only when Body is non-empty and
 * something differs from the stored letter. Body can also be filled from text picked on the browse
 * page, which arrives through MessagingCenter.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Globalization;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// A navigation query key "ProfileId" is written to ProfileId, whose setter starts the load.
    /// </summary>
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class CoverLetterViewModel : ViewModelBase
    {
        #region Fields

        private IBaseRepository<CoverLetterModel> _repository;
        /// <summary>
        /// Reference copy of the last loaded or saved values; it stays null until the load
        /// continuation runs, which keeps Save disabled meanwhile.
        /// </summary>
        private CoverLetterModel _coverLetter;

        private int _profileId;
        private DateTime _date;
        private string _addressTo;
        private string _body;

        #endregion

        #region Constructors

        public CoverLetterViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<CoverLetterModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                () =>
                {
                    Task.Run(async () =>
                    {
                        // The date is stored as a string in DatetimeFormat.Fomat with the
                        // invariant culture, the same form LoadCoverLetter parses and CanExecute
                        // compares.
                        _coverLetter.Date = _date.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture);
                        _coverLetter.AddressTo = _addressTo;
                        _coverLetter.Body = _body;

                        // Once the save has finished, the continuation re-evaluates Save; the
                        // reference copy now equals the edits, so Save turns disabled.
                        await repository.SaveItemAsync(_coverLetter);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // Dates are compared as formatted strings, so two DateTimes that format to the
                    // same text count as unchanged.
                    return !string.IsNullOrEmpty(_body) &&
                        _coverLetter != null &&
                        (!_coverLetter.Date.Equals(_date.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture)) ||
                        !_coverLetter.AddressTo.Equals(_addressTo) ||
                        !_coverLetter.Body.Equals(_body));
                });

            CancelCommand = new Command(() => navigationService.PopAsync());

            // The parameter must be an object array whose first item is the route string and whose
            // second is passed on as BrowseFileId; any other shape throws on the cast.
            BrowseCommand = new Command<object>(
            async (parameters) =>
            {
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0],
                    new Dictionary<string, object>
                    {
                        { "BrowseFileId", ((object[])parameters)[1] }
                    });
            });

            MessagingCenter.Subscribe<BrowseViewModel, string>(this, "CoverLetterSelection", (sender, arg) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Text picked on the browse page replaces Body, and the Body setter
                    // re-evaluates Save.
                    Body = arg;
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
                LoadCoverLetter();
            }
        }
        private void LoadCoverLetter()
        {
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.ProfileId == (_profileId)))
                .ContinueWith((t) =>
                {
                    // With no stored letter for the profile, a new one carrying ProfileId is made.
                    // It is assigned before the setters below because each of them re-runs
                    // CanExecute against it.
                    _coverLetter = t.Result.FirstOrDefault() ?? new CoverLetterModel() { ProfileId = _profileId };

                    AddressTo = _coverLetter.AddressTo;
                    Body = _coverLetter.Body;

                    // A stored date that is missing or not in DatetimeFormat.Fomat falls back to
                    // the current time.
                    if (DateTime.TryParseExact(_coverLetter.Date, DatetimeFormat.Fomat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime))
                        Date = datetime;
                    else
                        Date = DateTime.Now;
                });
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                SetProperty(ref _date, value);
                RefreshCanExecute();
            }
        }

        public string AddressTo
        {
            get => _addressTo;
            set
            {
                SetProperty(ref _addressTo, value);
                RefreshCanExecute();
            }
        }

        public string Body
        {
            get => _body;
            set
            {
                SetProperty(ref _body, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand BrowseCommand { get; set; }
        #endregion

        #region Methods

        private void RefreshCanExecute()
        {
            // Called from thread-pool continuations, so the CanExecuteChanged raise is handed to
            // the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #endregion

        #region Localization

        /// <summary>
        /// Returns the literal "BrowsePage" rather than localized text; FromPage is fixed text as
        /// well.
        /// </summary>
        public string BrowsePage => nameof(BrowsePage);

        public string FromPage => "CoverLetterPage";

        public string Browse => Strings.Browse;

        public string Cancel => Strings.Cancel;

        public string Save => Strings.Save;

        public string DateDesc => Strings.DateDesc;

        public string AddressToDesc => Strings.AddressToDesc;

        public string EnterAddressToDesc => Strings.EnterAddressToDesc;

        public string WriteYourLetterDesc => Strings.WriteYourLetterDesc;

        public string CoverLetterDesc => Strings.CoverLetterDesc;

        public string EnterCoverLetterDesc => Strings.EnterCoverLetterDesc;

        #endregion
    }
}
