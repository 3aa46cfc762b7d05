/*
 * Shows the available Word templates and lets the user pick one or preview it in Microsoft Word.
 * The template list is filled from the template service at construction. Selecting pops the page
 * and broadcasts the chosen file name through MessagingCenter under "TemplateSelection". Opening
 * first checks that Word is installed and offers the store page if not. Otherwise it fills the
 * template with a sample profile packaged with the app and opens the result from the cache
 * directory. Navigation can set IsGenerating directly, and any Dummy value resets it to false.
 */
using CommunityToolkit.Maui;
using NetMauiDocxResumeCreator.Models;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.Services.Storage;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    [QueryProperty(nameof(IsGenerating), nameof(IsGenerating))]
    [QueryProperty(nameof(Dummy), nameof(Dummy))]
    public class TemplateViewModel : ViewModelBase
    {
        private ITemplateService _templateService;
        private bool _isGenerating;
        private string _dummy;
        private bool _isRunningActivityIndicator = true;
        private double _heightRequestActivityIndicator = -1;

        public ObservableCollection<TemplateModel> TemplateFiles { get; private set; } = new();

        public TemplateViewModel(IDialogService dialogService, 
            INavigationService navigationService, 
            WordOpeningService wordOpeningService,
            IResumeGenerationService resumeGenerationService,
            IProfileStorageService profileStorageService,
            ITemplateService templateService) : base(dialogService, navigationService)
        {
            _templateService = templateService;
            CreateTemplateCollection();
            SelectCommand = new Command<string>(async (templateFileName) =>
            {
                await navigationService.PopAsync();
                // The message is sent after the pop completes, so subscribers receive the
                // selection with this page already removed.
                MessagingCenter.Send(this, "TemplateSelection", templateFileName);
            });

            OpenCommand = new Command<string>(async (templateFileName) =>
            {
                if (wordOpeningService.IsMsWordInstalled() == false)
                {
                    var gotoMsWordMarket = await dialogService.DisplayAlert(
                        Constants.Strings.Info, Constants.Strings.MsWordInstallationConfirmDesc, Constants.Strings.Yes, Constants.Strings.No);

                    if (gotoMsWordMarket == true)
                        wordOpeningService.GotoMsWordMarket();
                }
                else
                {
                    // The sample profile is read from the app package; the stream and reader are
                    // disposed when the command body ends.
                    using var stream = await FileSystem.OpenAppPackageFileAsync(Constants.Strings.SampleProfileFile);
                    using var reader = new StreamReader(stream);
                    var profileModel = profileStorageService.LoadFile(reader);
                    // The template path is "Template/Word/" plus the file name, so "X.docx" gives
                    // "Template/Word/X.docx". The same name is the third argument and forms the
                    // path opened below, so the two must stay in step.
                    await resumeGenerationService.GenerateResumeCacheDirectory(
                        profileModel,
                        "Template/Word/" + templateFileName,
                        templateFileName);
                    wordOpeningService.OpenDocument( FileSystem.Current.CacheDirectory + "/" + templateFileName);
                }
            });

            // The field initializers mark the indicator as running; hiding it is posted to the
            // main thread from the constructor.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UnShowRunningIndicator();
            });
        }


        public bool IsGenerating
        {
            get => _isGenerating;
            set => SetProperty(ref _isGenerating, value);
        }
        public string Dummy
        {
            get => _dummy;
            set
            {
                // Any value, even null, resets IsGenerating; the value itself is only stored.
                _dummy = value;
                IsGenerating = false;
            }
        }

        private void CreateTemplateCollection()
        {
            // Returns early when the collection already has items, so repeated calls do not
            // duplicate templates.
            if (TemplateFiles.Count != 0)
                return;
            foreach (var item in _templateService.GetTemplates())
            {
                TemplateFiles.Add(item);
            }
        }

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
            // -1 restores the indicator's natural height; 0 in UnShowRunningIndicator collapses
            // it.
            HeightRequestActivityIndicator = -1;
        }
        private void UnShowRunningIndicator()
        {
            IsRunningActivityIndicator = false;
            HeightRequestActivityIndicator = 0;
        }


        public ICommand SelectCommand { get; set; }
        public ICommand OpenCommand { get; set; }
        public string Select => Constants.Strings.Select;
        public string OpenWithMicrosoftWord => Constants.Strings.OpenWithMicrosoftWord;
        public string TemplateSelectionDesc => Constants.Strings.TemplateSelectionDesc;
    }
}
