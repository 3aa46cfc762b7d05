/*
 * Shows the running app's version in the flyout footer when the view is created.
 */
using Microsoft.Maui.Controls;
using NetMauiDocxResumeCreator.Constants;
using static Microsoft.Maui.ApplicationModel.AppInfo;

namespace NetMauiDocxResumeCreator.Controls;

public partial class FlyoutFooterContent : ContentView
{
    public FlyoutFooterContent()
    {
        InitializeComponent();

        // The label text is a fixed prefix string followed by the installed app's version string.
        label.Text = $"{Strings.AppVersion} {Current.VersionString}";
    }
}
