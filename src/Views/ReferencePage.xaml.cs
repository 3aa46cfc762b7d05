using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class ReferencePage : ContentPage
{
    public ReferencePage(ReferenceViewModel viewModel)
    {
        // Builds the controls declared in the page's XAML, which then inherit the binding context
        // set next.
        InitializeComponent();
        BindingContext = viewModel;
        Title = Constants.Strings.Reference;
    }
}
