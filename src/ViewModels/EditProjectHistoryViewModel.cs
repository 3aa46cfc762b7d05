/*
 * Edits one stored project history record: title, duration, role, team size and description.
 * Navigation sets ProjectId, which loads the record in the background and copies its values
 * through the bound properties. Every property setter re-evaluates SaveCommand on the main thread.
 * Save is enabled only when the four text fields are non-empty, a record is loaded, and at least
 * one of the five values differs from the loaded record. Saving writes the fields onto that same
 * model object and stores it, then re-evaluates, which disables Save until the next change.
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
    [QueryProperty(nameof(ProjectId), nameof(ProjectId))]
    public class EditProjectHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Repository used to load the project by id and to save it back.
        /// </summary>
        private readonly IBaseRepository<ProjectModel> _repository;
        /// <summary>
        /// Loaded record. It is both the target of saves and the baseline for change detection.
        /// </summary>
        private ProjectModel _project;
        private int _projectId;
        public string _projectTitle;
        public string _duration;
        public string _role;
        /// <summary>
        /// Team size has no emptiness rule, so any integer, including 0, passes validation.
        /// </summary>
        public int _teamSize;
        public string _description;

        public EditProjectHistoryViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProjectModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;
            SaveCommand = new Command(execute: () =>
            {
                Task.Run(async () =>
                {
                    // All five values are written onto the loaded instance, so canExecute, which
                    // compares against it, sees no differences after the save.
                    _project.ProjectTitle = _projectTitle;
                    _project.Duration = _duration;
                    _project.Role = _role;
                    _project.TeamSize = _teamSize;
                    _project.Description = _description;
                    await _repository.SaveItemAsync(_project);
                }).ContinueWith(t =>
                {
                    // Runs once the save task ends, whether or not it succeeded, so the button
                    // state reflects the updated model.
                    RefreshCanExecute();
                });
            },
            canExecute: () =>
            {
                // The text fields must all be non-empty, but team size only has to differ to count
                // as a change. For example, with loaded values unchanged except TeamSize going
                // from 4 to 5, this returns true.
                return !string.IsNullOrEmpty(_projectTitle)
                && !string.IsNullOrEmpty(_duration)
                && !string.IsNullOrEmpty(_role)
                && !string.IsNullOrEmpty(_description)
                && _project != null
                && (!_project.ProjectTitle.Equals(_projectTitle)
                || !_project.Duration.Equals(_duration)
                || !_project.Role.Equals(_role)
                || !_project.TeamSize.Equals(_teamSize)
                || !_project.Description.Equals(_description));
            });

            // Pops the page without saving. The record keeps its last saved values.
            CancelCommand = new Command(execute: () => navigationService.PopAsync());
        }
        public int ProjectId
        {
            get { return _projectId; }
            set
            {
                // Assigned before loading because the query reads _projectId when it runs.
                _projectId = value;
                LoadProject();
            }
        }
        private void LoadProject()
        {
            Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _projectId))
            .ContinueWith(t =>
            {
                // Takes the first record whose Id matches _projectId.
                _project = t.Result.FirstOrDefault();
                // Assigning through the properties raises change notifications for the form.
                // Because every value equals the model, Save stays disabled afterwards.
                ProjectTitle = _project.ProjectTitle;
                Duration = _project.Duration;
                Role = _project.Role;
                TeamSize = _project.TeamSize;
                Description = _project.Description;
            });
        }

        public string ProjectTitle
        {
            get => _projectTitle;
            set
            {
                SetProperty(ref _projectTitle, value);
                RefreshCanExecute();
            }
        }

        public string Duration
        {
            get => _duration;
            set
            {
                SetProperty(ref _duration, value);
                RefreshCanExecute();
            }
        }

        public string Role
        {
            get => _role;
            set
            {
                SetProperty(ref _role, value);
                RefreshCanExecute();
            }
        }

        /// <summary>
        /// Integer field, so the edit control's conversion of text to a number determines what
        /// arrives here.
        /// </summary>
        public int TeamSize
        {
            get => _teamSize;
            set
            {
                SetProperty(ref _teamSize, value);
                RefreshCanExecute();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        private void RefreshCanExecute()
        {
            // Callers include background continuations, so the CanExecuteChanged notification is
            // posted to the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #region Localization and Options Entity properties
        /// <summary>
        /// Localized labels and placeholders exposed for binding in the page.
        /// </summary>
        public string ProjectNameDesc => Strings.ProjectNameDesc;
        public string EnterProjectNameDesc => Strings.EnterProjectNameDesc;
        public string DurationDesc => Strings.DurationDesc;
        public string EnterDurationDesc => Strings.EnterDurationDesc;
        public string RoleDesc => Strings.RoleDesc;
        public string EnterRoleDesc => Strings.EnterRoleDesc;
        public string TeamSizeDesc => Strings.TeamSizeDesc;
        public string EnterTeamSizeDesc => Strings.EnterTeamSizeDesc;
        public string DescriptionDesc => Strings.DescriptionDesc;
        public string EnterDescriptionDesc => Strings.EnterDescriptionDesc;
        public string Cancel => Strings.Cancel;
        public string Save => Strings.Save;
        #endregion
    }
}
