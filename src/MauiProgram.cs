using CommunityToolkit.Maui;
using Microsoft.Maui.LifecycleEvents;

#if ANDROID
using AndroidX.AppCompat.App;
using Android.App;
using Android.Content.PM;
using Android.OS;
#endif

namespace NetMauiDocxResumeCreator
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>()
                .UseMauiCommunityToolkit()
                .ConfigureFonts(fonts =>
                {

                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");

                }).RegisterAppServices()
                .RegisterViewModels()
                .RegisterViews();
            return builder.Build();
        }

        public static MauiAppBuilder RegisterAppServices(this MauiAppBuilder mauiAppBuilder)
        {
            mauiAppBuilder.Services.AddLocalization();
            mauiAppBuilder.Services.AddLogging();

            // app services
            mauiAppBuilder.Services.AddTransient<Services.Navigation.INavigationService, Services.Navigation.MauiNavigationService>();
            mauiAppBuilder.Services.AddTransient<Services.Dialog.IDialogService, Services.Dialog.DialogService>();
            mauiAppBuilder.Services.AddTransient<Services.Storage.IProfileStorageService, Services.Storage.ProfileStorageService>();
            mauiAppBuilder.Services.AddTransient<Services.Storage.IXmlStorageService, Services.Storage.XmlStorageService>();
            mauiAppBuilder.Services.AddTransient<Services.IResumeGenerationService, Services.ResumeGenerationService>();
            mauiAppBuilder.Services.AddTransient<Services.WordOpeningService>();
            mauiAppBuilder.Services.AddTransient<Services.EnviromentService>();
            mauiAppBuilder.Services.AddTransient<Services.IResumeCommonService,Services.ResumeCommonService>();
            mauiAppBuilder.Services.AddTransient<Services.ITemplateService,Services.TemplateService>();
            //Repository

            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.ContactInformationModel>, Persistent.BaseRepository<Persistent.Entities.ContactInformationModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.CoverLetterModel>, Persistent.BaseRepository<Persistent.Entities.CoverLetterModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.EducationModel>, Persistent.BaseRepository<Persistent.Entities.EducationModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.EntryModel>, Persistent.BaseRepository<Persistent.Entities.EntryModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.ProfileModel>, Persistent.BaseRepository<Persistent.Entities.ProfileModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.ProjectModel>, Persistent.BaseRepository<Persistent.Entities.ProjectModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.EducationModel>, Persistent.BaseRepository<Persistent.Entities.EducationModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.SectionModel>, Persistent.BaseRepository<Persistent.Entities.SectionModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.WorkExperienceModel>, Persistent.BaseRepository<Persistent.Entities.WorkExperienceModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.ReferenceModel>, Persistent.BaseRepository<Persistent.Entities.ReferenceModel>>();
            mauiAppBuilder.Services.AddTransient<Persistent.IBaseRepository<Persistent.Entities.CoverLetterModel>, Persistent.BaseRepository<Persistent.Entities.CoverLetterModel>>();
            return mauiAppBuilder;
        }

        public static MauiAppBuilder RegisterViewModels(this MauiAppBuilder mauiAppBuilder)
        {
            mauiAppBuilder.Services.AddSingleton<ViewModels.HomeViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.HelpViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.SettingsViewModel>();
            mauiAppBuilder.Services.AddSingleton<ViewModels.ProfileViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.CloneProfileViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.RenameProfileViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewProfileViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.TemplateViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.ResumeViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.ProfileDetailViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.ContactInformationViewModel>();

            mauiAppBuilder.Services.AddSingleton<ViewModels.CareerObjectiveViewModel>();
            

            mauiAppBuilder.Services.AddTransient<ViewModels.WorkExperienceViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditWorkExperienceViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewWorkExperienceViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.ProjectHistoryViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditProjectHistoryViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewProjectHistoryViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.EducationViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditEducationViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewEducationViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.SkillViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditSkillViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewSkillViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.LanguageViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditLanguageViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewLanguageViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.InterestViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditInterestViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewInterestViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.AchievementViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditAchievementViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewAchievementViewModel>();

            mauiAppBuilder.Services.AddTransient<ViewModels.OtherSectionViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.RenameOtherSectionViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewOtherSectionViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditOtherSectionDetailViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewOtherSectionDetailEntryViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditOtherSectionDetailEntryViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.ReferenceViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.AddNewReferenceViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.EditReferenceViewModel>();

            mauiAppBuilder.Services.AddSingleton<ViewModels.DeclarationViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.PhotoViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.SignatureViewModel>();
            mauiAppBuilder.Services.AddSingleton<ViewModels.CoverLetterViewModel>();
            mauiAppBuilder.Services.AddTransient<ViewModels.BrowseViewModel>();
            return mauiAppBuilder;
        }

        public static MauiAppBuilder RegisterViews(this MauiAppBuilder mauiAppBuilder)
        {
            mauiAppBuilder.Services.AddTransient<Views.HelpPage>();
            mauiAppBuilder.Services.AddTransient<Views.HomePage>();
            mauiAppBuilder.Services.AddTransient<Views.SettingsPage>();
            mauiAppBuilder.Services.AddTransient<Views.ProfilesPage>();
            mauiAppBuilder.Services.AddTransient<Views.ResumesPage>();
            mauiAppBuilder.Services.AddTransient<Views.TemplatesPage>();
            mauiAppBuilder.Services.AddTransient<Views.CloneProfilePage>();
            mauiAppBuilder.Services.AddTransient<Views.RenameProfilePage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewProfilePage>();

            mauiAppBuilder.Services.AddTransient<Views.ProfileDetailPage>();
            mauiAppBuilder.Services.AddTransient<Views.ContactInformationPage>();
            
            mauiAppBuilder.Services.AddTransient<Views.CareerObjectivePage>();

            mauiAppBuilder.Services.AddTransient<Views.WorkExperiencePage>();
            mauiAppBuilder.Services.AddTransient<Views.EditWorkExperiencePage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewWorkExperiencePage>();

            mauiAppBuilder.Services.AddTransient<Views.ProjectHistoryPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditProjectHistoryPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewProjectHistoryPage>();

            mauiAppBuilder.Services.AddTransient<Views.EducationPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditEducationPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewEducationPage>();

            mauiAppBuilder.Services.AddTransient<Views.SkillPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditSkillPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewSkillPage>();

            mauiAppBuilder.Services.AddTransient<Views.LanguagePage>();
            mauiAppBuilder.Services.AddTransient<Views.EditLanguagePage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewLanguagePage>();

            mauiAppBuilder.Services.AddTransient<Views.InterestPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditInterestPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewInterestPage>();

            mauiAppBuilder.Services.AddTransient<Views.AchievementPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditAchievementPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewAchievementPage>();

            mauiAppBuilder.Services.AddTransient<Views.OtherSectionPage>();
            mauiAppBuilder.Services.AddTransient<Views.RenameOtherSectionPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewOtherSectionPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditOtherSectionDetailPage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewOtherSectionDetailEntryPage>();
            mauiAppBuilder.Services.AddTransient<Views.EditOtherSectionDetailEntryPage>();
            mauiAppBuilder.Services.AddTransient<Views.ReferencePage>();
            mauiAppBuilder.Services.AddTransient<Views.AddNewReferencePage>();
            mauiAppBuilder.Services.AddTransient<Views.EditReferencePage>();

            mauiAppBuilder.Services.AddTransient<Views.DeclarationPage>();
            mauiAppBuilder.Services.AddTransient<Views.PhotoPage>();
            mauiAppBuilder.Services.AddTransient<Views.SignaturePage>();
            mauiAppBuilder.Services.AddTransient<Views.CoverLetterPage>();
            mauiAppBuilder.Services.AddTransient<Views.BrowsePage>();

            return mauiAppBuilder;

        }

    }

#if ANDROID
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Services.WordOpeningService.Initialize(this);
        }
    }
#endif
}
