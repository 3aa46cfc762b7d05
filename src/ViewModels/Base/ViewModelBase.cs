/*
 * Shared base for view models. ObservableObject provides property change notification, and the
 * navigation service passed in is exposed to subclasses and bindings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;

namespace NetMauiDocxResumeCreator.ViewModels.Base;

public abstract class ViewModelBase : ObservableObject
{
    protected ViewModelBase(IDialogService dialogService, INavigationService navigationService)
    {
        NavigationService = navigationService;
    }

    public INavigationService NavigationService { get; }
}
