/*
 * Page for renaming a profile that shows its XAML layout bound to the given view model, titled
 * from the string constants.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class RenameProfilePage : ContentPage
{
	public RenameProfilePage(RenameProfileViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        Title = Strings.RenameProfile;
    }
}
