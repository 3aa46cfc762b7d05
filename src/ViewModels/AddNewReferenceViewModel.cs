/*
 * Backs the form for adding a reference contact to a profile: full name, designation,
 * organization, email address and phone number. Shell navigation supplies ProfileId, and every
 * setter stores its value and re-queries SaveCommand. SaveCommand copies the five values and
 * ProfileId into a single ReferenceModel, saves it through the repository on a pool thread, then
 * re-queries the save button on the main thread. Because the same entity is kept, its fields hold
 * the last saved values, and Save stays disabled until the form differs from them.
 */
using System;
using System.Windows.Input;

using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Core;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using NetMauiDocxResumeCreator.ViewModels.Base;
using Newtonsoft.Json;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;

namespace NetMauiDocxResumeCreator.ViewModels
{
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class AddNewReferenceViewModel : ViewModelBase
    {
        /// <summary>
        /// This is the only entity the view model saves, and canExecute compares each form field
        /// against it.
        /// </summary>
        private ReferenceModel _reference = new ReferenceModel();
        /// <summary>
        /// Shell fills this from the ProfileId query parameter.
        /// </summary>
        public int ProfileId { get => _profileId; set => _profileId = value; }
        public string _fullName;
        public string FullName
        {
            get => _fullName;
            set
            {
                SetProperty(ref _fullName, value);
                RefreshCanExecute();
            }
        }

        public string _designation;
        public string Designation
        {
            get => _designation;
            set
            {
                SetProperty(ref _designation, value);
                RefreshCanExecute();
            }
        }

        public string _organization;
        public string Organization
        {
            get => _organization;
            set
            {
                SetProperty(ref _organization, value);
                RefreshCanExecute();
            }
        }

        public string _emailAddress;
        /// <summary>
        /// Any non-empty text is accepted here; no format check is applied to the email address or
        /// the phone number.
        /// </summary>
        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                SetProperty(ref _emailAddress, value);
                RefreshCanExecute();
            }
        }

        public string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
                RefreshCanExecute();
            }
        }

        /// <summary>
        /// Both commands are assigned once in the constructor, and the view binds to them.
        /// </summary>
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        private readonly IBaseRepository<ReferenceModel> _repository;
        private int _profileId;

        public AddNewReferenceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ReferenceModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                execute: () =>
                {
                    Task.Run(async () =>
                    {
                        // Values are read through the public properties, which return the same
                        // backing fields that canExecute tests.
                        _reference.ProfileId = this._profileId;
                        _reference.FullName = this.FullName;
                        _reference.Designation = this.Designation;
                        _reference.Organization = this.Organization;
                        _reference.EmailAddress = this.EmailAddress;
                        _reference.PhoneNumber = this.PhoneNumber;

                        // This runs on a pool thread, and the continuation re-queries Save once it
                        // finishes.
                        await _repository.SaveItemAsync(_reference);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // All five fields must be non-empty and at least one must differ from the
                    // entity. For example, after a save, editing only the phone number re-enables
                    // Save, and restoring the old number disables it again.
                    return !string.IsNullOrEmpty(_fullName)
                        && !string.IsNullOrEmpty(_designation)
                        && !string.IsNullOrEmpty(_organization)
                        && !string.IsNullOrEmpty(_emailAddress)
                        && !string.IsNullOrEmpty(_phoneNumber)
                        && _reference != null
                        && (
                        (!_reference.FullName.Equals(_fullName))
                        || (!_reference.Designation.Equals(_designation))
                        || (!_reference.Organization.Equals(_organization))
                        || (!_reference.EmailAddress.Equals(_emailAddress))
                        || (!_reference.PhoneNumber.Equals(_phoneNumber))
                        );
                }
            );

            CancelCommand = new Command(
                execute: () =>
                {
                    navigationService.PopAsync();
                });
        }

        private void RefreshCanExecute()
        {
            // The update is posted to the main thread because the save continuation calls this
            // method from a pool thread.
            MainThread.BeginInvokeOnMainThread(() => { ((Command)SaveCommand).ChangeCanExecute(); });
        }
        /// <summary>
        /// These are label and placeholder texts for the view, read from the Strings resources.
        /// </summary>
        public string Cancel { get => Strings.Cancel; }
        public string Save { get => Strings.Save; }
        public string FullNameDesc { get => Strings.FullNameDesc; }
        public string EnterFullNameDesc { get => Strings.EnterFullNameDesc; }
        public string DesignationDesc { get => Strings.DesignationDesc; }
        public string EnterDesignationDesc { get => Strings.EnterDesignationDesc; }
        public string OrganizationDesc { get => Strings.OrganizationDesc; }
        public string EnterOrganizationDesc { get => Strings.EnterOrganizationDesc; }
        public string EmailAddressDesc { get => Strings.EmailAddressDesc; }
        public string EnterEmailAddressDesc { get => Strings.EnterEmailAddressDesc; }
        public string PhoneNumberDesc { get => Strings.PhoneNumberDesc; }
        public string EnterPhoneNumberDesc { get => Strings.EnterPhoneNumberDesc; }
    }
}
