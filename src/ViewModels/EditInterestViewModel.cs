/*
 * Backs the page that edits one interest entry. EntryId from navigation triggers a background
 * load, and the entry's title and details are copied into bound properties. Each change to either
 * property re-checks whether Save is enabled. Save copies both values back into the entry and
 * persists it on a thread-pool task, and Cancel pops the page without saving.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// Navigation's EntryId query value is assigned to EntryId, and that setter starts the load.
    /// </summary>
    [QueryProperty(nameof(EntryId), nameof(EntryId))]
    public class EditInterestViewModel : ViewModelBase
    {
        #region Fields

        private readonly IBaseRepository<EntryModel> _repository;
        /// <summary>
        /// Null until the load completes, and Save stays disabled while it is null.
        /// </summary>
        private EntryModel _entry;

        private int _entryId;
        public string _title;
        public string _details;

        #endregion
        #region Constructors
        public EditInterestViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EntryModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(
                () =>
                {
                    // Saving runs off the UI thread. After the write, the entry matches the edited
                    // fields, so the refresh in the continuation disables Save.
                    Task.Run(async () =>
                    {
                        _entry.Title = _title;
                        _entry.Details = _details;

                        await _repository.SaveItemAsync(_entry);
                    }).ContinueWith((t) => RefreshCanExecute());
                },
                () =>
                {
                    // Save requires a non-empty title and details, a loaded entry, and a change in
                    // either field. For example, editing only Details from A to B enables it.
                    return !string.IsNullOrEmpty(_title) &&
                        !string.IsNullOrEmpty(_details) &&
                        _entry != null &&
                        (!_entry.Title.Equals(_title) ||
                        !_entry.Details.Equals(_details));
                });

            CancelCommand = new Command(() => navigationService.PopAsync());
        }

        #endregion
        #region Properties

        public int EntryId
        {
            get => _entryId;
            set
            {
                _entryId = value;
                LoadEntry();
            }
        }
        private void LoadEntry()
        {
            // Looks up entries with the matching Id and keeps the first. The continuation runs on
            // a pool thread.
            Task.Run(async () => await _repository.GetAllWithChildrenAsync((x) => x.Id == (_entryId)))
                .ContinueWith((t) =>
                {
                    _entry = t.Result.FirstOrDefault();
                    // The setters raise change notification so the loaded values appear on the
                    // page.
                    Title = _entry.Title;
                    Details = _entry.Details;
                });
        }

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
                RefreshCanExecute();
            }
        }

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
        #endregion

        #region Methods

        /// <summary>
        /// The ChangeCanExecute call is posted to the main thread because the load and save
        /// continuations reach it from pool threads.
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

        public string TitleDesc
        {
            get
            {
                return Strings.TitleDesc;
            }
        }

        public string EnterTitleDesc
        {
            get
            {
                return Strings.EnterTitleDesc;
            }
        }

        public string DetailsDesc
        {
            get
            {
                // The property is named Details while the resource key is named Detail.
                return Strings.DetailDesc;
            }
        }

        public string EnterDetailsDesc
        {
            get
            {
                return Strings.EnterDetailDesc;
            }
        }

        public string Save
        {
            get
            {
                return Strings.Save;
            }
        }

        public string Cancel
        {
            get
            {
                return Strings.Cancel;
            }
        }

        #endregion
    }
}
