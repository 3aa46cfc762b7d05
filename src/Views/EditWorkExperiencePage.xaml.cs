/*
 * Page that receives its view model through the constructor, binds to it, and sets a fixed title.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditWorkExperiencePage : ContentPage
{
    public EditWorkExperiencePage(EditWorkExperienceViewModel viewModel)
    {
        // Builds the XAML-declared controls first, so the binding context set next passes down to
        // them.
        InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.EditWorkExperience;
    }
}
