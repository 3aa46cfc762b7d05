/*
 * Page code-behind that takes its view model through the constructor, binds the page to it, and
 * sets a constant title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewOtherSectionDetailEntryPage : ContentPage
{
	public AddNewOtherSectionDetailEntryPage(AddNewOtherSectionDetailEntryViewModel viewModel)
	{
		InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.AddNewEntry;
    }
}
