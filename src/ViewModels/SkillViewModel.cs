/*
 * Lists the entries of a profile's section named "Skills" and routes add, edit and delete actions
 * to other pages. Setting ProfileId from navigation calls LoadSkill. LoadSkill fetches the
 * profile's sections with their children and picks the Skills section. It copies that section's
 * entries into SkillEntries on the main thread, or creates and saves the section if none exists.
 * Deleting waits for the repository delete and then reloads. The activity indicator shows while
 * loading and is hidden when the load chain ends.
 */
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class SkillViewModel : ViewModelBase
    {
        private IBaseRepository<SectionModel> _repository;
        public ObservableCollection<EntryModel> SkillEntries { get; private set; } = new();

        private SectionModel _section;
        private int _profileId;
        private bool _isRunningActivityIndicator = true;
        private double _heightRequestActivityIndicator = -1;


        public SkillViewModel(IDialogService dialogService, INavigationService navigationService,IBaseRepository<SectionModel> repository) : base(dialogService,navigationService)
        {
            _repository = repository;
            // The indicator fields start as running; it stays hidden until a ProfileId starts a
            // load.
            UnShowRunningIndicator();
            AddNewCommand = new Command<string>(async (route) =>
            {
                await NavigationService.NavigateToAsync(route, new Dictionary<string, object>() { { "SkillId", _section.Id } });
            }, (route) => _section?.Id > 0);

            EditCommand = new Command<object>(async (parameters) =>
            {
                // The command parameter must be an object array holding the target route at index
                // 0 and the EntryModel at index 1.
                await NavigationService.NavigateToAsync((string)((object[])parameters)[0], new Dictionary<string, object>() { { "EntryId", (((object[])parameters)[1] as EntryModel).Id } });
            });
            DeleteCommand = new Command<EntryModel>(async (entry) =>
            {
                var result = await dialogService.DisplayAlert(Constants.Strings.Delete, Constants.Strings.DeleteSkillDesc, Constants.Strings.Yes, Constants.Strings.No);
                if (result == true)
                {
                    // DeleteEntry blocks until the delete completes, so the reload below no longer
                    // sees the removed entry.
                    DeleteEntry(entry);
                    LoadSkill();
                }
            });
        }

        public int ProfileId
        {
            get => _profileId;
            set
            {
                _profileId = value;
                LoadSkill();
            }
        }

        private void LoadSkill()
        {
            ShowRunningIndicator();
            Task.Run<List<SectionModel>>(async () =>
            {
                return await _repository.GetAllWithChildrenAsync(x => x.ProfileId == _profileId, recursive: true);
            }).ContinueWith(async t =>
            {
                // Names are compared after lowering both sides, so "skills" or "SKILLS" also
                // match; the first match wins.
                var skillSection = t.Result.Where(x => string.Compare(x.Name.ToLower(), "Skills".ToLower()) == 0).FirstOrDefault();
                if (skillSection is not null)
                {
                    _section = skillSection;
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SkillEntries.Clear();
                        foreach (var item in skillSection.EntryList)
                        {
                            SkillEntries.Add(item);
                        }
                    });
                }
                else
                {
                    // With no Skills section yet, a new one is created and saved so AddNewCommand
                    // has a section Id to pass on.
                    _section = new() { ProfileId = _profileId, Name = "Skills" };
                    await _repository.SaveItemAsync(_section);
                }
            }).Unwrap().ContinueWith(t =>
            {
                UnShowRunningIndicator();
                MainThread.BeginInvokeOnMainThread(() => ((Command)AddNewCommand).ChangeCanExecute());
            });
        }

        private void DeleteEntry(EntryModel entry)
        {
            Task.Run(async () =>
            {
                await _repository.DeleteAsync(entry, recursive: true);
            }).Wait();
        }

        public ICommand AddNewCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public bool IsRunningActivityIndicator
        {
            get => _isRunningActivityIndicator;
            set => SetProperty(ref _isRunningActivityIndicator, value);
        }
        public double HeightRequestActivityIndicator
        {
            get => _heightRequestActivityIndicator;
            set => SetProperty(ref _heightRequestActivityIndicator, value);
        }

        private void ShowRunningIndicator()
        {
            IsRunningActivityIndicator = true;
            // A HeightRequest of -1 lets the indicator take its natural height, while 0 in
            // UnShowRunningIndicator collapses it.
            HeightRequestActivityIndicator = -1;
        }
        private void UnShowRunningIndicator()
        {
            IsRunningActivityIndicator = false;
            HeightRequestActivityIndicator = 0;
        }
        public string AddNewSkillPage => nameof(AddNewSkillPage);
        public string EditSkillPage => nameof(EditSkillPage);

        public string AddNew => Constants.Strings.AddNew;
        public string Edit => Constants.Strings.Edit;
        public string Delete => Constants.Strings.Delete;
        public string TitleDesc =>  Constants.Strings.TitleDesc;
        public string DetailsDesc =>  Constants.Strings.DetailDesc;
    }
}
