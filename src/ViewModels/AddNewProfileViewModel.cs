/*
 * Drives the first step of creating a profile: the user enters a profile name and a desired
 * position, saves them, then moves on to a detail page. Both setters re-query SaveCommand and
 * NextCommand. SaveCommand copies the two values into a single ProfileModel and saves it on a pool
 * thread. NextCommand navigates to the route given as its parameter and passes the saved profile's
 * Id under the key ProfileId, which the other view models here read through their ProfileId query
 * property. Saving must come first, because Next stays disabled while that Id is zero.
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
using Newtonsoft.Json;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels
{
    public class AddNewProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// One entity is created in the constructor and reused by every save. This class never
        /// writes its Id itself.
        /// </summary>
        private ProfileModel _profile;
        private string _profileName;
        private string _desirePosition;

        public string ProfileName
        {
            get => _profileName;
            set
            {
                SetProperty(ref _profileName, value);
                RefreshCanExecute();
            }
        }

        public string DesirePosition
        {
            get => _desirePosition;
            set
            {
                SetProperty(ref _desirePosition, value);
                RefreshCanExecute();
            }
        }

        public ICommand NextCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public AddNewProfileViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository) : base(dialogService, navigationService)
        {
            _profile = new ProfileModel();

            NextCommand = new Command<string>(
                async (route) =>
                {
                    await NavigationService.NavigateToAsync(route, new Dictionary<string, object>()
                    {
                        ["ProfileId"]=_profile.Id
                    });
                },
                (route) =>
                {
                    // Next is enabled only once the saved profile's Id is nonzero, so it turns on
                    // after a save changes that Id. The route parameter itself is not checked.
                    return _profile != null && _profile.Id != 0;
                }
            );

            SaveCommand = new Command(
                execute: () =>
                {
                    // The save runs on a pool thread. Its continuation re-queries both commands,
                    // which lets Next turn on once the Id is set.
                    Task.Run(async () =>
                    {
                        _profile.ProfileName = this._profileName;
                        _profile.DesirePosition = this._desirePosition;
                        await repository.SaveItemAsync(_profile);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // Save needs both fields filled and at least one of them different from what
                    // the entity last holds. For example, changing only the position after a save
                    // re-enables it.
                    return !string.IsNullOrEmpty(_profileName)
                        && !string.IsNullOrEmpty(_desirePosition)
                        && _profile != null
                        && (
                        (!_profile.ProfileName.Equals(_profileName))
                        || (!_profile.DesirePosition.Equals(_desirePosition))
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
            MainThread.BeginInvokeOnMainThread(() => { ((Command)SaveCommand).ChangeCanExecute(); ((Command<string>)NextCommand).ChangeCanExecute(); });
        }

        /// <summary>
        /// nameof yields the literal text ProfileDetailPage, which can be bound as NextCommand's
        /// route parameter.
        /// </summary>
        public string ProfileDetailPage => nameof(ProfileDetailPage);
        public string ProfileNameDesc => Strings.ProfileNameDesc;
        public string EnterProfileNameDesc => Strings.EnterProfileNameDesc;
        public string DesirePositionDesc => Strings.DesirePositionDesc;
        public string EnterDesirePositionDesc => Strings.EnterDesirePositionDesc;
        public string Save => Strings.Save;
        public string Cancel => Strings.Cancel;
        public string Next => Strings.Next;
    }
}
