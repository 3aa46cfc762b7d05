/*
 * Form for one education record of a profile: course or degree, organization, grade and start
 * date. While the course is still being pursued, a text end date is used, defaulting to the
 * localized "Present" string; otherwise an end date comes from a picker. Every setter re-checks
 * Save, and IsPursuing also switches which end-date control is visible. Save copies the fields
 * into a single EducationModel on a background task, stores dates as month/day/four-digit-year
 * text and re-checks Save once the save completes. Cancel pops the page, and ProfileId arrives
 * from Shell navigation.
 */
using System.Globalization;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;


[QueryProperty(nameof(ProfileId), nameof(ProfileId))]
public class AddNewEducationViewModel : ViewModelBase
{
    private readonly IBaseRepository<EducationModel> _repository;    
    
    /// <summary>
    /// Reused by every save, so it also holds the values last saved, which the can-execute check
    /// compares against.
    /// </summary>
    EducationModel _education = new EducationModel();

    int _profileId;
    public string? _courseDegree;
    public string? _organization;
    public string? _grade;
    public bool _isPursuing;
    public bool _isEndDateDatePickerVisible;
    public bool _isEndDateEditorVisible;
    DateTime _startDate;
    DateTime _endDate;
    string? _endDateStr;


    const double Epsilon = 0.0000000001;

    public AddNewEducationViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EducationModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        SaveCommand = new Command(() =>
        {
            Task.Run(async () =>
            {
                _education.ProfileId = _profileId;
                _education.CourseDegree = _courseDegree;
                _education.Organization = _organization;
                _education.Grade = _grade;
                _education.IsPursuing = _isPursuing;
                // The invariant culture keeps the slashes and digits the same whatever the device
                // locale, and the can-execute check formats the same way so its comparison
                // matches.
                _education.StartDate = _startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // Only a finished course stores the picker date; while pursuing, the end date is
                // whatever text EndDateStr holds.
                if (!_isPursuing)
                    _education.EndDate = _endDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                else
                    _education.EndDate = _endDateStr;

                await _repository.SaveItemAsync(_education);
            }).ContinueWith((t) =>
            {
                RefreshCanExecute();
            });
        },
        () =>
        {
            // Enabled only when course, organization and grade are non-empty and some field
            // differs from the last saved values. The picker end date counts only when not
            // pursuing, and the text end date is never compared, so changing only that text leaves
            // Save off.
            return (
                !string.IsNullOrEmpty(_courseDegree) &&
                !string.IsNullOrEmpty(_organization) &&
                !string.IsNullOrEmpty(_grade) &&
                _education != null &&
                (
                    !_education.CourseDegree.Equals(_courseDegree) ||
                    !_education.Organization.Equals(_organization) ||
                    !_education.Grade.Equals(_grade) ||
                    !_education.StartDate.Equals(_startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)) ||
                    _education.IsPursuing != _isPursuing ||
                    (!_isPursuing ? !_education.EndDate.Equals(_endDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)) : false)
                )
            );
        }
        );

        CancelCommand = new Command(() => { navigationService.PopAsync(); });

        // Runs the setters rather than writing the fields, so both pickers start at the current
        // time and the end-date text starts as "Present".
        StartDate = DateTime.Now;
        EndDate = DateTime.Now;
        EndDateStr = Strings.Present;
        // Assigning the field's own value runs the setter for its side effects: with the default
        // false, the date picker is shown and the end-date editor is hidden.
        IsPursuing = _isPursuing;
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            // Only stored; it becomes the ProfileId of the saved record.
            _profileId = value;
        }
    }

    public string? CourseDegree
    {
        get => _courseDegree;
        set
        {
            SetProperty(ref _courseDegree, value);
            RefreshCanExecute();
        }
    }

    public string? Organization
    {
        get => _organization;
        set
        {
            SetProperty(ref _organization, value);
            RefreshCanExecute();
        }
    }

    public string? Grade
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

            // The two visibility flags are always opposite: pursuing shows the text editor,
            // otherwise the date picker is shown.
            IsEndDateDatePickerVisible = !value;
            IsEndDateEditorVisible = value;

            RefreshCanExecute();
        }
    }

    public bool IsEndDateDatePickerVisible
    {
        get => _isEndDateDatePickerVisible;
        set
        {
            SetProperty(ref _isEndDateDatePickerVisible, value);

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

    public string? EndDateStr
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

    /// <summary>
    /// Sent to the main thread because the save continuation may run on a pool thread.
    /// </summary>
    void RefreshCanExecute()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            ((Command)SaveCommand).ChangeCanExecute();
        });
    }

    public string CourseDegreeDesc { get => Strings.CourseDegreeDesc; }
    public string EnterCourseDegreeDesc { get => Strings.EnterCourseDegreeDesc; }
    public string SchoolDesc { get => Strings.SchoolDesc; }
    public string EnterSchoolDesc { get => Strings.EnterSchoolDesc; }
    public string GradeDesc { get => Strings.GradeDesc; }
    public string EnterGradeDesc { get => Strings.EnterGradeDesc; }
    public string IsPursuingDesc { get => Strings.IsPursuingDesc; }
    public string StartDateDesc { get => Strings.StartDateDesc; }
    public string EndDateDesc { get => Strings.EndDateDesc; }
    public string Cancel { get => Strings.Cancel; }
    public string Save { get => Strings.Save; }

}
