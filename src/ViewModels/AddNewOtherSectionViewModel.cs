/*
 * Backs a form for naming a new section under a profile and saving it through the injected
 * repository. Shell navigation fills ProfileId through the query attribute, and the Name setter
 * re-queries the save button. SaveCommand copies ProfileId and Name into one SectionModel that
 * lives as long as the view model, saves it on a pool thread, then re-queries the button on the
 * main thread. The button stays disabled until Name differs from the value last saved.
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
    public class AddNewOtherSectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Every save reuses this one entity, so its Name also holds the last saved value that
        /// canExecute compares against.
        /// </summary>
        private SectionModel _section = new SectionModel();
        public int ProfileId { get => _profileId; set => _profileId = value; }
        public string _name;

        public string Name
        {
            get => _name;
            set
            {
                // The value is stored before the re-query so that canExecute sees the new text.
                SetProperty(ref _name, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        private readonly IBaseRepository<SectionModel> _repository;
        private int _profileId;

        public AddNewOtherSectionViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                execute: () =>
                {
                    // The save runs on a pool thread, so the continuation's RefreshCanExecute
                    // posts the command update back to the main thread.
                    Task.Run(async () =>
                    {
                        _section.ProfileId = this._profileId;
                        _section.Name = this._name;
                        await _repository.SaveItemAsync(_section);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // Example: after saving "Skills", _section.Name is "Skills", so the same text
                    // keeps Save disabled while "Skills 2" enables it. An empty Name always
                    // disables it.
                    return !string.IsNullOrEmpty(_name) && _section != null && (!_section.Name.Equals(_name));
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
            // ChangeCanExecute raises CanExecuteChanged and bound controls respond by calling
            // canExecute again, so it is raised on the main thread.
            MainThread.BeginInvokeOnMainThread(() => { ((Command)SaveCommand).ChangeCanExecute(); });
        }
        public string Cancel { get => Strings.Cancel; }
        public string Save { get => Strings.Save; }
        public string SectionNameDesc { get => Strings.SectionNameDesc; }
        public string EnterSectionNameDesc { get => Strings.EnterSectionNameDesc; }
    }
}
