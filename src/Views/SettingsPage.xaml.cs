/*
 * Shows the settings screen, binding its XAML layout to the view model passed into the
 * constructor.
 */
using CommunityToolkit.Mvvm.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class SettingsPage : ContentPage
{
	public SettingsPage(SettingsViewModel viewModel)
	{
        // The view model is set before InitializeComponent, so the XAML bindings resolve against
        // it as the page builds.
        BindingContext = viewModel;
        InitializeComponent();
        Title = Strings.Setting;
	}
}
