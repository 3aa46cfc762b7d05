/*
 * Provides a fixed menu of resume parts for one profile and opens the chosen part's page with the
 * profile id. The menu is built once in the constructor. ProfileId, set from the navigation query,
 * only stores the id and reloads nothing. NavigateCommand reads the tapped item's Route and passes
 * the current _profileId, so a tap before the id arrives sends 0.
 */
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Models;
using NetMauiDocxResumeCreator.Services.Dialog;
using NetMauiDocxResumeCreator.Services.Navigation;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NetMauiDocxResumeCreator.ViewModels;

/// <summary>
/// Shell fills ProfileId from the "ProfileId" query parameter.
/// </summary>
[QueryProperty("ProfileId", "ProfileId")]
public class ProfileDetailViewModel : Base.ViewModelBase
{
    int _profileId;

    /// <summary>
    /// Items appear in the order they are added in CreateProfileDetailCollection.
    /// </summary>
    public ObservableCollection<ProfileDetailModel> ProfileDetails { get; private set; } = new();

    public ProfileDetailViewModel(IDialogService dialogService, INavigationService navigationService) : base(dialogService, navigationService)
    {
        // Runs before the commands exist and before ProfileId can be set, so the list is already
        // in place when the view binds.
        CreateProfileDetailCollection();

        // The "ProfileId" key matches the QueryProperty name on LanguageViewModel,
        // OtherSectionViewModel and PhotoViewModel, which start loading once they receive it.
        NavigateCommand = new Command<ProfileDetailModel>(async (parameter) =>
        {
            await NavigationService.NavigateToAsync(parameter.Route, new Dictionary<string, object>()
            {
                { "ProfileId", _profileId },
            });
        });
    }

    public string TemplateCustomDesc => Strings.TemplateCustomDesc;

    public ICommand NavigateCommand { get; set; }

    /// <summary>
    /// Unlike the other view models, setting this triggers no loading.
    /// </summary>
    public int ProfileId { get => _profileId; set => _profileId = value; }
    
    private void CreateProfileDetailCollection()
    {
        // Returns early when items exist, so a second call adds no duplicates; from the
        // constructor the list is always empty.
        if (ProfileDetails.Count != 0)
            return;

        // IsCheckable is false for six items (contact information, career objective, education,
        // photo, signature, cover letter) and true for the other nine.
        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.ContactInformation,
            ImageUrl = "contact_phone.png",
            Route = "ContactInformationPage",
            IsCheckable = false
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.CareerObjective,
            ImageUrl = "career_objectives.png",
            Route = "CareerObjectivePage",
            IsCheckable = false
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Education,
            ImageUrl = "education.png",
            Route = "EducationPage",
            IsCheckable = false
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.WorkExperience,
            ImageUrl = "work_experience.png",
            Route = "WorkExperiencePage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.ProjectHistory,
            ImageUrl = "project_history.png",
            Route = "ProjectHistoryPage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Skill,
            ImageUrl = "Skill.png",
            Route = "SkillPage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Language,
            ImageUrl = "language.png",
            Route = "LanguagePage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Interest,
            ImageUrl = "interest.png",
            Route = "InterestPage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Achievement,
            ImageUrl = "achievement.png",
            Route = "AchievementPage",
            IsCheckable = true
        });

        // OtherSectionViewModel filters out sections named Skills, Languages, Interests and
        // Achievements, which each have their own item in this menu.
        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.OtherSections,
            ImageUrl = "more.png",
            Route = "OtherSectionPage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Reference,
            ImageUrl = "reference.png",
            Route = "ReferencePage",
            IsCheckable = true
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Declaration,
            ImageUrl = "declaration.png",
            Route = "DeclarationPage",
            IsCheckable = true
        });

        // PhotoPage receives the profile id here and uses it to load and save the profile image.
        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Photo,
            ImageUrl = "camera.png",
            Route = "PhotoPage",
            IsCheckable = false
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.Signature,
            ImageUrl = "signature.png",
            Route = "SignaturePage",
            IsCheckable = false
        });

        ProfileDetails.Add(new ProfileDetailModel()
        {
            Name = Strings.CoverLetter,
            ImageUrl = "cover_letter.png",
            Route = "CoverLetterPage",
            IsCheckable = false
        });
    }
}
