/*
 * Gives the help page two localized texts, a header and the steps, and has no behaviour of its
 * own.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

public class HelpViewModel : ViewModelBase
{
    public HelpViewModel(IDialogService dialogService, INavigationService navigationService) : base(dialogService, navigationService)
    {
    }

    public string Header => Strings.Header;
    public string Steps => Strings.Steps;
}
