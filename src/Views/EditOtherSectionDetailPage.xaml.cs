/*
 * Page that builds its XAML-defined layout, binds to the view model passed into its constructor,
 * and sets a constant title.
 */
namespace NetMauiDocxResumeCreator.Views
{
    public partial class EditOtherSectionDetailPage : ContentPage
    {
        public EditOtherSectionDetailPage(ViewModels.EditOtherSectionDetailViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;
            Title = Constants.Strings.EditOtherSectionDetail;
        }
    }
}
