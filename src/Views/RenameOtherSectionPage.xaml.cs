/*
 * Page that shows its XAML layout with the given view model as binding source and a title from the
 * string constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class RenameOtherSectionPage : ContentPage
{
	public RenameOtherSectionPage(RenameOtherSectionViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        Title = Strings.RenameOtherSection;
    }
}
