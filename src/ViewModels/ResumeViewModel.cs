/*
 * Shows the .docx resume files found in the resume directory and lets the user share, open or
 * delete them. Setting Dummy through Shell navigation triggers LoadResumes, which rebuilds Resumes
 * synchronously from the file system. Opening goes through WordOpeningService, which offers the
 * store listing when Word is not installed. Deleting removes the file after confirmation and then
 * rescans the directory.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Models;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;


/// <summary>
/// The Dummy value is only stored; assigning it is what makes the list reload on each navigation to
/// this page.
/// </summary>
[QueryProperty("Dummy", "Dummy")]
public class ResumeViewModel : ViewModelBase
{
    private const string _searchPattern = "*.docx";
    private EnviromentService _enviromentService;
    private string _dummy;
    private bool _isRunningActivityIndicator = true;
    private double _heightRequestActivityIndicator = -1;

    public ObservableCollection<ResumeFileModel> Resumes { get; set; } = new ObservableCollection<ResumeFileModel>();

    public ResumeViewModel(IDialogService dialogService,
        INavigationService navigationService,
        WordOpeningService wordOpeningService,
        EnviromentService enviromentService)
        : base(dialogService, navigationService)
    {
        _enviromentService = enviromentService;
        ShareCommand = new Command<ResumeFileModel>(async (resume) =>
        {
            // Hands the file at its path to the platform share sheet.
            await Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(new ShareFileRequest
            {
                File = new ShareFile(resume.FilePath)
            });
        });
        OpenCommand = new Command<ResumeFileModel>(async (resume) =>
        {
            // When Word is not detected the document is not opened; instead the user is asked
            // whether to go to the store listing.
            if (!wordOpeningService.IsMsWordInstalled())
            {
                bool result = await dialogService.DisplayAlert(Constants.Strings.Info, 
                    Constants.Strings.MsWordInstallationConfirmDesc,
                    Constants.Strings.Yes,
                    Constants.Strings.No);

                if (result)
                    wordOpeningService.GotoMsWordMarket();
            }
            else
                wordOpeningService.OpenDocument(resume.FilePath);
        });
        DeleteCommand = new Command<ResumeFileModel>(async (resume) => 
        {
            bool result = await dialogService.DisplayAlert(Constants.Strings.Delete,
                Constants.Strings.DeleteResumeDesc,
                Constants.Strings.Yes,
                Constants.Strings.No);

            if (result)
            {
                // The file is deleted synchronously before the rescan, so the reloaded list no
                // longer includes it.
                DeleteResume(resume.FilePath);
                LoadResumes();
            }
        });
    }

    public string Dummy
    {
        get => _dummy;
        set
        {
            _dummy = value;
            LoadResumes();
        }
    }

    public ICommand ShareCommand { get; set; }
    public ICommand OpenCommand { get; set; }
    public ICommand DeleteCommand { get; set; }

    private void LoadResumes()
    {
        // Clearing first makes each call a full rebuild from the current directory contents.
        Resumes.Clear();
        ShowRunningIndicator();

        // Lists only files that sit directly in the resume directory and match *.docx; subfolders
        // are not searched.
        foreach (string filePath in Directory.GetFiles(_enviromentService.GetResumeDirectory(), _searchPattern))
        {
            FileInfo fileInfo = new FileInfo(filePath);
            // FileSize is in whole kilobytes because of integer division, so a 1500-byte file
            // shows 1 and a 900-byte file shows 0. CreatedDate is formatted with the app's
            // date-time format.
            Resumes.Add(new ResumeFileModel
            {
                FileName = fileInfo.Name,
                FileSize = fileInfo.Length / 1024,
                FilePath = filePath,
                CreatedDate = fileInfo.CreationTime.ToString(Constants.DatetimeFormat.FomatWithTime),
            });
        }

        UnShowRunningIndicator();
    }

    private void DeleteResume(string resumeFile)
    {
        File.Delete(resumeFile);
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
        HeightRequestActivityIndicator = -1;
    }

    private void UnShowRunningIndicator()
    {
        IsRunningActivityIndicator = false;
        HeightRequestActivityIndicator = 0;
    }

    public string Delete => Constants.Strings.Delete;

    public string Share => Constants.Strings.Share;

    public string OpenWithMicrosoftWord => Constants.Strings.OpenWithMicrosoftWord;

    /// <summary>
    /// Appends the folder in quotes and a closing period, so a folder named X produces the
    /// description followed by "X".
    /// </summary>
    public string EndUserResumeFolderDesc => Constants.Strings.EndUserResumeFolderDesc + " \"" + _enviromentService.GetEndUserResumeFolder() + "\".";

    public string ProfileImageNoteDesc => Constants.Strings.ProfileImageNoteDesc;
}
