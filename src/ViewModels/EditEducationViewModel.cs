/*
 * Backs the page that edits one education record. EducationId from navigation starts a background
 * load that copies the record's text fields, pursuing flag and dates into bound properties. Dates
 * are held as DateTime for the pickers but stored in the record as MM/dd/yyyy strings in the
 * invariant culture, so both saving and the change check format them that way. The pursuing flag
 * switches which end-date control is visible, and while it is set the saved end date is the text
 * in EndDateStr. Every property change re-checks Save, and Save writes all fields back and
 * persists them on a thread-pool task.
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
    /// Navigation's EducationId query value goes to the EducationId property, and that setter
    /// starts the load.
    /// </summary>
    [QueryProperty(nameof(EducationId), nameof(EducationId))]
    public class EditEducationViewModel : ViewModelBase
    {
        #region Fields

        private readonly IBaseRepository<EducationModel> _repository;
        /// <summary>
        /// Holds the record loaded for EducationId. It is null until loading ends, which keeps Save
        /// disabled.
        /// </summary>
        private EducationModel _education;

        private int _educationId;
        public string _courseDegree;
        public string _organization;
        public string _grade;
        public bool _isPursuing;
        /// <summary>
        /// IsPursuing sets these two flags together as opposites.
        /// </summary>
        public bool _isEndDateDatePickerVisible;
        public bool _isEndDateEditorVisible;

        /// <summary>
        /// _startDate holds default(DateTime), 01/01/0001, until the load assigns a stored start
        /// date.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        /// <summary>
        /// Text saved as the end date while pursuing. Each load sets it to the localized Present
        /// string.
        /// </summary>
        private string _endDateStr;

        #endregion
        #region Constructors
        public EditEducationViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EducationModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                () =>
                {
                    // Runs off the UI thread. The continuation re-checks Save once the task ends,
                    // and after a successful write the record matches the fields, so Save turns
                    // off.
                    Task.Run(async () =>
                    {
                        _education.CourseDegree = _courseDegree;
                        _education.Organization = _organization;
                        _education.Grade = _grade;
                        _education.IsPursuing = _isPursuing;

                        // The invariant culture keeps the stored text independent of the device
                        // culture. For example, 15 March 2021 becomes 03/15/2021.
                        _education.StartDate = _startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                        // A finished course stores the picked end date. An ongoing one stores
                        // EndDateStr instead, so the picker value is not kept.
                        if (!_isPursuing)
                            _education.EndDate = _endDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        else
                            _education.EndDate = _endDateStr;

                        await _repository.SaveItemAsync(_education);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // Save needs course, organization and grade to be non-empty, a loaded record,
                    // and some difference from it. Dates are compared as formatted strings, so a
                    // time-of-day difference never counts, and the end date counts only when not
                    // pursuing.
                    return !string.IsNullOrEmpty(_courseDegree) &&
                        !string.IsNullOrEmpty(_organization) &&
                        !string.IsNullOrEmpty(_grade) &&
                        _education != null &&
                        (!_education.CourseDegree.Equals(_courseDegree) ||
                        !_education.Organization.Equals(_organization) ||
                        !_education.Grade.Equals(_grade) ||
                        !_startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture).Equals(_education.StartDate) ||
                        _education.IsPursuing != _isPursuing ||
                        (!_isPursuing ? !_endDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture).Equals(_education.EndDate) : false));
                });

            CancelCommand = new Command(() => navigationService.PopAsync());
        }

        #endregion
        #region Properties

        public int EducationId
        {
            get => _educationId;
            set
            {
                _educationId = value;
                LoadEducation();
            }
        }
        private void LoadEducation()
        {
            // Queries for the record with the matching Id and keeps the first. The continuation
            // runs on a pool thread and assigns through the setters so bindings are notified.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.Id == (_educationId)))
                .ContinueWith((t) =>
                {
                    _education = t.Result.FirstOrDefault();

                    // This is set on every load, whatever the stored end date is, so a record
                    // saved as pursuing gets this text.
                    EndDateStr = Strings.Present;

                    CourseDegree = _education.CourseDegree;
                    Organization = _education.Organization;
                    Grade = _education.Grade;
                    // Setting IsPursuing also flips the two end-date visibility flags.
                    IsPursuing = _education.IsPursuing;

                    // An empty stored start date leaves StartDate at its current value.
                    if (!string.IsNullOrEmpty(_education.StartDate))
                        StartDate = DateTime.ParseExact(_education.StartDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // Only a finished course reads its stored end date. An unparsable string falls
                    // back to the current date, and so does an empty end date or a pursuing
                    // record. For example, 06/30/2020 loads as 30 June 2020.
                    if (!string.IsNullOrEmpty(_education.EndDate) &&
                        !_education.IsPursuing)
                    {
                        if (DateTime.TryParseExact(_education.EndDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime))
                        {
                            EndDate = datetime;
                        }
                        else
                        {
                            EndDate = DateTime.Now;
                        }
                    }
                    else
                    {
                        EndDate = DateTime.Now;
                    }
                });
        }

        public string CourseDegree
        {
            get => _courseDegree;
            set
            {
                SetProperty(ref _courseDegree, value);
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

        public string Grade
        {
            get => _grade;
            set
            {
                SetProperty(ref _grade, value);
                RefreshCanExecute();
            }
        }

        public bool IsPursuing
        {
            get => _isPursuing;
            set
            {
                SetProperty(ref _isPursuing, value);
                // The picker shows for a finished course and the text editor for an ongoing one.
                IsEndDateDatePickerVisible= !value;
                IsEndDateEditorVisible= value;
                RefreshCanExecute();
            }
        }

        public bool IsEndDateDatePickerVisible
        {
            get => _isEndDateDatePickerVisible;
            set
            {
                SetProperty(ref _isEndDateDatePickerVisible, value);
                // Visibility changes also re-check Save, though the can-execute test does not read
                // these flags.
                RefreshCanExecute();
            }
        }

        public bool IsEndDateEditorVisible
        {
            get => _isEndDateEditorVisible;
            set
            {
                SetProperty(ref _isEndDateEditorVisible, value);
                RefreshCanExecute();
            }
        }

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                SetProperty(ref _startDate, value);
                RefreshCanExecute();
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                SetProperty(ref _endDate, value);
                RefreshCanExecute();
            }
        }

        public string EndDateStr
        {
            get => _endDateStr;
            set
            {
                SetProperty(ref _endDateStr, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Marshals ChangeCanExecute to the main thread, because the load and save continuations
        /// call property setters from pool threads.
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

        public string CourseDegreeDesc
        {
            get
            {
                // Page captions come from the localized Strings resources.
                return Strings.CourseDegreeDesc;
            }
        }

        public string EnterCourseDegreeDesc
        {
            get
            {
                return Strings.EnterCourseDegreeDesc;
            }
        }

        public string SchoolDesc
        {
            get
            {
                return Strings.SchoolDesc;
            }
        }

        public string EnterSchoolDesc
        {
            get
            {
                return Strings.EnterSchoolDesc;
            }
        }

        public string GradeDesc
        {
            get
            {
                return Strings.GradeDesc;
            }
        }

        public string EnterGradeDesc
        {
            get
            {
                return Strings.EnterGradeDesc;
            }
        }

        public string IsPursuingDesc
        {
            get
            {
                return Strings.IsPursuingDesc;
            }
        }

        public string StartDateDesc
        {
            get
            {
                return Strings.StartDateDesc;
            }
        }

        public string EndDateDesc
        {
            get
            {
                return Strings.EndDateDesc;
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

        #endregion
    }
}
