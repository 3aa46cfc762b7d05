/*
 * Keeps the screen awake or lets it sleep according to a toggle. The value is stored in
 * preferences under "KeepOnScreen" and applied to the device display each time it changes.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;

namespace NetMauiDocxResumeCreator.ViewModels;

public class SettingsViewModel : ViewModelBase
{
    bool isToggled;
    public bool IsToggled
    {
        get { return isToggled; }
        set
        {
            SetProperty(ref isToggled, value);
            UpdateReference(value);
            UpdateDeviceDisplay(value);
        }
    }

    public SettingsViewModel(IDialogService dialogService, INavigationService navigationService) : base(dialogService, navigationService)
    {
        // Assigning through the property applies the stored value to the display and writes it
        // back; the default is true when nothing is stored.
        IsToggled = Preferences.Default.Get("KeepOnScreen", true);
    }

    private void UpdateReference(bool value)
    {
        Preferences.Default.Set("KeepOnScreen", value);
    }
    
    private void UpdateDeviceDisplay(bool value)
    {
        DeviceDisplay.Current.KeepScreenOn = value;
    }

    public string KeepOnScreen => Constants.Strings.Keep_on_screen;
    public string CurrentLanguage => Constants.Strings.CurrentLanguage;
    /// <summary>
    /// Returns the same string as CurrentLanguage.
    /// </summary>
    public string CurrentSelectedLanguage => Constants.Strings.CurrentLanguage;
}
