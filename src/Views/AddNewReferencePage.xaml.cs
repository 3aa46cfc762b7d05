/*
 * Page for adding a reference; it receives its view model through the constructor and binds its
 * XAML to it.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewReferencePage : ContentPage
{
    #region Constructors
    public AddNewReferencePage(AddNewReferenceViewModel viewModel)
	{
		InitializeComponent();
		// XAML bindings resolve against this injected view model.
		BindingContext = viewModel;
        Title = Strings.AddNewReference;
    }
    #endregion
}
