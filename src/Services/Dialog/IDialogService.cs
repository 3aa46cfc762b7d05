/*
 * Dialog contract: a two-button alert that returns the user's choice, a one-button alert, and a
 * text prompt that returns the entered string.
 */
namespace NetMauiDocxResumeCreator.Services.Dialog;

public interface IDialogService
{
    Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

    Task DisplayAlert(string title, string message, string cancel);

    Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, int maxLength = -1, Keyboard keyboard = null, string initialValue = "");
}
