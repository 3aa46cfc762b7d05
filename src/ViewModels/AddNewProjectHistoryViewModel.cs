/*
 * Backs the form for adding a project to a profile's history: title, duration, role, team size and
 * description. Shell navigation fills ProfileId, and each property setter stores its value and
 * re-queries SaveCommand. SaveCommand copies all the fields plus ProfileId into one ProjectModel
 * held for the view model's lifetime and saves it through the repository on a pool thread. The
 * save button is then re-queried on the main thread. After that, the entity's fields act as the
 * last saved values that canExecute compares the form against.
 */
using System;
using System.ComponentModel;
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
    public class AddNewProjectHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// This instance is reused across saves, so a second Save writes into the same object
        /// rather than a new one.
        /// </summary>
        private ProjectModel _project = new ProjectModel();
        /// <summary>
        /// Shell sets this from the ProfileId query parameter, and each save copies it into the
        /// entity.
        /// </summary>
        public int ProfileId { get => _profileId; set => _profileId = value; }
        public string _projectTitle;
        public string ProjectTitle
        {
            get => _projectTitle;
            set
            {
                SetProperty(ref _projectTitle, value);
                RefreshCanExecute();
            }
        }

        public string _duration;
        public string Duration
        {
            get => _duration;
            set
            {
                SetProperty(ref _duration, value);
                RefreshCanExecute();
            }
        }

        public string _role;
        public string Role
        {
            get => _role;
            set
            {
                SetProperty(ref _role, value);
                RefreshCanExecute();
            }
        }

        public int _teamSize;
        /// <summary>
        /// TeamSize is not required: canExecute has no emptiness test for it, so 0 is accepted.
        /// Changing it alone still enables Save, because it is part of the difference check.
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

        public string _description;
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
        private readonly IBaseRepository<ProjectModel> _repository;
        private int _profileId;

        public AddNewProjectHistoryViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProjectModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                execute: () =>
                {
                    // The save runs on a pool thread. The continuation re-queries Save so that the
                    // button turns off once the entity matches the form.
                    Task.Run(async () =>
                    {
                        _project.ProfileId = this._profileId;
                        _project.ProjectTitle = this._projectTitle;
                        _project.Duration = this._duration;
                        _project.Role = this._role;
                        _project.TeamSize = this._teamSize;
                        _project.Description = this._description;

                        await _repository.SaveItemAsync(_project);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // The four text fields must be non-empty, and at least one of the five values
                    // must differ from the entity. For example, after a save, changing only
                    // TeamSize from 4 to 5 re-enables Save.
                    return !string.IsNullOrEmpty(_projectTitle)
                            && !string.IsNullOrEmpty(_duration)
                            && !string.IsNullOrEmpty(_role)
                            && !string.IsNullOrEmpty(_description)
                            && _project != null
                            && (
                                (!_project.ProjectTitle.Equals(_projectTitle))
                                || (!_project.Duration.Equals(_duration))
                                || (!_project.Role.Equals(_role))
                                || (!_project.TeamSize.Equals(_teamSize))
                                || (!_project.Description.Equals(_description))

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
            // method from a pool thread, not only from the setters.
            MainThread.BeginInvokeOnMainThread(() => { ((Command)SaveCommand).ChangeCanExecute(); });
        }
        /// <summary>
        /// These are label and placeholder texts for the view, read from the Strings resources.
        /// </summary>
        public string ProjectNameDesc { get => Strings.ProjectNameDesc; }
        public string EnterProjectNameDesc { get => Strings.EnterProjectNameDesc; }
        public string DurationDesc { get => Strings.DurationDesc; }
        public string EnterDurationDesc { get => Strings.EnterDurationDesc; }
        public string RoleDesc { get => Strings.RoleDesc; }
        public string EnterRoleDesc { get => Strings.EnterRoleDesc; }
        public string TeamSizeDesc { get => Strings.TeamSizeDesc; }
        public string EnterTeamSizeDesc { get => Strings.EnterTeamSizeDesc; }
        public string DescriptionDesc { get => Strings.DescriptionDesc; }
        public string EnterDescriptionDesc { get => Strings.EnterDescriptionDesc; }
        public string Cancel { get => Strings.Cancel; }
        public string Save { get => Strings.Save; }
    }
}
