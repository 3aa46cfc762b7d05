/*
 * Shows one section's name and its entries, and lets the user add, edit or delete entries.
 * Navigation sets SectionId, which starts a background load of the section with its children. The
 * load copies the name and replaces the contents of the bound Entries collection on the main
 * thread. An activity indicator is shown during the load by setting two properties together:
 * IsRunningActivityIndicator, and HeightRequestActivityIndicator at -1 for automatic size or 0 to
 * collapse it. Add and edit navigate to other pages and pass an id. Delete asks for confirmation,
 * removes the entry, and reloads the list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// QueryProperty defines a property that will be updated from the query identified in the 
    /// NavigationParameter. The value passed from the parent page will be translated to the 
    /// target type automatically if possible.
    /// </summary>
    [QueryProperty(nameof(SectionId), nameof(SectionId))]
    public class EditOtherSectionDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Repository of sections. It is queried with children so the section's EntryList is
        /// filled, and it is also used for deletes.
        /// </summary>
        private IBaseRepository<SectionModel> _repository;

        private SectionModel _section;

        private int _sectionId;
        private string _name;
        /// <summary>
        /// These start values are overwritten by UnShowRunningIndicator in the constructor, so the
        /// indicator starts hidden until a load begins.
        /// </summary>
        private bool _isRunningActivityIndicator = true;
        private double _heightRequestActivityIndicator = -1;

        /// <summary>
        /// Bound list of the section's entries. It is only cleared and refilled on the main thread.
        /// </summary>
        public ObservableCollection<EntryModel> Entries { get; private init; } = new ObservableCollection<EntryModel>();

        public EditOtherSectionDetailViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository) : base(dialogService, navigationService)
        {
            _repository = repository;

            // Hides the indicator until SectionId is set and a load actually starts.
            UnShowRunningIndicator();

            // The route comes from the command parameter. The current section id is passed so the
            // target page knows which section gets the new entry.
            AddNewCommand = new Command<string>(async (string route) =>
            {
                await NavigationService.NavigateToAsync(route,
                    new Dictionary<string, object> {
                        { nameof(SectionId), _sectionId }
                    });
            });

            EditCommand = new Command<object>(
                execute: async (parameters) =>
                {
                    // The parameter must be an object array. Element 0 is the route string and
                    // element 1 is the EntryModel to edit. Only the entry's Id is passed on, under
                    // the EntryId key that the edit page's query property reads.
                    await NavigationService.NavigateToAsync((string)((object[])parameters)[0],
                        new Dictionary<string, object>
                        {
                            { nameof(EditOtherSectionDetailEntryViewModel.EntryId), (((object[])parameters)[1] as EntryModel).Id },
                        });
                });

            DeleteCommand = new Command<EntryModel>(async (EntryModel entry) =>
            {
                // Nothing is deleted unless the user answers Yes in the confirmation dialog.
                if (await dialogService.DisplayAlert(Strings.Delete, Strings.DeleteEntryDesc, Strings.Yes, Strings.No))
                {
                    // Blocks until the delete completes, so the reload that follows reads data
                    // without the removed entry.
                    DeleteEntry(entry);
                    LoadEntries();
                }
            });
        }

        public int SectionId
        {
            get => _sectionId;
            set
            {
                // Stored before loading because the load query reads _sectionId when it runs.
                _sectionId = value;
                LoadEntries();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
            }
        }

        private void LoadEntries()
        {
            // Shows the indicator before the background query starts. It is hidden again in the
            // continuation.
            ShowRunningIndicator();

            Task.Run(async () => await _repository.GetAllWithChildrenAsync(x => x.Id == _sectionId))
            .ContinueWith(t =>
            {
                _section = t.Result.FirstOrDefault();
                Name = _section.Name;
                // If the section has no EntryList, Entries keeps whatever it held before.
                if (_section.EntryList != null)
                {
                    // The list is captured into a local so the queued main-thread action
                    // enumerates this load's results.
                    var entries = _section.EntryList;
                    // The ObservableCollection is bound to the UI, so it is changed on the main
                    // thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Entries.Clear();
                        foreach (var item in entries)
                        {
                            Entries.Add(item);
                        }
                    });
                }
                // Called from the background continuation after the refill has been queued. The
                // refill itself may run on the main thread after the indicator is hidden.
                UnShowRunningIndicator();
            });
        }

        private void DeleteEntry(EntryModel entry)
        {
            Task.Run(async () =>
            {
                // Passes recursive: true, which asks the repository to delete the entry together
                // with its related records.
                await _repository.DeleteAsync(entry, recursive: true);
            }).Wait();
        }

        public ICommand AddNewCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public bool IsRunningActivityIndicator
        {
            get => _isRunningActivityIndicator;
            set
            {
                SetProperty(ref _isRunningActivityIndicator, value);
            }
        }

        public double HeightRequestActivityIndicator
        {
            get => _heightRequestActivityIndicator;
            set
            {
                SetProperty(ref _heightRequestActivityIndicator, value);
            }
        }

        private void ShowRunningIndicator()
        {
            IsRunningActivityIndicator = true;
            // -1 leaves the indicator's height to the layout, so it is visible.
            HeightRequestActivityIndicator = -1;
        }

        private void UnShowRunningIndicator()
        {
            IsRunningActivityIndicator = false;
            // Height 0 collapses the indicator so it takes no space.
            HeightRequestActivityIndicator = 0;
        }

        #region Localization and Options
        /// <summary>
        /// Route names for binding. nameof keeps them equal to the page class names.
        /// </summary>
        public string EditOtherSectionDetailEntryPage { get => nameof(Views.EditOtherSectionDetailEntryPage); }
        public string AddNewOtherSectionDetailEntryPage { get => nameof(Views.AddNewOtherSectionDetailEntryPage); }
        public string AddNew => Strings.AddNew;
        public string Edit => Strings.Edit;
        public string Delete => Strings.Delete;
        public string SectionNameDesc => Strings.SectionNameDesc;
        public string TitleDesc => Strings.TitleDesc;
        public string DetailDesc => Strings.DetailDesc;
        #endregion
    }
}
