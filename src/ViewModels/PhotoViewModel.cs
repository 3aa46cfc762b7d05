/*
 * Lets the user pick or capture a photo for a profile and store it as a base64 string on the
 * profile record. Setting ProfileId loads the profile in the background and shows either its
 * stored image, decoded from base64, or a placeholder file. The pick and take commands check
 * permissions, copy the photo into the cache directory, remember that path in _localFilePath and
 * display it via Image. A non-empty path is what enables SaveCommand. Save reads the cached file,
 * encodes it and saves the profile, clearing the path on success or showing the error message on
 * failure.
 */
using System.Windows.Input;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.Utils;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace NetMauiDocxResumeCreator.ViewModels;

[QueryProperty("ProfileId", "ProfileId")]
public class PhotoViewModel : Base.ViewModelBase
{
    private readonly IBaseRepository<ProfileModel> _repository;
    private ProfileModel _profile;
    private int _profileId;
    /// <summary>
    /// Empty means no new photo is waiting; SaveCommand's canExecute reads only this.
    /// </summary>
    private string _localFilePath = string.Empty;
    private ImageSource _image;

    public PhotoViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository) : base(dialogService, navigationService)
    {
        _repository = repository;

        // Save writes into the _profile instance set by LoadProfile, so only ProfileImage changes
        // and the rest of the loaded record is saved back as loaded.
        SaveCommand = new Command(
            execute: () =>
            {
                Task.Run(async () =>
                {
                    var bytes = File.ReadAllBytes(_localFilePath);
                    var imageAsBase64 = Convert.ToBase64String(bytes);

                    _profile.ProfileImage = imageAsBase64;
                    await repository.SaveItemAsync(_profile);
                }).ContinueWith(t =>
                {
                    // A faulted task holds an AggregateException, so the message shown is that of
                    // its inner exception; on failure the path is kept, leaving Save enabled for
                    // another try.
                    if (t.IsFaulted)
                        MainThread.BeginInvokeOnMainThread(() => dialogService.DisplayAlert(Strings.Info, t.Exception.InnerException.Message, Strings.OK));
                    else
                        _localFilePath = string.Empty;
                    // After a successful save the path is empty, so this re-evaluation disables
                    // Save.
                    RefreshCanExecute();
                });
            },
            canExecute: () =>
            {
                return !string.IsNullOrEmpty(_localFilePath);
            });

        CancelCommand = new Command(
            execute: () =>
            {
                navigationService.PopAsync();
            });

        PickPhotoCommand = new Command(
            execute: async () =>
            {
                // Denied permission ends the command quietly.
                if (await PermissionsCheck.CheckAndRequestPhotosPermission() != PermissionStatus.Granted)
                    return;

                var result = await MediaPicker.Default.PickPhotoAsync();
                if (result != null)
                {
                    // The path is set before the copy; a photo with the same file name replaces
                    // the earlier cached copy, since File.Create overwrites.
                    _localFilePath = Path.Combine(FileSystem.CacheDirectory, result.FileName);

                    using Stream sourceStream = await result.OpenReadAsync();
                    using FileStream localFileStream = File.Create(_localFilePath);

                    await sourceStream.CopyToAsync(localFileStream);

                    // Setting Image after the copy completes makes the file whole before display,
                    // and the setter's refresh enables Save now that the path is set.
                    Image = ImageSource.FromFile(_localFilePath);
                }
            });

        TakePhotoCommand = new Command(
            execute: async () =>
            {
                // On devices without capture support the command does nothing.
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    if (await PermissionsCheck.CheckAndRequestCameraPermission() != PermissionStatus.Granted)
                        return;

                    // Capturing needs both camera and storage-write permission; either refusal
                    // stops here.
                    if (await PermissionsCheck.CheckAndRequestStorageWritePermission() != PermissionStatus.Granted)
                        return;

                    var result = await MediaPicker.Default.CapturePhotoAsync();
                    if (result != null)
                    {
                        _localFilePath = Path.Combine(FileSystem.CacheDirectory, result.FileName);

                        using Stream sourceStream = await result.OpenReadAsync();
                        using FileStream localFileStream = File.Create(_localFilePath);

                        await sourceStream.CopyToAsync(localFileStream);

                        Image = ImageSource.FromFile(_localFilePath);
                    }
                }
            });
    }

    public int ProfileId
    {
        get => _profileId;
        set
        {
            _profileId = value;
            LoadProfile();
        }
    }

    private void LoadProfile()
    {
        Task.Run(async () =>
        {
            return await _repository.GetItemAsync(_profileId);
        }).ContinueWith(t =>
        {
            _profile = t.Result;
            // A profile with no stored image shows the placeholder file.
            if (string.IsNullOrEmpty(_profile.ProfileImage))
            {
                Image = ImageSource.FromFile("photo.svg");
            }
            else
            {
                byte[] bytes = Convert.FromBase64String(_profile.ProfileImage);
                // The factory builds a fresh MemoryStream over the same decoded bytes each time
                // the image source opens it.
                Image = ImageSource.FromStream(() => new MemoryStream(bytes));
            }
        });
    }

    public ICommand SaveCommand { get; set; }
    public ICommand CancelCommand { get; set; }
    public ICommand TakePhotoCommand { get; set; }
    public ICommand PickPhotoCommand { get; set; }

    public ImageSource Image
    {
        get => _image;
        set
        {
            // Image changes go with changes to _localFilePath, so Save's availability is refreshed
            // here.
            SetProperty(ref _image, value);
            RefreshCanExecute();
        }
    }

    private void RefreshCanExecute()
    {
        // Callers include pool-thread continuations, so ChangeCanExecute, which raises
        // CanExecuteChanged for bound controls, is posted to the main thread.
        MainThread.BeginInvokeOnMainThread(() => ((Command)SaveCommand).ChangeCanExecute());
    }

    #region Page
    public string SignaturePage => "SignaturePage";
    #endregion Page

    #region Photo
    public string PickAPhoto => Strings.PickAPhoto;
    public string TakeAPhoto => Strings.TakeAPhoto;
    public string Cancel => Strings.Cancel;
    public string Save => Strings.Save;

    /// <summary>
    /// True on any OS whose major version is not 13, and false when it is 13.
    /// </summary>
    public bool IsAndroid13 => DeviceInfo.Version.Major != 13;
    #endregion Photo

}
