// Stand-in for what MAUI's XAML compiler generates from the app's .xaml files (x:Class partials): the XAML itself is not loaded
// on net10.0, so InitializeComponent builds only what the code-behind and the shell rely on.
using NetMauiDocxResumeCreator.Views;

namespace NetMauiDocxResumeCreator
{
    partial class App { private void InitializeComponent() { } }
    partial class AppShell
    {
        /// <summary>
        /// The order matters to the tests: Items[0] is Home, Items[1] Settings and Items[2] Help.
        /// These three contents get no route, title or icon here, whereas the generated method
        /// would set whatever AppShell.xaml declares.
        /// </summary>
        private void InitializeComponent()
        {
            FlyoutHeader = new Controls.FlyoutHeaderContent();
            FlyoutFooter = new Controls.FlyoutFooterContent();
            Items.Add(new ShellContent { ContentTemplate = new DataTemplate(typeof(HomePage)) });
            Items.Add(new ShellContent { ContentTemplate = new DataTemplate(typeof(SettingsPage)) });
            Items.Add(new ShellContent { ContentTemplate = new DataTemplate(typeof(HelpPage)) });
        }
    }
}

namespace NetMauiDocxResumeCreator.Controls
{
    partial class FlyoutFooterContent
    {
        private Label label;

        /// <summary>
        /// A new Label with no parent, where the generated method would take the named Label from
        /// the loaded XAML tree. Only what code sets on it, such as Text, is there to read.
        /// </summary>
        private void InitializeComponent() => label = new Label();
    }
    partial class FlyoutHeaderContent { private void InitializeComponent() { } }
    partial class HomeView { private void InitializeComponent() { } }
}

namespace NetMauiDocxResumeCreator.Views
{
    partial class AchievementPage { private void InitializeComponent() { } }
    partial class AddNewAchievementPage { private void InitializeComponent() { } }
    partial class AddNewEducationPage { private void InitializeComponent() { } }
    partial class AddNewInterestPage { private void InitializeComponent() { } }
    partial class AddNewLanguagePage { private void InitializeComponent() { } }
    partial class AddNewOtherSectionDetailEntryPage { private void InitializeComponent() { } }
    partial class AddNewOtherSectionPage { private void InitializeComponent() { } }
    partial class AddNewProfilePage { private void InitializeComponent() { } }
    partial class AddNewProjectHistoryPage { private void InitializeComponent() { } }
    partial class AddNewReferencePage { private void InitializeComponent() { } }
    partial class AddNewSkillPage { private void InitializeComponent() { } }
    partial class AddNewWorkExperiencePage { private void InitializeComponent() { } }
    partial class BrowsePage { private void InitializeComponent() { } }
    partial class CareerObjectivePage { private void InitializeComponent() { } }
    partial class CloneProfilePage { private void InitializeComponent() { } }
    partial class ContactInformationPage { private void InitializeComponent() { } }
    partial class CoverLetterPage { private void InitializeComponent() { } }
    partial class DeclarationPage { private void InitializeComponent() { } }
    partial class EditAchievementPage { private void InitializeComponent() { } }
    partial class EditEducationPage { private void InitializeComponent() { } }
    partial class EditInterestPage { private void InitializeComponent() { } }
    partial class EditLanguagePage { private void InitializeComponent() { } }
    partial class EditOtherSectionDetailEntryPage { private void InitializeComponent() { } }
    partial class EditOtherSectionDetailPage { private void InitializeComponent() { } }
    partial class EditProjectHistoryPage { private void InitializeComponent() { } }
    partial class EditReferencePage { private void InitializeComponent() { } }
    partial class EditSkillPage { private void InitializeComponent() { } }
    partial class EditWorkExperiencePage { private void InitializeComponent() { } }
    partial class EducationPage { private void InitializeComponent() { } }
    partial class HelpPage { private void InitializeComponent() { } }
    partial class HomePage { private void InitializeComponent() { } }
    partial class InterestPage { private void InitializeComponent() { } }
    partial class LanguagePage { private void InitializeComponent() { } }
    partial class OtherSectionPage { private void InitializeComponent() { } }
    partial class PhotoPage { private void InitializeComponent() { } }
    partial class ProfileDetailPage { private void InitializeComponent() { } }
    partial class ProfilesPage { private void InitializeComponent() { } }
    partial class ProjectHistoryPage { private void InitializeComponent() { } }
    partial class ReferencePage { private void InitializeComponent() { } }
    partial class RenameOtherSectionPage { private void InitializeComponent() { } }
    partial class RenameProfilePage { private void InitializeComponent() { } }
    partial class ResumesPage { private void InitializeComponent() { } }
    partial class SettingsPage { private void InitializeComponent() { } }
    partial class SignaturePage { private void InitializeComponent() { } }
    partial class SkillPage { private void InitializeComponent() { } }
    partial class TemplatesPage { private void InitializeComponent() { } }
    partial class WorkExperiencePage { private void InitializeComponent() { } }
}
