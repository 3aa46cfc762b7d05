/*
 * Builds the add-skill page, binding its XAML controls to the supplied view model and titling it
 * from Strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class AddNewSkillPage : ContentPage
{
    public AddNewSkillPage(AddNewSkillViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        Title = Strings.AddNewSkill;
    }
}
