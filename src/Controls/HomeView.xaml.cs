/*
 * Defines a reusable view with bindable title, description and icon properties, so pages can set
 * them directly or through data binding.
 */
using Microsoft.Maui.Controls;

namespace NetMauiDocxResumeCreator.Controls;

public partial class HomeView : ContentView
{
    public string HomeTitle
    {
        // The wrapper goes through GetValue and SetValue, so values set by bindings and values set
        // in code share one store.
        get => (string)GetValue(HomeTitleProperty);
        set => SetValue(HomeTitleProperty, value);
    }

    /// <summary>
    /// The default is string.Empty, so an unset title reads as empty rather than null.
    /// </summary>
    public static readonly BindableProperty HomeTitleProperty =
        BindableProperty.Create(nameof(HomeTitle), typeof(string), typeof(HomeView), string.Empty);

    public string HomeDescription
    {
        get => (string)GetValue(HomeDescriptionProperty);
        set => SetValue(HomeDescriptionProperty, value);
    }

    /// <summary>
    /// Same registration pattern as the title, with an empty-string default.
    /// </summary>
    public static readonly BindableProperty HomeDescriptionProperty =
        BindableProperty.Create(nameof(HomeDescription), typeof(string), typeof(HomeView), string.Empty);

    public ImageSource IconImageSource
    {
        get => (ImageSource)GetValue(IconImageSourceProperty);
        set => SetValue(IconImageSourceProperty, value);
    }

    /// <summary>
    /// No default value is given, so an unset icon reads as null.
    /// </summary>
    public static readonly BindableProperty IconImageSourceProperty =
        BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(HomeView));

    public HomeView()
	{
		InitializeComponent();
	}
}
