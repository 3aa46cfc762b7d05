/*
 * Page bound to a constructor-supplied view model, with its title taken from shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class BrowsePage : ContentPage
{
	public BrowsePage(BrowseViewModel viewModel)
	{
		InitializeComponent();
        BindingContext = viewModel;

        // Replaces any title set in XAML.
        Title = Strings.SelectOne;
	}
}
