/*
 * Backs the form for adding one entry, a title with details, under the section whose id arrives as
 * the SkillId query parameter. The setters re-query SaveCommand. SaveCommand copies the title, the
 * details and SkillId into one EntryModel, saves it through the repository on a pool thread, then
 * re-queries the button on the main thread. The entity keeps the last saved values, so Save stays
 * disabled until the form differs from them.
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
    [QueryProperty(nameof(SkillId), nameof(SkillId))]
    public class AddNewSkillViewModel : ViewModelBase
    {
        private EntryModel _entry = new EntryModel();
        /// <summary>
        /// Shell sets this from the SkillId query parameter, and a save writes it to the entry's
        /// SectionId.
        /// </summary>
        public int SkillId { get => _SkillId; set => _SkillId = value; }
        public string _title;
        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
                RefreshCanExecute();
            }
        }

        public string _details;
        public string Details
        {
            get => _details;
            set
            {
                SetProperty(ref _details, value);
                RefreshCanExecute();
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        private readonly IBaseRepository<EntryModel> _repository;
        private int _SkillId;

        public AddNewSkillViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EntryModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                execute: () =>
                {
                    Task.Run(async () =>
                    {
                        _entry.Title = this._title;
                        _entry.Details = this._details;
                        // The query id becomes the parent section's id, which links the entry to
                        // that section.
                        _entry.SectionId = this.SkillId;

                        await _repository.SaveItemAsync(_entry);
                    }).ContinueWith(t => RefreshCanExecute());
                },
                canExecute: () =>
                {
                    // Both texts are required, and changing either one relative to the saved entry
                    // enables Save. For example, keeping the same title but entering new details
                    // after a save re-enables it.
                    return !string.IsNullOrEmpty(_title) && !string.IsNullOrEmpty(_details) && _entry != null && (!_entry.Title.Equals(_title) || !_entry.Details.Equals(_details));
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
            // This is called from the save continuation on a pool thread, so ChangeCanExecute is
            // posted to the main thread.
            MainThread.BeginInvokeOnMainThread(() => { ((Command)SaveCommand).ChangeCanExecute(); });
        }
        /// <summary>
        /// DetailsDesc and EnterDetailsDesc below read the Strings entries named DetailDesc and
        /// EnterDetailDesc.
        /// </summary>
        public string TitleDesc { get => Strings.TitleDesc; }
        public string EnterTitleDesc { get => Strings.EnterTitleDesc; }
        public string DetailsDesc { get => Strings.DetailDesc; }
        public string EnterDetailsDesc { get => Strings.EnterDetailDesc; }
        public string Save { get => Strings.Save; }
        public string Cancel { get => Strings.Cancel; }
    }
}
