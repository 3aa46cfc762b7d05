/*
 * Shows the signature screen, binding its XAML layout to the view model passed into the
 * constructor.
 */
using CommunityToolkit.Maui.Core;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class SignaturePage : ContentPage
{
	public SignaturePage(SignatureViewModel viewModel)
	{
		InitializeComponent();
        // The view model is set after InitializeComponent, so existing XAML bindings update to it
        // once assigned.
        BindingContext = viewModel;
        Title = Strings.Signature;
    }
}
