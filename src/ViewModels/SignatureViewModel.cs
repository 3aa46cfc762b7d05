/*
 * Lets the user draw a signature, renders the strokes into image bytes and stores them as a Base64
 * string on a profile record. Navigation supplies ProfileId, whose setter loads the profile in the
 * background and shows any saved signature. Each finished stroke re-renders the whole drawing into
 * SignatureString, which enables SaveCommand. Saving writes that string to the profile and then
 * clears it. Background continuations change command state only through RefreshCanExecute.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using NetMauiDocxResumeCreator.Persistent;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using NetMauiDocxResumeCreator.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels
{
    /// <summary>
    /// Shell navigation assigns ProfileId from the query parameter of the same name, which starts
    /// LoadProfile.
    /// </summary>
    [QueryProperty(nameof(ProfileId), nameof(ProfileId))]
    public class SignatureViewModel : ViewModelBase
    {
        private readonly IBaseRepository<ProfileModel> _repository;
        private ProfileModel _profile;
        private ImageSource _gestureImageSource;
        public ObservableCollection<IDrawingLine> Lines { get; set; } = new();
        public SignatureViewModel(IDialogService dialogService, INavigationService navigationService, IBaseRepository<ProfileModel> repository) : base(dialogService,navigationService)
        {
            _repository = repository;

            SaveCommand = new Command(() =>
            {
                // Rendering and saving run on a thread-pool thread; the continuation below runs
                // whether that work succeeded or failed.
                Task.Run(async () =>
                {
                    var imageBuffer = await GetBytes();
                    _signatureString = Convert.ToBase64String(imageBuffer);
                    GestureImageSource = ImageSource.FromStream(() => new MemoryStream(imageBuffer));

                    
                    // _profile is set by LoadProfile, so saving relies on ProfileId having been
                    // supplied and loaded first.
                    _profile.SignatureImage = _signatureString;
                    await repository.SaveItemAsync(_profile);

                }).ContinueWith(t =>
                {
                    // On failure the alert shows the inner exception's message and the string is
                    // kept, so Save stays enabled for a retry. On success the string is cleared
                    // without going through the setter, and the refresh below then disables Save.
                    if (t.IsFaulted)
                        MainThread.BeginInvokeOnMainThread(() => dialogService.DisplayAlert(Constants.Strings.Info, t.Exception.InnerException.Message, Constants.Strings.OK));
                    else
                        _signatureString = String.Empty;
                    RefreshCanExecute();
                });
            },()=> string.IsNullOrEmpty(_signatureString) == false);


            CancelCommand = new Command(() =>
            {
                navigationService.PopAsync();
            });

            DrawingLineCompletedCommand = new Command<IDrawingLine>(async (line) =>
            {
                // Re-renders every line, not just the new one, so SignatureString always holds the
                // full drawing.
                var imageBuffer = await GetBytes();
                SignatureString = Convert.ToBase64String(imageBuffer);

            });

            ClearCommand = new Command(() =>
            {
                Lines.Clear();
                SignatureString = String.Empty;
            });
        }

        private async Task<byte[]> GetBytes()
        {
            // Renders at the fixed Width by Height of 300 by 200 on a white background.
            using var imageStream = await DrawingView.GetImageStream(Lines, new Size(Width, Height), Colors.White);
            byte[] imageBuffer;
            using (var ms = new MemoryStream())
            {
                // Copies the rendered stream into memory to get a byte array that can be
                // Base64-encoded and reused for the preview.
                imageStream.CopyTo(ms);
                imageBuffer = ms.ToArray();
            }

            return imageBuffer;
        }
        private string _signatureString = String.Empty;
        public string SignatureString
        {
            get => _signatureString;
            set
            {
                _signatureString = value;
                RefreshCanExecute();
            }
        }
        public ImageSource GestureImageSource
        {
            get => _gestureImageSource;
            set
            {

                SetProperty(ref _gestureImageSource, value);
                RefreshCanExecute();
            }
        }
        double _width = 300;
        double _height = 200;
        public double Width => _width;
        public double Height => _height;

        private int _profileId;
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
            // Fetches the profile off the UI thread. The continuation keeps it for SaveCommand
            // and, if a signature is stored, decodes the Base64 text into a preview image.
            Task.Run<ProfileModel>(async () =>
            {
                return await _repository.GetItemAsync(_profileId);
            }).ContinueWith(t =>
            {
                _profile = t.Result;
                if(string.IsNullOrEmpty(_profile.SignatureImage) == false)
                {
                    var imageBytes = Convert.FromBase64String(_profile.SignatureImage);
                    // The factory opens a new stream over the same bytes on each call, so the
                    // image can be read more than once.
                    GestureImageSource = ImageSource.FromStream(()=>new MemoryStream(imageBytes));
                }
            });
        }
        public ICommand ClearCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public ICommand DrawingLineCompletedCommand { get; set; }
        public string CoverletterPage => "CoverLetterPage";

        /// <summary>
        /// Posts to the main thread because it is called from background continuations.
        /// </summary>
        private void RefreshCanExecute() => MainThread.BeginInvokeOnMainThread(() => ((Command)SaveCommand).ChangeCanExecute());

        public string SignHere => Constants.Strings.SignHere;
        public string CurrentSignature => Constants.Strings.CurrentSignature;
        public string Cancel => Constants.Strings.Cancel;
        public string Save => Constants.Strings.Save;
        public string Clear => Constants.Strings.Clear;
    }
}
