/*
 * Passes alert and prompt requests to the current Shell, so that view models can show dialogs
 * through an interface. Every call depends on Shell.Current being set.
 */
namespace NetMauiDocxResumeCreator.Services.Dialog;

public class DialogService : IDialogService
{
    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
    {
        return Shell.Current.DisplayAlert(title, message, accept, cancel);
    }

    public Task DisplayAlert(string title, string message, string cancel)
    {
        return Shell.Current.DisplayAlert(title, message, cancel);
    }

    /// <summary>
    /// A maxLength of -1 means no length limit. The returned task yields null when the user cancels
    /// the prompt.
    /// </summary>
    public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
    {
        return Shell.Current.DisplayPromptAsync(title, message, accept, cancel, placeholder, maxLength, keyboard, initialValue);
    }
}
