using DocumentFormat.OpenXml.Packaging;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Services;
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Views;

namespace NetMauiDocxResumeCreator.Tests;

public class ResumeTests
{
    [Fact]
    public void TemplatesAreListedAndOpenFillsTheSampleIntoWordOrOffersTheStore()
    {
        User.StartApp();
        var home = User.Page<HomeViewModel>();
        User.Tap(home.TapCommand, home.TemplatesPage);
        var templates = User.Page<TemplateViewModel>();
        Assert.Equal(new[] { "Single Column.docx", "Two Columns.docx" }, templates.TemplateFiles.Select(t => t.TemplateFileName));
        var cached = Path.Combine(FileSystem.CacheDirectory, "Two Columns.docx");

        User.Answer(true);
        User.Tap(templates.OpenCommand, "Two Columns.docx");
        User.WaitFor(() => !Phone.Opened.IsEmpty);
        Assert.Equal("market://details?id=" + Strings.MS_WORD_PACKAGE_NAME, Phone.Opened.Single());
        Assert.False(File.Exists(cached));

        Phone.InstalledApps.Add("ms-word");
        User.Tap(templates.OpenCommand, "Two Columns.docx");
        User.WaitFor(() => Phone.Opened.Contains(cached));
        Assert.Contains("Alex Morgan", Text(cached));
    }

    [Theory]
    [InlineData("Single Column.docx")]
    [InlineData("Two Columns.docx")]
    public void GenerateWritesResumeAndCoverLetterWithTheProfileThenOpensResumes(string template)
    {
        User.StartApp();
        var profile = Generate(template, "Mine", "Mine letter");

        User.WaitFor(() => Shell.Current.CurrentPage is ResumesPage);
        var resume = Text(Path.Combine(ResumeFolder, "Mine.docx"));
        Assert.All(new[] { profile.ContactInfo.Fullname, profile.WorkExperiences[0].CompanyName, Skills(profile)[0], profile.ReferenceList[0].FullName },
            value => Assert.Contains(value, resume));
        var letter = Text(Path.Combine(ResumeFolder, "Mine letter.docx"));
        Assert.Contains(profile.CoverLetter.AddressTo, letter);
        Assert.All(profile.CoverLetter.Body.Split('\n'), line => Assert.Contains(line, letter));
    }

    [Fact]
    public async Task ResumesListsGeneratedFilesAndOpensSharesAndDeletesThem()
    {
        User.StartApp();
        Generate("Single Column.docx", "Mine", "Letter");
        User.WaitFor(() => Shell.Current.CurrentPage is ResumesPage);
        await Shell.Current.GoToAsync("..");
        var home = User.Page<HomeViewModel>();
        User.Tap(home.TapCommand, home.ResumesPage);
        var resumes = User.Page<ResumeViewModel>();
        User.WaitFor(() => resumes.Resumes.Count == 2);
        Assert.Equal(new[] { "Letter.docx", "Mine.docx" }, resumes.Resumes.Select(r => r.FileName).Order());
        var mine = resumes.Resumes.Single(r => r.FileName == "Mine.docx");

        User.Answer(false);
        User.Tap(resumes.OpenCommand, mine);
        Assert.Contains(Strings.MsWordInstallationConfirmDesc, Phone.Dialogs);
        Phone.InstalledApps.Add("ms-word");
        User.Tap(resumes.OpenCommand, mine);
        User.Tap(resumes.ShareCommand, mine);
        User.WaitFor(() => !Phone.Opened.IsEmpty && !Phone.Shared.IsEmpty);
        Assert.Equal(mine.FilePath, Phone.Opened.Single());
        Assert.Equal(mine.FilePath, Phone.Shared.OfType<ShareFileRequest>().Single().File.FullPath);

        User.Answer(false);
        User.Tap(resumes.DeleteCommand, mine);
        Assert.True(File.Exists(mine.FilePath));
        User.Answer(true);
        User.Tap(resumes.DeleteCommand, mine);
        User.WaitFor(() => resumes.Resumes.Count == 1);
        Assert.False(File.Exists(mine.FilePath));
    }

    [Fact]
    public async Task SectionLeftOutByItsIncludeBoxDisappearsFromBothTemplateKinds()
    {
        User.StartApp();
        var home = User.Page<HomeViewModel>();
        User.Tap(home.TapCommand, home.ProfilesPage);
        var profiles = User.Page<ProfileViewModel>();
        User.WaitFor(() => !profiles.IsRunningActivityIndicator);
        User.Tap(profiles.EditCommand, new object[] { profiles.ProfileDetailPage, profiles.Profiles.Single() });
        foreach (var row in User.Page<ProfileDetailViewModel>().ProfileDetails.Where(d => d.Name == Strings.WorkExperience || d.Name == Strings.Skill))
            row.IsVisible = false;
        await Shell.Current.GoToAsync("..");

        foreach (var template in new[] { "Single Column.docx", "Two Columns.docx" })
        {
            var profile = Generate(template, template, null);
            User.WaitFor(() => Shell.Current.CurrentPage is ResumesPage);
            await Shell.Current.GoToAsync("..");

            var text = Text(Path.Combine(ResumeFolder, template));
            Assert.All(profile.WorkExperiences.Select(w => w.JobDescription).Concat(Skills(profile)).Append(Strings.EXPERIENCE).Append(Strings.SKILL_EX),
                value => Assert.DoesNotContain(value, text));
            Assert.All(new[] { profile.ContactInfo.Fullname, profile.ProjectList[0].ProjectTitle, profile.ReferenceList[0].FullName, Strings.REFERENCES },
                value => Assert.Contains(value, text));
        }
    }

