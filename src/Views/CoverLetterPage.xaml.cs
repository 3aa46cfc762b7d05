/*
 * Shows the cover letter page, binding its XAML to the view model passed in and titling it from
 * the Strings constants.
 */
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Constants;

namespace NetMauiDocxResumeCreator.Views
{
    public partial class CoverLetterPage : ContentPage 
    {
        public CoverLetterPage(CoverLetterViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            Title = Strings.CoverLetter;
        }
    }
}
