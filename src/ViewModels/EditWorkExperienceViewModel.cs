/*
 * Edits one stored work-experience record chosen by WorkExperienceId, which the navigation query
 * sets and which starts a background load by Id. The loaded record stays in _workExperience as the
 * reference copy, while the bound properties hold the edits. Each setter re-evaluates SaveCommand,
 * which is enabled only when company, designation and description are non-empty and at least one
 * value differs from the stored record. IsCurrentEmployed decides which leaving-date control is
 * visible and how the leaving date is saved: either as a formatted date from the picker or as the
 * text in LeavingDateStr. Cancel pops the page without writing anything.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System;
using System.Globalization;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// The query key "WorkExperienceId" is written to WorkExperienceId, whose setter starts
    /// LoadWorkExperience.
    /// </summary>
    [QueryProperty(nameof(WorkExperienceId), nameof(WorkExperienceId))]
    public class EditWorkExperienceViewModel : ViewModelBase
    {
        #region Fields

        private readonly IBaseRepository<WorkExperienceModel> _repository;
        /// <summary>
        /// Reference copy used for change detection; it stays null until the load continuation sets
        /// it, so Save stays disabled until then.
        /// </summary>
        private WorkExperienceModel _workExperience;

        private int _workExperienceId;
        public string _companyName;
        public string _designation;
        public string _jobDescription;
        public bool _isCurrentEmployed;
        public bool _isLeavingDateDatePickerVisible;
        public bool _isLeavingDateEditorVisible;

        private DateTime _joiningDate;
        private DateTime _leavingDate;
        /// <summary>
        /// Text saved as LeavingDate for a current job; LoadWorkExperience sets it to Strings.Now.
        /// </summary>
        private string _leavingDateStr;

        #endregion
        #region Constructors
        public EditWorkExperienceViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<WorkExperienceModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                () =>
                {
                    Task.Run(async () =>
                    {
                        _workExperience.CompanyName = _companyName;
                        _workExperience.Designation = _designation;
                        _workExperience.JobDescription = _jobDescription;
                        _workExperience.IsCurrentEmployed = _isCurrentEmployed;

                        // Dates are stored as strings in DatetimeFormat.Fomat with the invariant
                        // culture, the form the loader parses back.
                        _workExperience.JoiningDate = _joiningDate.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture);

                        // For a current job the picker's date is ignored and the "now" text is
                        // stored instead. A later load therefore finds no parsable leaving date
                        // and puts today's date in the picker.
                        if (!_isCurrentEmployed)
                            _workExperience.LeavingDate = _leavingDate.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture);
                        else
                            _workExperience.LeavingDate = _leavingDateStr;

                        // Once the save has finished, the continuation re-evaluates Save; the
                        // reference copy now matches the edits, so Save becomes disabled.
                        await _repository.SaveItemAsync(_workExperience);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // The leaving date counts only when the job is not current. For example, with
                    // IsCurrentEmployed true, changing only the picker date leaves Save disabled.
                    // Switching IsCurrentEmployed from true to false enables Save through the flag
                    // comparison alone.
                    return !string.IsNullOrEmpty(_companyName) &&
                        !string.IsNullOrEmpty(_designation) &&
                        !string.IsNullOrEmpty(_jobDescription) &&
                        _workExperience != null &&
                        (!_workExperience.CompanyName.Equals(_companyName) ||
                        !_workExperience.Designation.Equals(_designation) ||
                        !_workExperience.JobDescription.Equals(_jobDescription) ||
                        !_workExperience.JoiningDate.Equals(_joiningDate.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture)) ||
                        _workExperience.IsCurrentEmployed != _isCurrentEmployed ||
                        (!_isCurrentEmployed ? !_workExperience.LeavingDate.Equals(_leavingDate.ToString(DatetimeFormat.Fomat, CultureInfo.InvariantCulture)) : false));
                });

            CancelCommand = new Command(() => navigationService.PopAsync());
        }

        #endregion
        #region Properties

        public int WorkExperienceId
        {
            get => _workExperienceId;
            set
            {
                _workExperienceId = value;
                LoadWorkExperience();
            }
        }
        private void LoadWorkExperience()
        {
            // The record is looked up by its own Id, and unlike the cover letter no new record is
            // made when none matches, so the Id must name an existing record.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.Id == (_workExperienceId)))
                .ContinueWith((t) =>
                {
                    // Assigned before the setters below, since each setter re-runs CanExecute
                    // against this copy.
                    _workExperience = t.Result.FirstOrDefault();

                    // Set before IsCurrentEmployed, so the editor shown for a current job already
                    // holds its text.
                    LeavingDateStr = Strings.Now;

                    CompanyName = _workExperience.CompanyName;
                    Designation = _workExperience.Designation;
                    JobDescription = _workExperience.JobDescription;
                    // This setter also switches which leaving-date control is visible.
                    IsCurrentEmployed = _workExperience.IsCurrentEmployed;

                    if (DateTime.TryParseExact(_workExperience.JoiningDate, DatetimeFormat.Fomat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime joiningDate))
                        JoiningDate = joiningDate;
                    else
                        JoiningDate = DateTime.Now;

                    // A current job, or a leaving date that does not parse, gives the picker
                    // today's date.
                    if (!_workExperience.IsCurrentEmployed &&
                        DateTime.TryParseExact(_workExperience.LeavingDate, DatetimeFormat.Fomat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime leavingDate))
                        LeavingDate = leavingDate;
                    else
                        LeavingDate = DateTime.Now;
                });
        }

        public string CompanyName
        {
            get => _companyName;
            set
            {
                SetProperty(ref _companyName, value);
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

        public string JobDescription
        {
            get => _jobDescription;
            set
            {
                SetProperty(ref _jobDescription, value);
                RefreshCanExecute();
            }
        }

        public bool IsCurrentEmployed
        {
            get => _isCurrentEmployed;
            set
            {
                SetProperty(ref _isCurrentEmployed, value);
                // The picker shows for a finished job and the text editor for a current one;
                // exactly one of them is visible.
                IsLeavingDateDatePickerVisible = !value;
                IsLeavingDateEditorVisible = value;
                RefreshCanExecute();
            }
        }

        public bool IsLeavingDateDatePickerVisible
        {
            get => _isLeavingDateDatePickerVisible;
            set
            {
                SetProperty(ref _isLeavingDateDatePickerVisible, value);
                RefreshCanExecute();
            }
        }

        public bool IsLeavingDateEditorVisible
        {
            get => _isLeavingDateEditorVisible;
            set
            {
                SetProperty(ref _isLeavingDateEditorVisible, value);
                RefreshCanExecute();
            }
        }

        public DateTime JoiningDate
        {
            get => _joiningDate;
            set
            {
                SetProperty(ref _joiningDate, value);
                RefreshCanExecute();
            }
        }

        public DateTime LeavingDate
        {
            get => _leavingDate;
            set
            {
                SetProperty(ref _leavingDate, value);
                RefreshCanExecute();
            }
        }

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
        #endregion
        #region Methods

        private void RefreshCanExecute()
        {
            // Called from thread-pool continuations, so the CanExecuteChanged raise is passed to
            // the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #endregion

        #region Localization

        public string CompanyNameDesc => Strings.CompanyNameDesc;
        public string EnterCompanyNameDesc => Strings.EnterCompanyNameDesc;
        public string DesignationDesc => Strings.DesignationDesc;
        public string EnterDesignationDesc => Strings.EnterDesignationDesc;
        public string JobDescriptionDesc => Strings.JobDescriptionDesc;
        public string EnterJobDescriptionDesc => Strings.EnterJobDescriptionDesc;
        public string IsCurrentEmployedDesc => Strings.IsCurrentEmployedDesc;
        public string JoiningDateDesc => Strings.JoiningDateDesc;
        public string LeavingDateDesc => Strings.LeavingDateDesc;
        public string Cancel => Strings.Cancel;
        public string Save => Strings.Save;

        #endregion
    }
}
