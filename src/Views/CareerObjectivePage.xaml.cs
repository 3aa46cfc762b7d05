/*
 * Career objective page bound to a constructor-supplied view model, titled from shared strings.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.ViewModels;

namespace NetMauiDocxResumeCreator.Views;

public partial class CareerObjectivePage : ContentPage
{
	public CareerObjectivePage(CareerObjectiveViewModel viewModel)
	{
		InitializeComponent();
        // Child elements built by InitializeComponent inherit this context.
        BindingContext = viewModel;

        Title = Strings.CareerObjective;
    }
}
