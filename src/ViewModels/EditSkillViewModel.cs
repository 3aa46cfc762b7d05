/*
 * Edits the title and details of one skill, stored as an entry record. Navigation sets EntryId,
 * which loads the matching record in the background and copies its values through the Title and
 * Details properties. Every setter re-evaluates SaveCommand on the main thread. Save is enabled
 * only when both texts are non-empty, a record is loaded, and at least one text differs from it.
 * Saving writes the texts onto that loaded object and stores it, then re-evaluates availability.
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
    [QueryProperty(nameof(EntryId), nameof(EntryId))]
    public class EditSkillViewModel : ViewModelBase
    {
        /// <summary>
        /// Repository used to load the entry by id and to save it back.
        /// </summary>
        private readonly IBaseRepository<EntryModel> _repository;

        /// <summary>
        /// Model object that will be updated when changes are submitted.
        /// </summary>
        private EntryModel _entry;

        /// <summary>
        /// Key of the model object.
        /// </summary>
        private int _entryId;

        #region Persistent Entities info to fill
        /// <summary>
        /// Current form values, compared against _entry to detect changes.
        /// </summary>
        public string _title;
        public string _details;
        #endregion

        public EditSkillViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<EntryModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;
            SaveCommand = new Command(execute: () =>
            {
                Task.Run(async () =>
                {
                    // The loaded instance is updated in place. Because canExecute compares against
                    // it, Save is disabled once the write has happened.
                    _entry.Title = _title;
                    _entry.Details = _details;
                    await _repository.SaveItemAsync(_entry);
                }).ContinueWith(t =>
                {
                    // Runs after the save task ends, whether or not it succeeded.
                    RefreshCanExecute();
                });
            },
            canExecute: () =>
            {
                // For example, with loaded "C#"/"5 years", changing Details to "6 years" enables
                // Save, while an empty Title disables it.
                return !string.IsNullOrEmpty(_title)
                && !string.IsNullOrEmpty(_details) 
                && _entry != null
                && (!_entry.Title.Equals(_title) || !_entry.Details.Equals(_details));
            });

            // Pops the page without saving. The stored entry keeps its last saved values.
            CancelCommand = new Command(execute: () => navigationService.PopAsync());
        }

        public int EntryId
        {
            get { return _entryId; }
            set
            {
                // Assigned before loading because the query reads _entryId when it runs.
                _entryId = value;
                LoadEntry();
            }
        }
        private void LoadEntry()
        {
            Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _entryId))
            .ContinueWith(t =>
            {
                // Takes the first record whose Id matches _entryId.
                _entry = t.Result.FirstOrDefault();
                // Setting the properties notifies the bound fields. The values equal the model, so
                // Save stays disabled after loading.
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

        private void RefreshCanExecute()
        {
            // Posted to the main thread because callers include background continuations and
            // ChangeCanExecute updates bound controls.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ((Command)SaveCommand).ChangeCanExecute();
            });
        }

        #region Localization and Options Entity properties
        /// <summary>
        /// Localized labels and placeholders exposed for binding in the page.
        /// </summary>
        public string TitleDesc => Strings.TitleDesc;
        public string EnterTitleDesc => Strings.EnterTitleDesc;
        public string DetailsDesc => Strings.DetailDesc;
        public string EnterDetailsDesc => Strings.EnterDetailDesc;
        public string Save => Strings.Save;
        public string Cancel => Strings.Cancel;
        #endregion
    }
}
