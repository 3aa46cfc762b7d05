/*
 * Backs the form for adding a job to a profile's work history. It holds a company, a designation,
 * a description, a joining date, and either a leaving date or, while the user is still employed, a
 * leaving-date text. IsCurrentEmployed switches which leaving-date control is visible, and every
 * setter re-queries SaveCommand. SaveCommand formats the dates as MM/dd/yyyy strings, copies the
 * values and ProfileId into one WorkExperienceModel, saves it through the repository on a pool
 * thread, then re-queries the button on the main thread. The constructor ends by setting defaults,
 * and canExecute compares the form against the entity's stored values.
 */
using System;
using System.Globalization;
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
    public class AddNewWorkExperienceViewModel : ViewModelBase
    {
        /// <summary>
        /// Every save reuses this entity, and its string dates are the last saved values that
        /// canExecute compares against.
        /// </summary>
        private WorkExperienceModel _workExperience = new WorkExperienceModel();
        public int ProfileId { get => _profileId; set => _profileId = value; }
        public string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set
            {
                SetProperty(ref _companyName, value);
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

        public string _jobDescription;
        public string JobDescription
        {
            get => _jobDescription;
            set
            {
                SetProperty(ref _jobDescription, value);
                RefreshCanExecute();
            }
        }

        public bool _isCurrentEmployed;
        /// <summary>
        /// This setter keeps the two visibility flags opposite: it shows a date picker when the job
        /// has ended and a text editor when the job is current.
        /// </summary>
        public bool IsCurrentEmployed
        {
            get => _isCurrentEmployed;
            set
            {
                SetProperty(ref _isCurrentEmployed, value);
                IsLeavingDateDatePickerVisible = !value;
                IsLeavingDateEditorVisible = value;
                RefreshCanExecute();
            }
        }

        /// <summary>
        /// Both flags are driven by IsCurrentEmployed and also re-query Save, although canExecute
        /// does not read them.
        /// </summary>
        public bool _isLeavingDateDatePickerVisible;
        public bool IsLeavingDateDatePickerVisible
        {
            get => _isLeavingDateDatePickerVisible;
            set
            {
                SetProperty(ref _isLeavingDateDatePickerVisible, value);
                RefreshCanExecute();
            }
        }


        public bool _isLeavingDateEditorVisible;
        public bool IsLeavingDateEditorVisible
        {
            get => _isLeavingDateEditorVisible;
            set
            {
                SetProperty(ref _isLeavingDateEditorVisible, value);
                RefreshCanExecute();
            }
        }
        /// <summary>
        /// The date is kept as a DateTime for the picker but saved and compared only as a date
        /// string, so its time part never matters.
        /// </summary>
        private DateTime _joiningDate;
        public DateTime JoiningDate
        {
            get => _joiningDate;
            set
            {
                SetProperty(ref _joiningDate, value);
                RefreshCanExecute();
            }
        }

        private DateTime _leavingDate;
        public DateTime LeavingDate
        {
            get => _leavingDate;
            set
            {
                SetProperty(ref _leavingDate, value);
                RefreshCanExecute();
            }
        }

        /// <summary>
        /// This text is saved as the leaving date while the user is currently employed, and it
        /// starts as the Strings.Now text.
        /// </summary>
        private string _leavingDateStr;
        public string LeavingDateStr
        {
            get => _leavingDateStr;
            set
            {
                SetProperty(ref _leavingDateStr, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        private readonly IBaseRepository<WorkExperienceModel> _repository;
        private int _profileId;

        public AddNewWorkExperienceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<WorkExperienceModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                execute: () =>
                {
                    // The save runs on a pool thread, and the continuation re-queries Save
                    // afterwards.
                    Task.Run(async () =>
                    {
                        _workExperience.ProfileId = this.ProfileId;
                        _workExperience.CompanyName = this._companyName;
                        _workExperience.Designation = this.Designation;
                        _workExperience.JobDescription = this.JobDescription;
                        _workExperience.IsCurrentEmployed=this.IsCurrentEmployed;
                        // The MM/dd/yyyy format with the invariant culture gives a zero-padded
                        // month, day and four-digit year on any device locale, matching the string
                        // canExecute builds.
                        _workExperience.JoiningDate = this._joiningDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        // An ended job stores the picked date. A current job stores the free text
                        // instead, such as the default from Strings.Now.
                        if(!_isCurrentEmployed)
                        {
                            _workExperience.LeavingDate = this._leavingDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            _workExperience.LeavingDate = this._leavingDateStr;
                        }
                        await _repository.SaveItemAsync(_workExperience);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // The text fields must be non-empty, while the joining date, the employment
                    // flag and the leaving date count only as changes. The leaving date is
                    // compared only for an ended job, so editing LeavingDateStr alone never
                    // enables Save.
                    return !string.IsNullOrEmpty(_companyName)
                        && !string.IsNullOrEmpty(_designation)
                        && !string.IsNullOrEmpty(_jobDescription)
                        && _workExperience != null
                        && (
                        (!_workExperience.CompanyName.Equals(_companyName))
                        || (!_workExperience.Designation.Equals(_designation))
                        || (!_workExperience.JobDescription.Equals(_jobDescription))
                        || (!_workExperience.JoiningDate.Equals(_joiningDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)))
                        || (_workExperience.IsCurrentEmployed != _isCurrentEmployed)
                        || (!_isCurrentEmployed ? !_workExperience.LeavingDate.Equals(_leavingDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)) : false)
                        );
                }
            );

            CancelCommand = new Command(
                execute: () =>
                {
                    navigationService.PopAsync();
                });

            // Both pickers start at the current moment, so the first save of an ended job records
            // today for both dates unless the user edits them.
            JoiningDate = DateTime.Now;
            LeavingDate = DateTime.Now;
            LeavingDateStr = Strings.Now;
            // This self-assignment runs the setter's side effects: with the default false, it
            // shows the date picker and hides the editor.
            IsCurrentEmployed = _isCurrentEmployed;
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
        public string CompanyNameDesc { get => Strings.CompanyNameDesc; }
        public string EnterCompanyNameDesc { get => Strings.EnterCompanyNameDesc; }
        public string DesignationDesc { get => Strings.DesignationDesc; }
        public string EnterDesignationDesc { get => Strings.EnterDesignationDesc; }
        public string JobDescriptionDesc { get => Strings.JobDescriptionDesc; }
        public string EnterJobDescriptionDesc { get => Strings.EnterJobDescriptionDesc; }
        public string IsCurrentEmployedDesc { get => Strings.IsCurrentEmployedDesc; }
        public string JoiningDateDesc { get => Strings.JoiningDateDesc; }
        public string LeavingDateDesc { get => Strings.LeavingDateDesc; }
        public string Save { get => Strings.Save; }
        public string Cancel { get => Strings.Cancel; }
    }
}
