/*
 * Sets up the skill-editing page: the injected view model becomes the binding context, and the
 * title comes from Strings.EditSkill.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class EditSkillPage : ContentPage
{
    public EditSkillPage(EditSkillViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
        Title = Strings.EditSkill;
    }
}
