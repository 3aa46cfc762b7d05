/*
 * Page code-behind that builds its XAML layout, binds it to the supplied view model, and sets its
 * title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditProjectHistoryPage : ContentPage
{
	public EditProjectHistoryPage(EditProjectHistoryViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        Title = Strings.EditProjectHistory;
	}
}