    [Fact]
    public void ResumeNamePromptCancelWritesNothingAndAnExistingNameIsOverwrittenOnlyAfterYes()
    {
        User.StartApp();
        Generate("Single Column.docx", (object)null);
        User.WaitFor(() => Phone.Taps.IsEmpty && Phone.Dialogs.Contains(Strings.EnterResumeName));
        Assert.Empty(Directory.GetFiles(ResumeFolder));

        var mine = Path.Combine(ResumeFolder, "Mine.docx");
        File.WriteAllText(mine, "old");
        Generate("Single Column.docx", "Mine", false);
        User.WaitFor(() => Phone.Taps.IsEmpty && Phone.Dialogs.Contains(Strings.ResumeExistedDesc));
        Assert.Equal("old", File.ReadAllText(mine));

        var profile = Generate("Single Column.docx", "Mine", true, null);
        User.WaitFor(() => Shell.Current.CurrentPage is ResumesPage);
        Assert.Contains(profile.ContactInfo.Fullname, Text(mine));
        Assert.Equal(new[] { mine }, Directory.GetFiles(ResumeFolder));
    }

    // A profile made through Add new has no Skills, Languages, Interests or Achievements section until their pages are opened.
    [Fact]
    public async Task GenerateFromANewProfileWithNoSectionPageOpenedWritesResumeAndCoverLetter()
    {
        User.StartApp();
        var home = User.Page<HomeViewModel>();
        User.Tap(home.TapCommand, home.ProfilesPage);
        var profiles = User.Page<ProfileViewModel>();
        User.Tap(profiles.AddNewCommand, profiles.AddNewProfilePage);
        var add = User.Page<AddNewProfileViewModel>();
        (add.ProfileName, add.DesirePosition) = ("Bare Person", "Tester");
        User.Tap(add.SaveCommand);
        User.WaitFor(() => add.NextCommand.CanExecute(add.ProfileDetailPage));
        await Shell.Current.GoToAsync("..");

        foreach (var template in new[] { "Single Column.docx", "Two Columns.docx" })
        {
            ProfileModel bare = null;
            User.WaitFor(() => (bare = profiles.Profiles.SingleOrDefault(p => p.ProfileName == "Bare Person")) != null);
            User.Tap(profiles.GenerateCommand, bare);
            User.Answer(template, Path.GetFileNameWithoutExtension(template) + " letter");
            User.Tap(User.Page<TemplateViewModel>().SelectCommand, template);
            User.WaitFor(() => Shell.Current.CurrentPage is ResumesPage);
            await Shell.Current.GoToAsync("..");

            Assert.Contains(Strings.SKILL_EX, Text(Path.Combine(ResumeFolder, template)));
            Assert.True(File.Exists(Path.Combine(ResumeFolder, Path.GetFileNameWithoutExtension(template) + " letter.docx")));
        }
    }

    private static string ResumeFolder => IPlatformApplication.Current.Services.GetRequiredService<EnviromentService>().GetResumeDirectory();

    private static List<string> Skills(ProfileModel profile) => profile.SectionList.Single(s => s.Name == "Skills").EntryList.Select(e => e.Title).ToList();

    private static string Text(string docx)
    {
        using var document = WordprocessingDocument.Open(docx, false);
        return document.MainDocumentPart.Document.Body.InnerText;
    }

    // From Home (or the Profiles page): Generate with the sample profile, Select the template, answer the name prompts and alerts.
    private static ProfileModel Generate(string template, params object[] answers)
    {
        if (Shell.Current.CurrentPage is not ProfilesPage)
        {
            var home = User.Page<HomeViewModel>();
            User.Tap(home.TapCommand, home.ProfilesPage);
        }
        var profiles = User.Page<ProfileViewModel>();
        User.WaitFor(() => !profiles.IsRunningActivityIndicator);
        var profile = profiles.Profiles.Single();
        User.Tap(profiles.GenerateCommand, profile);
        var templates = User.Page<TemplateViewModel>();
        Assert.True(templates.IsGenerating);
        User.Answer(answers);
        User.Tap(templates.SelectCommand, template);
        return profile;
    }
}
