/*
 * Edits the contact details row of one profile. Setting ProfileId from the route query loads the
 * matching row, or a new one bound to that profile, and copies its fields into bindable
 * properties, parsing the date of birth from its stored string. Every property change re-evaluates
 * Save, which is enabled only when a name is present and some field differs from the stored row.
 * Save copies the fields back, formats the date as a string, and inserts or updates the row
 * through the repository on a worker thread.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Globalization;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// Maps the ProfileId query parameter onto the property whose setter starts the load.
    /// </summary>
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class ContactInformationViewModel : ViewModelBase
    {
        private readonly IBaseRepository<ContactInformationModel> _repository;
        /// <summary>
        /// The row being edited, null until loading finishes. A row created for a missing record
        /// has Id 0, so the first Save inserts it and later saves update it.
        /// </summary>
        private ContactInformationModel _contactInformation;

        private int _profileId;

        /// <summary>
        /// The commands read these backing fields directly. Assigning them instead of the
        /// properties skips both the change notification and the Save refresh.
        /// </summary>
        public string _fullname;
        public string _email;
        public string _phone;
        public string _address;
        /// <summary>
        /// Held as a DateTime and converted to and from the stored string with DatetimeFormat.Fomat
        /// in the invariant culture.
        /// </summary>
        private DateTime _dateOfBirth;
        public bool _maritalStatus;

        public ContactInformationViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ContactInformationModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            // The worker task copies every field into the row and saves it. The id decides between
            // insert and update.
            SaveCommand = new Command(execute: () =>
            {
                Task.Run(async () =>
                {
                    _contactInformation.Fullname = _fullname;
                    _contactInformation.Email = _email;
                    _contactInformation.Phone = _phone;
                    _contactInformation.Address = _address;
                    // Stored as text. The same format and culture are used in canExecute and when
                    // loading, so the comparison and the parsing stay consistent with what is
                    // saved.
                    _contactInformation.DateOfBirth = _dateOfBirth.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture);
                    _contactInformation.MaritalStatus = _maritalStatus;
                    await _repository.SaveItemAsync(_contactInformation);
                }).ContinueWith(t =>
                {
                    RefreshCanExecute();
                });
            },
            canExecute: () =>
            {
                // Example: with a loaded row whose Fullname is "Ann", changing only Phone gives
                // true, while clearing Fullname gives false whatever else has changed. The date is
                // compared in its formatted form.
                return !string.IsNullOrEmpty(_fullname)
                && _contactInformation != null
                && (!_contactInformation.Fullname.Equals(_fullname)
                || !_contactInformation.Email.Equals(_email)
                || !_contactInformation.Phone.Equals(_phone)
                || !_contactInformation.Address.Equals(_address)
                || !_contactInformation.DateOfBirth.Equals(_dateOfBirth.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture))
                || _contactInformation.MaritalStatus != _maritalStatus);
            });

            // Goes back one page without saving.
            CancelCommand = new Command(execute: () => navigationService.PopAsync());
        }

        public int ProfileId
        {
            get { return _profileId; }
            set
            {
                _profileId = value;
                // Each assignment starts a new background load.
                LoadContactInformation();
            }
        }

        private void LoadContactInformation()
        {
            // Filters the contact table by ProfileId in SQLite. The repository loads no children
            // for this type, so only the row itself comes back.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId))
            .ContinueWith(t =>
            {
                // When no row exists, a new unsaved model is used, with Id 0, empty strings and
                // this profile's id.
                _contactInformation = t.Result.FirstOrDefault() ?? new ContactInformationModel() { ProfileId = _profileId };
                // Assigning through the properties raises notifications, and each assignment
                // queues one Save refresh on the main thread.
                Fullname = _contactInformation.Fullname;
                Email = _contactInformation.Email;
                Phone = _contactInformation.Phone;
                Address = _contactInformation.Address;
                MaritalStatus = _contactInformation.MaritalStatus;

                // A stored date that is empty or not in the exact format falls back to the current
                // date and time. That value then differs from the stored text, so Save becomes
                // enabled once a name is present.
                if (DateTime.TryParseExact(_contactInformation.DateOfBirth, DatetimeFormat.Fomat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime))
                    DateOfBirth = datetime;
                else
                    DateOfBirth = DateTime.Now;
            });
        }

        public string Fullname
        {
            get => _fullname;
            set
            {
                SetProperty(ref _fullname, value);
                RefreshCanExecute();
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                SetProperty(ref _email, value);
                RefreshCanExecute();
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                RefreshCanExecute();
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                SetProperty(ref _address, value);
                RefreshCanExecute();
            }
        }
        /// <summary>
        /// Any change of the date counts as an edit only to the extent that it alters the formatted
        /// string compared in canExecute.
        /// </summary>
        public DateTime DateOfBirth
        {
            get => _dateOfBirth;
            set
            {
                SetProperty(ref _dateOfBirth, value);
                RefreshCanExecute();
            }
        }
        public bool MaritalStatus
        {
            get => _maritalStatus;
            set
            {
                SetProperty(ref _maritalStatus, value);
                RefreshCanExecute();
            }
        }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Posted to the main thread because property setters run from the background load
        /// continuation as well as from the UI.
        /// </summary>
        private void RefreshCanExecute()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        public string Cancel => Strings.Cancel;
        public string Save => Strings.Save;
        public string FullNameDesc => Strings.FullNameDesc;
        public string EnterFullNameDesc => Strings.EnterFullNameDesc;
        public string EmailDesc => Strings.EmailDesc;
        public string EnterEmailDesc => Strings.EnterEmailDesc;
        public string PhoneDesc => Strings.PhoneDesc;
        public string EnterPhoneDesc => Strings.EnterPhoneDesc;
        public string AddressDesc => Strings.AddressDesc;
        public string EnterAddressDesc => Strings.EnterAddressDesc;
        public string DateOfBirthDesc => Strings.DateOfBirthDesc;
        public string AreYouMarriedDesc => Strings.AreYouMarriedDesc;
    }
}
