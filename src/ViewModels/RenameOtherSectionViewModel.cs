/*
 * Edits the name of one section record. Shell navigation assigns SectionId, and its setter loads
 * the section in the background and copies the section's name into Name. SaveCommand writes Name
 * back to the loaded section and saves it, and CancelCommand pops the page. The Save button's
 * enabled state is recomputed on the main thread whenever the name or the stored section changes.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("SectionId", "SectionId")]
public class RenameOtherSectionViewModel : ViewModelBase
{
    private readonly IBaseRepository<SectionModel> _repository;
    private SectionModel _section;
    private int _sectionId;
    public string _name;

    public RenameOtherSectionViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<SectionModel> repository)
        : base(dialogService, navigationService)
    {
        _repository = repository;
        // The save runs on a thread-pool thread. Once it finishes, the stored name equals _name,
        // so re-evaluating CanExecute disables the button.
        SaveCommand = new Command(() =>
        {
            Task.Run(async () =>
            {
                _section.Name = _name;
                await _repository.SaveItemAsync(_section);
            }).ContinueWith(t =>
            {
                RefreshCanExecute();
            });
        }, () =>
        {
            // Save is enabled only when a name is entered, the section has loaded and the name
            // differs from the stored one. The comparison is case-sensitive: with a stored name of
            // "Hobbies", typing "hobbies" enables Save but typing "Hobbies" does not.
            return !string.IsNullOrEmpty(_name) 
            && _section != null 
            && !_section.Name.Equals(_name);
        });
        CancelCommand = new Command(() =>
        {
            navigationService.PopAsync();
        });
    }

    public int SectionId
    {
        get => _sectionId;
        set
        {
            _sectionId = value;
            LoadSection();
        }
    }

    private void LoadSection()
    {
        Task.Run(async () => await _repository.GetItemAsync(_sectionId)).ContinueWith(t =>
        {
            _section = t.Result;
            // Goes through the Name setter, so the Save button's state is refreshed as soon as the
            // section arrives.
            Name = _section.Name;
        });
    }

    public string Name
    {
        get => _name;
        set
        {
            SetProperty(ref _name, value);
            RefreshCanExecute();
        }
    }

    public ICommand SaveCommand { get; set; }
    public ICommand CancelCommand { get; set; }

    private void RefreshCanExecute()
    {
        // Setters can run on background threads, as in LoadSection, so ChangeCanExecute is posted
        // to the main thread.
        MainThread.BeginInvokeOnMainThread(() => ((Command)SaveCommand).ChangeCanExecute());
    }

    public string Cancel => Constants.Strings.Cancel;

    public string Save => Constants.Strings.Save;

    public string SectionNameDesc => Constants.Strings.SectionNameDesc;

    public string EnterSectionNameDesc => Constants.Strings.EnterSectionNameDesc;
}
