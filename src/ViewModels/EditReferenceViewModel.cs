/*
 * Edits one stored reference contact: full name, designation, organization, email address and
 * phone number. Navigation sets ReferenceId, which loads the matching record in the background and
 * copies its values through the bound properties. Every setter re-evaluates SaveCommand on the
 * main thread. Save is enabled only when all five texts are non-empty, a record is loaded, and at
 * least one text differs from the loaded record. Saving writes the texts onto that same model
 * object and stores it, then re-evaluates, which turns Save off until another edit.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// QueryProperty defines a property that will be updated from the query identified in the 
    /// NavigationParameter. The value passed from the parent page will be translated to the 
    /// target type automatically if possible.
    /// </summary>
    [QueryProperty(nameof(ReferenceId), nameof(ReferenceId))]
    public class EditReferenceViewModel : ViewModelBase
    {
        /// <summary>
        /// Repository used to load the reference by id and to save it back.
        /// </summary>
        private  readonly IBaseRepository<ReferenceModel> _repository;

        /// <summary>
        /// Model object that will be updated when changes are submitted.
        /// </summary>
        private ReferenceModel _reference;

        /// <summary>
        /// Key of the model object.
        /// </summary>
        private int _referenceId;

        #region Persistent Entities info to fill
        /// <summary>
        /// Current form values. They are compared against _reference to decide whether there is
        /// anything to save.
        /// </summary>
        public string _fullName;
        public string _designation;
        public string _organization;
        public string _emailAddress;
        public string _phoneNumber;
        #endregion

        public EditReferenceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ReferenceModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(execute: () =>
            {
                // Copies the form onto the loaded instance, which is the baseline canExecute
                // compares against.
                Task.Run(async () =>
                {
                    _reference.FullName = _fullName;
                    _reference.Designation = _designation;
                    _reference.Organization = _organization;
                    _reference.EmailAddress = _emailAddress;
                    _reference.PhoneNumber = _phoneNumber;
                    // The same object that was loaded is saved, so the record keeps its identity
                    // and other properties.
                    await _repository.SaveItemAsync(_reference);
                }).ContinueWith(t =>
                {
                    // Runs after the save task ends, whether or not it succeeded. The model now
                    // matches the form, so Save becomes disabled.
                    RefreshCanExecute();
                });
            },
            canExecute: () =>
            {
                // Requires all five texts and at least one change. For example, editing only
                // PhoneNumber makes the last group true. Clearing EmailAddress makes the whole
                // result false, even if other fields changed.
                return !string.IsNullOrEmpty(_fullName)
                && !string.IsNullOrEmpty(_designation)
                && !string.IsNullOrEmpty(_organization)
                && !string.IsNullOrEmpty(_emailAddress)
                && !string.IsNullOrEmpty(_phoneNumber)
                && _reference != null
                && (!_reference.FullName.Equals(_fullName)
                || !_reference.Designation.Equals(_designation)
                || !_reference.Organization.Equals(_organization)
                || !_reference.EmailAddress.Equals(_emailAddress)
                || !_reference.PhoneNumber.Equals(_phoneNumber));
            });

            // Pops the page without saving. The stored record keeps its last saved values.
            CancelCommand = new Command(execute: () => navigationService.PopAsync());
        }

        public int ReferenceId
        {
            get { return _referenceId; }
            set
            {
                // Stored first because the load query reads _referenceId when it runs.
                _referenceId = value;
                LoadReference();
            }
        }

        private void LoadReference()
        {
            Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _referenceId))
            .ContinueWith(t =>
            {
                // Takes the first record whose Id equals _referenceId.
                _reference = t.Result.FirstOrDefault();
                // Assigning through the properties notifies the bound fields. The values equal the
                // model, so Save remains disabled right after loading.
                FullName = _reference.FullName;
                Designation = _reference.Designation;
                Organization = _reference.Organization;
                EmailAddress = _reference.EmailAddress;
                PhoneNumber = _reference.PhoneNumber;
            });
        }

        public string FullName
        {
            get => _fullName;
            set
            {
                // Every setter refreshes Save, so typing in any field can enable or disable the
                // command.
                SetProperty(ref _fullName, value);
                RefreshCanExecute();
            }
        }
        public string Designation
        {
            get => _designation;
            set
            {
                SetProperty(ref _designation, value);
                RefreshCanExecute();
            }
        }
        public string Organization
        {
            get => _organization;
            set
            {
                SetProperty(ref _organization, value);
                RefreshCanExecute();
            }
        }
        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                SetProperty(ref _emailAddress, value);
                RefreshCanExecute();
            }
        }
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
                RefreshCanExecute();
            }
        }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        private void RefreshCanExecute()
        {
            // The continuations call this from a background thread, so ChangeCanExecute is posted
            // to the main thread, where bound controls update.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #region Localization and Options Entity properties
        /// <summary>
        /// Localized labels and placeholders exposed for binding in the page.
        /// </summary>
        public string Cancel => Strings.Cancel;
        public string Save => Strings.Save;
        public string FullNameDesc => Strings.FullNameDesc;
        public string EnterFullNameDesc => Strings.EnterFullNameDesc;
        public string DesignationDesc => Strings.DesignationDesc;
        public string EnterDesignationDesc => Strings.EnterDesignationDesc;
        public string OrganizationDesc => Strings.OrganizationDesc;
        public string EnterOrganizationDesc => Strings.EnterOrganizationDesc;
        public string EmailAddressDesc => Strings.EmailAddressDesc;
        public string EnterEmailAddressDesc => Strings.EnterEmailAddressDesc;
        public string PhoneNumberDesc => Strings.PhoneNumberDesc;
        public string EnterPhoneNumberDesc => Strings.EnterPhoneNumberDesc;
        #endregion
    }
}
