/*
 * Tests of the profile workflows. Each drives the app through its view models, with Phone
 * supplying dialog answers and picked files, and then checks the stored rows. They cover listing,
 * adding, cloning, renaming, deleting, sharing and importing profiles; opening every section of a
 * profile's detail page; and saving contact information and a career objective. OpenProfiles
 * starts each test, and a first start holds one profile named Sample. The helpers at the end open
 * a section, write a pickable renamed copy of the sample file, count rows, and reduce a profile
 * tree to JSON without row ids so copies can be compared with their source.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.ViewModels;
using NetMauiDocxResumeCreator.Views;

namespace NetMauiDocxResumeCreator.Tests;

public class ProfileTests
{
    [Fact]
    public async Task ProfilesListShowsEveryStoredProfileWithItsChildren()
    {
        // The data folder is kept so the restart below reads the inserted profile back from the
        // same storage.
        var dataFolder = User.StartApp();
        var second = new ProfileModel { ProfileName = "Second", DesirePosition = "Tester" };
        second.WorkExperiences.Add(new WorkExperienceModel { CompanyName = "Acme" });
        second.SectionList.Add(new SectionModel { Name = "Skills", EntryList = { new EntryModel { Title = "C#" } } });
        // The profile is stored together with its work experience, its section and that section's
        // entry.
        await User.Repository<ProfileModel>().InsertWithChildrenAsync(second);

        // Restarting makes the list come fresh from storage, and it must show both profiles.
        var (profiles, _) = OpenProfiles(2, dataFolder);

        var sample = profiles.Profiles.Single(p => p.ProfileName == "Sample");
        Assert.NotEmpty(sample.WorkExperiences);
        // The shipped sample has work experiences and a Languages section with entries, so loading
        // the list must bring its children along.
        Assert.NotEmpty(sample.SectionList.Single(s => s.Name == "Languages").EntryList);
        var listed = profiles.Profiles.Single(p => p.ProfileName == "Second");
        Assert.Equal("Acme", listed.WorkExperiences.Single().CompanyName);
        Assert.Equal("C#", listed.SectionList.Single().EntryList.Single().Title);

        // Back on the list after a clone or a rename, it is loaded again.
        User.Tap(profiles.CloneCommand, new object[] { profiles.CloneProfilePage, listed });
        // The clone page loads the source profile in the background; its desired position appears
        // once that load is done.
        var clone = User.Page<CloneProfileViewModel>();
        User.WaitFor(() => clone.DesirePosition == "Tester");
        clone.ProfileName = "Copy";
        User.Tap(clone.OKCommand);
        // Both conditions are polled together, because the return to the list and the list's
        // reload finish separately.
        User.WaitFor(() => Shell.Current.CurrentPage is ProfilesPage && profiles.Profiles.Any(p => p.ProfileName == "Copy"));

        User.Tap(profiles.RenameCommand, new object[] { profiles.RenameProfilePage, listed });
        var rename = User.Page<RenameProfileViewModel>();
        User.WaitFor(() => rename.ProfileName == "Second");
        rename.ProfileName = "Renamed";
        User.Tap(rename.SaveCommand);
        // The test waits until the new name is stored, then goes back itself, and only then
        // expects the reloaded list to show it.
        User.WaitFor(() => User.Repository<ProfileModel>().GetItemAsync(listed.Id).Result.ProfileName == "Renamed");
        await Shell.Current.GoToAsync("..");
        User.WaitFor(() => profiles.Profiles.Any(p => p.ProfileName == "Renamed"));
    }

    [Fact]
    public async Task AddProfileSavesItAndNextOpensItsDetail()
    {
        var (profiles, _) = OpenProfiles();
        User.Tap(profiles.AddNewCommand, profiles.AddNewProfilePage);
        var add = User.Page<AddNewProfileViewModel>();

        add.DesirePosition = "Tester";
        // Save stays disabled while ProfileName is empty, even though the position is filled in.
        Assert.False(add.SaveCommand.CanExecute(null));
        add.ProfileName = "Mine";
        User.Tap(add.SaveCommand);
        // Next becomes possible only once the save has stored the profile.
        User.WaitFor(() => add.NextCommand.CanExecute(add.ProfileDetailPage));
        User.Tap(add.NextCommand, add.ProfileDetailPage);

        var stored = Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync(p => p.ProfileName == "Mine"));
        Assert.Equal("Tester", stored.DesirePosition);
        Assert.IsType<ProfileDetailPage>(Shell.Current.CurrentPage);
        // The detail page receives the new profile's database id.
        Assert.Equal(stored.Id, User.Page<ProfileDetailViewModel>().ProfileId);
    }

    [Fact]
    public async Task CloneCopiesTheProfileWithAllChildrenUnderTheNewName()
    {
        var (profiles, sample) = OpenProfiles();
        // The snapshot is taken before cloning, so any change the clone makes to the source is
        // caught as well.
        var before = Tree(sample);
        User.Tap(profiles.CloneCommand, new object[] { profiles.CloneProfilePage, sample });
        var clone = User.Page<CloneProfileViewModel>();
        User.WaitFor(() => clone.DesirePosition == sample.DesirePosition);
        Assert.Equal(Strings.CloneHyphen + "Sample", clone.ProfileName);

        clone.ProfileName = "Copy";
        User.Tap(clone.OKCommand);
        User.WaitFor(() => Shell.Current.CurrentPage is ProfilesPage);

        var stored = await User.Repository<ProfileModel>().GetAllWithChildrenAsync();
        Assert.Equal(2, stored.Count);
        var copy = stored.Single(p => p.ProfileName == "Copy");
        // The names are made equal so that only the remaining fields and all children are
        // compared; Tree already drops the ids.
        copy.ProfileName = sample.ProfileName;
        Assert.Equal(before, Tree(copy));
        // The source profile must come out of the clone unchanged.
        Assert.Equal(before, Tree(stored.Single(p => p.Id == sample.Id)));
    }

    [Fact]
    public async Task RenameChangesNameAndDesiredPosition()
    {
        var (profiles, sample) = OpenProfiles();
        User.Tap(profiles.RenameCommand, new object[] { profiles.RenameProfilePage, sample });
        var rename = User.Page<RenameProfileViewModel>();
        // Waiting for the loaded position keeps the page's own load from overwriting the edits
        // below.
        User.WaitFor(() => rename.DesirePosition == sample.DesirePosition);

        rename.ProfileName = "Renamed";
        rename.DesirePosition = "Architect";
        User.Tap(rename.SaveCommand);

        var repository = User.Repository<ProfileModel>();
        User.WaitFor(() => repository.GetItemAsync(sample.Id).Result.ProfileName == "Renamed");
        // Both fields are saved by the one tap, so once the name is stored the position is checked
        // directly.
        Assert.Equal("Architect", (await repository.GetItemAsync(sample.Id)).DesirePosition);
    }

    [Fact]
    public async Task DeleteAnsweredYesRemovesTheProfileWithItsChildren()
    {
        var (profiles, sample) = OpenProfiles();

        // The Yes is queued before the tap, so it is there when the confirmation dialog asks.
        User.Answer(true);
        User.Tap(profiles.DeleteCommand, sample);
        User.WaitFor(() => profiles.Profiles.Count == 0);

        // new int[9] is nine zeros: every listed table must be empty, which shows the delete
        // reached all child tables and not only the profile row.
        Assert.Equal(new int[9], new[]
        {
            await Rows<ProfileModel>(), await Rows<ContactInformationModel>(), await Rows<CoverLetterModel>(), await Rows<EducationModel>(),
            await Rows<WorkExperienceModel>(), await Rows<ProjectModel>(), await Rows<ReferenceModel>(), await Rows<SectionModel>(),
            await Rows<EntryModel>(),
        });
    }

    [Fact]
    public void ShareWritesTheProfileJsonToTheCacheAndSharesIt()
    {
        var (profiles, sample) = OpenProfiles();

        User.Tap(profiles.ShareCommand, sample);

        var path = Path.Combine(FileSystem.Current.CacheDirectory, "Sample.json");
        // Single() also checks that exactly one file share was requested.
        User.WaitFor(() => Phone.Shared.OfType<ShareFileRequest>().Single().File.FullPath == path);
        // The shared file holds JSON whose ProfileName is the profile's name.
        Assert.Equal("Sample", JsonNode.Parse(File.ReadAllText(path))["ProfileName"].GetValue<string>());
    }

    [Fact]
    public async Task ImportStoresThePickedJsonProfileWithItsChildren()
    {
        var (profiles, sample) = OpenProfiles();
        // The picked file is the shipped sample renamed to Friend, so its tree should equal
        // Sample's apart from the name.
        var picked = WriteSampleAs("Friend.json");

        // The file is queued before the tap, because the import takes the next picked file from
        // Phone.
        Phone.PickedFiles.Enqueue(picked);
        User.Tap(profiles.ImportCommand);

        User.WaitFor(() => profiles.Profiles.Any(p => p.ProfileName == "Friend"));
        var friend = Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync(p => p.ProfileName == "Friend"));
        friend.ProfileName = sample.ProfileName;
        Assert.Equal(Tree(sample), Tree(friend));
    }

    [Fact]
    public async Task ProfileDetailOpensEachSectionForTheProfileAndSavesItsIncludeBox()
    {
        var (profiles, sample) = OpenProfiles();
        User.Tap(profiles.EditCommand, new object[] { profiles.ProfileDetailPage, sample });
        var detail = User.Page<ProfileDetailViewModel>();

        // The test goes into each section and back again; checkable sections get their include box
        // cleared on the way out.
        foreach (var section in detail.ProfileDetails)
        {
            User.Tap(detail.NavigateCommand, section);
            var page = Shell.Current.CurrentPage;
            // Each entry's Route must equal the class name of the page it opens.
            Assert.Equal(section.Route, page.GetType().Name);
            // The view model types differ from page to page, so reflection reads ProfileId, which
            // must be the sample's id on every one.
            Assert.Equal(sample.Id, page.BindingContext.GetType().GetProperty("ProfileId").GetValue(page.BindingContext));
            await Shell.Current.GoToAsync("..");
            if (section.IsCheckable)
                section.IsVisible = false;
        }

        // the names ResumeCommonService reads to leave a section out of a generated résumé
        var readByGeneration = new[] { Strings.WorkExperience, Strings.ProjectHistory, Strings.Skill, Strings.Language, Strings.Interest,
                                       Strings.Achievement, Strings.OtherSections, Strings.Reference, Strings.Declaration };
        // The default passed is true, so the check passes only if each name was really stored as
        // false.
        Assert.All(readByGeneration, name => Assert.False(Preferences.Default.Get(name, true)));
    }

    [Fact]
    public async Task ContactInformationSaveIsStoredOnTheProfile()
    {
        var (profiles, sample) = OpenProfiles();
        var contact = OpenSection<ContactInformationViewModel>(profiles, sample, "ContactInformationPage");
        // A set DateOfBirth shows the page has finished loading the stored contact, so the edits
        // below are not overwritten.
        User.WaitFor(() => contact.DateOfBirth != default);

        contact.Fullname = "Sam Lee";
        contact.Email = "sam@example.com";
        contact.Phone = "555 0100";
        contact.Address = "1 Main St";
        contact.DateOfBirth = new DateTime(1990, 5, 17);
        contact.MaritalStatus = true;
        User.Tap(contact.SaveCommand);

        var repository = User.Repository<ContactInformationModel>();
        User.WaitFor(() => repository.GetAllWithChildrenAsync(c => c.ProfileId == sample.Id).Result.Single().Fullname == "Sam Lee");
        var stored = (await repository.GetAllWithChildrenAsync(c => c.ProfileId == sample.Id)).Single();
        // The date is stored as text in MM/dd/yyyy form, so 17 May 1990 becomes "05/17/1990".
        Assert.Equal(("sam@example.com", "555 0100", "1 Main St", "05/17/1990", true),
                     (stored.Email, stored.Phone, stored.Address, stored.DateOfBirth, stored.MaritalStatus));
    }

    [Fact]
    public void CareerObjectiveBrowsePickFillsTheEditorAndSaveStoresIt()
    {
        var (profiles, sample) = OpenProfiles();
        var objective = OpenSection<CareerObjectiveViewModel>(profiles, sample, "CareerObjectivePage");
        // The test waits for the page to show the profile's stored objective before browsing.
        User.WaitFor(() => objective.CareerObjectives == sample.CareerObjectives);

        User.Tap(objective.BrowseCommand, new object[] { objective.BrowsePage, objective.FromPage });
        var browse = User.Page<BrowseViewModel>();
        // More than one item has to be loaded before the second one can be picked.
        User.WaitFor(() => browse.Items.Count > 1);
        var pick = browse.Items[1];
        // The tap pops the browse page and sends the text as a message, which the career objective
        // page uses to fill its editor.
        User.Tap(browse.NavigateCommand, pick);

        Assert.IsType<CareerObjectivePage>(Shell.Current.CurrentPage);
        User.WaitFor(() => objective.CareerObjectives == pick);
        User.Tap(objective.SaveCommand);
        User.WaitFor(() => User.Repository<ProfileModel>().GetItemAsync(sample.Id).Result.CareerObjectives == pick);
    }

    // Rules the jobs rest on

    [Fact]
    public async Task SaveStaysDisabledWhileARequiredFieldIsEmpty()
    {
        var (profiles, sample) = OpenProfiles();
        User.Tap(profiles.AddNewCommand, profiles.AddNewProfilePage);
        var add = User.Page<AddNewProfileViewModel>();
        add.ProfileName = "Mine";
        // A name alone is not enough either; the add page needs the desired position too.
        Assert.False(add.SaveCommand.CanExecute(null));
        await Shell.Current.GoToAsync("..");

        var contact = OpenSection<ContactInformationViewModel>(profiles, sample, "ContactInformationPage");
        User.WaitFor(() => contact.DateOfBirth != default);
        contact.Email = "new@example.com";
        // Clearing a required field disables Save, even though another field was just changed.
        contact.Fullname = "";
        Assert.False(contact.SaveCommand.CanExecute(null));
        contact.Fullname = "Sam Lee";
        Assert.True(contact.SaveCommand.CanExecute(null));
    }

    [Fact]
    public async Task ImportedFileThatIsNotJsonStoresNothing()
    {
        var (profiles, _) = OpenProfiles();

        Phone.PickedFiles.Enqueue(WriteSampleAs("Friend.txt"));
        User.Tap(profiles.ImportCommand);

        // An empty queue shows the import has at least taken the picked file before the checks
        // run.
        User.WaitFor(() => Phone.PickedFiles.IsEmpty);
        Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync());
        // Only the sample remains and no import message was shown, so the .txt file was turned
        // away before anything was stored.
        Assert.DoesNotContain(Phone.Dialogs, d => d.StartsWith(Strings.ImportProfileDesc));
    }

    [Fact]
    public async Task DeleteAnsweredNoKeepsTheProfile()
    {
        var (profiles, sample) = OpenProfiles();

        User.Answer(false);
        User.Tap(profiles.DeleteCommand, sample);

        // The confirmation was shown, and after No the stored tree is exactly as before.
        Assert.Contains(Strings.DeleteProfileDesc, Phone.Dialogs);
        Assert.Equal(Tree(sample), Tree(Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync())));
    }

    [Fact]
    public async Task SharedProfileImportedBackGivesTheSameTree()
    {
        var (profiles, sample) = OpenProfiles();
        User.Tap(profiles.ShareCommand, sample);
        User.WaitFor(() => !Phone.Shared.IsEmpty);

        // The shared file is picked as it stands, so the import adds a second profile that is also
        // named Sample.
        Phone.PickedFiles.Enqueue(Phone.Shared.OfType<ShareFileRequest>().Single().File.FullPath);
        User.Tap(profiles.ImportCommand);

        var repository = User.Repository<ProfileModel>();
        // The wait polls until the import has stored that second profile.
        User.WaitFor(() => repository.GetAllWithChildrenAsync().Result.Count == 2);
        var imported = (await repository.GetAllWithChildrenAsync(p => p.Id != sample.Id)).Single();
        Assert.Equal(Tree(sample), Tree(imported));
    }

    // Shared again after the profile got shorter, the file holds the new profile only (no bytes left from the longer one).
    [Fact]
    public void SharingAgainAfterTheProfileGotShorterWritesValidJson()
    {
        var (profiles, sample) = OpenProfiles();
        User.Tap(profiles.ShareCommand, sample);
        User.WaitFor(() => !Phone.Shared.IsEmpty);
        User.Tap(profiles.RenameCommand, new object[] { profiles.RenameProfilePage, sample });
        var rename = User.Page<RenameProfileViewModel>();
        User.WaitFor(() => rename.ProfileName == "Sample");
        // Only the position changes, so the second share writes a different body to the same file
        // name.
        rename.DesirePosition = "QA";
        User.Tap(rename.SaveCommand);
        User.WaitFor(() => User.Repository<ProfileModel>().GetItemAsync(sample.Id).Result.DesirePosition == "QA");

        (profiles, sample) = OpenProfiles(dataFolder: Phone.DataFolder);
        User.Tap(profiles.ShareCommand, sample);
        User.WaitFor(() => !Phone.Shared.IsEmpty);
        // This is the same cache path as the first share, so the second write must replace the
        // earlier content entirely for the parse to succeed.
        var json = File.ReadAllText(Path.Combine(FileSystem.Current.CacheDirectory, "Sample.json"));
        Assert.Equal("QA", JsonNode.Parse(json)["DesirePosition"].GetValue<string>());
    }

    // Start (a first start, or again on dataFolder), Home → Profiles, and wait for the list of `count` profiles (the first is the sample).
    private static (ProfileViewModel Profiles, ProfileModel Sample) OpenProfiles(int count = 1, string dataFolder = null)
    {
        User.StartApp(dataFolder);
        var home = User.Page<HomeViewModel>();
        User.Tap(home.TapCommand, home.ProfilesPage);
        var profiles = User.Page<ProfileViewModel>();
        User.WaitFor(() => profiles.Profiles.Count == count);
        return (profiles, profiles.Profiles.First());
    }

    private static T OpenSection<T>(ProfileViewModel profiles, ProfileModel profile, string route)
    {
        User.Tap(profiles.EditCommand, new object[] { profiles.ProfileDetailPage, profile });
        var detail = User.Page<ProfileDetailViewModel>();
        // Single() fails the test if no section, or more than one, has that route.
        User.Tap(detail.NavigateCommand, detail.ProfileDetails.Single(d => d.Route == route));
        return User.Page<T>();
    }

    // The shipped sample profile under another name, saved as a file the user can pick.
    private static string WriteSampleAs(string fileName)
    {
        // Each call writes into a new temp folder of its own, so repeated file names never clash.
        var path = Path.Combine(Directory.CreateTempSubdirectory("resume-pick-").FullName, fileName);
        var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, Strings.SampleProfileFile));
        // The replace relies on the file spelling the pair exactly, with one space after the
        // colon; otherwise the copy keeps the name Sample.
        File.WriteAllText(path, json.Replace("\"ProfileName\": \"Sample\"", "\"ProfileName\": \"Friend\""));
        return path;
    }

    /// <summary>
    /// Counts every stored row of type T.
    /// </summary>
    private static async Task<int> Rows<T>() => (await User.Repository<T>().GetAllWithChildrenAsync()).Count;

    // The profile with all its children, without the row ids that differ between copies.
    private static string Tree(ProfileModel profile)
    {
        // The profile is serialized with its loaded child lists, so the string covers the whole
        // tree.
        var node = JsonSerializer.SerializeToNode(profile);
        StripIds(node);
        return node.ToJsonString();
    }

    private static void StripIds(JsonNode node)
    {
        if (node is JsonObject obj)
        {
            // Foreign keys are removed too, because a copy's children point at the copy's new ids.
            obj.Remove("Id");
            obj.Remove("ProfileId");
            obj.Remove("SectionId");
            // The keys are removed before this loop starts, so the object is not changed while it
            // is being enumerated.
            foreach (var child in obj)
                StripIds(child.Value);
        }
        else if (node is JsonArray array)
        {
            foreach (var child in array)
                StripIds(child);
        }
    }
}
