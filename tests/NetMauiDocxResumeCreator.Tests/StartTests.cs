/*
 * Starts the app on a fresh data folder and checks the home page shows one filled sample profile,
 * then restarts on that folder and checks no second profile appears.
 */
using NetMauiDocxResumeCreator.Persistent.Entities;
using NetMauiDocxResumeCreator.Views;

namespace NetMauiDocxResumeCreator.Tests;

public class StartTests
{
    [Fact]
    public async Task FirstStartImportsTheSampleProfileOnce()
    {
        var dataFolder = User.StartApp();

        Assert.IsType<HomePage>(Shell.Current.CurrentPage);
        var profile = Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync());
        Assert.NotEmpty(profile.ContactInfo.Fullname);
        Assert.NotEmpty(profile.WorkExperiences);
        Assert.All(new[] { "Skills", "Languages", "Interests", "Achievements" }, name => Assert.NotEmpty(profile.SectionList.Single(s => s.Name == name).EntryList));

        // Passing the returned folder back makes this a second start over the same stored data.
        User.StartApp(dataFolder);

        Assert.Single(await User.Repository<ProfileModel>().GetAllWithChildrenAsync());
    }
}
