/*
 * Code-behind for the flyout header view; it only loads the view's markup.
 */
namespace NetMauiDocxResumeCreator.Controls;

public partial class FlyoutHeaderContent : ContentView
{
    public FlyoutHeaderContent()
    {
        InitializeComponent();
    }
}
