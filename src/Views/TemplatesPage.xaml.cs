/*
 * Builds the page's XAML-defined controls, binds them to the injected TemplateViewModel, and sets
 * the title from Strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class TemplatesPage : ContentPage
{
	public TemplatesPage(TemplateViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		Title = Strings.Templates;
	}
}
