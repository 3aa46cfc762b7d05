/*
 * Loads the page's XAML layout, then uses the passed-in view model for bindings and sets the page
 * title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditLanguagePage : ContentPage
{
	public EditLanguagePage(EditLanguageViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		Title = Strings.EditLanguage;
	}
}
