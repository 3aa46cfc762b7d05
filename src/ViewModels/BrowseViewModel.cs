/*
 * Shows sample texts from a bundled file and hands the tapped one back to the page that opened
 * this one. Navigation sets BrowseFileId from the query. That one value picks both the packaged
 * file and the message name, and it starts a background load that splits the file into items.
 * Tapping an item pops this page, then broadcasts the text over MessagingCenter with this view
 * model as sender, so the opening page must subscribe to the matching message.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty(nameof(BrowseFileId), nameof(BrowseFileId))]
public class BrowseViewModel : ViewModelBase
{
    private string _browseFileId;

    public ObservableCollection<string> Items { get; private set; } = new();

    public BrowseViewModel(IDialogService dialogService, INavigationService navigationService) : base(dialogService, navigationService)
    {
        NavigateCommand = new Command<string>(async (text) =>
        {
            await NavigationService.PopAsync();
            // The message goes out only after the pop has finished, so the receiving page is
            // already back on top when it updates.
            MessagingCenter.Send(this, SelectionMessage, text);
        });
    }

    public ICommand NavigateCommand { get; set; }

    public string BrowseFileId
    {
        get => _browseFileId;
        set
        {
            _browseFileId = value;
            LoadItems();
        }
    }

    /// <summary>
    /// Any other id, including null, falls through to the declaration file.
    /// </summary>
    private string FileName => _browseFileId switch
    {
        "CareerObjectivePage" => Strings.ObjectiveFileName,
        "CoverLetterPage" => Strings.CoverletterFileName,
        _ => Strings.DeclarationFileName,
    };

    private string SelectionMessage => _browseFileId switch
    {
        "CareerObjectivePage" => "CareerObjectiveSelection",
        "CoverLetterPage" => "CoverLetterSelection",
        _ => "DeclarationSelection",
    };

    private void LoadItems()
    {
        Task.Run(async () =>
        {
            using var stream = await FileSystem.OpenAppPackageFileAsync(FileName);
            using var reader = new StreamReader(stream);

            var samples = new List<string>();
            var lines = new List<string>();
            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                // A line holding only "---", with surrounding whitespace allowed, closes one
                // sample and is not kept itself. For example, "A", "---", "B" gives ["A", "B"].
                if (line.Trim() == "---")
                {
                    samples.Add(string.Join(Environment.NewLine, lines).Trim());
                    lines.Clear();
                }
                else
                {
                    lines.Add(line);
                }
            }
            // The text after the last marker becomes the final sample. Blank samples, from
            // leading, trailing or doubled markers, are then dropped.
            samples.Add(string.Join(Environment.NewLine, lines).Trim());

            return samples.Where(x => x.Length > 0).ToList();
        }).ContinueWith(t =>
        {
            var samples = t.Result;
            // Items is bound to the view, so it is refilled on the main thread and not on the pool
            // thread that read the file.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Items.Clear();
                foreach (var item in samples)
                {
                    Items.Add(item);
                }
            });
        });
    }
}
