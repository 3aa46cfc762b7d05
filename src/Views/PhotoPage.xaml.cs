/*
 * Builds the photo page, loading its XAML layout and binding it to the given photo view model.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class PhotoPage : ContentPage
{
	public PhotoPage(PhotoViewModel viewModel)
	{
		InitializeComponent();
		
		BindingContext = viewModel;
		Title = Strings.Photo;
	}
}
