/*
 * Fills Word resume and cover-letter templates with a profile's data through Open XML content
 * controls (SdtElement), which are identified by their Tag value. A collector keeps the tagged
 * controls named in a fixed filter list. A setter then switches on each tag to write text, to
 * clone a template entry once per list item, or to delete a section whose Preferences switch is
 * off. The setters work on the collected list, so collecting comes first. RemoveSdts, which
 * unwraps block, row and cell controls, comes last because no tags remain after it runs. The save
 * helpers rewind the stream before writing it out.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using Break = DocumentFormat.OpenXml.Wordprocessing.Break;
using Path = System.IO.Path;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

namespace NetMauiDocxResumeCreator.Services
{
    /// <summary>
    /// Its only instance state is the environment service. Every document operation works on the
    /// Document or stream passed in and changes it in place.
    /// </summary>
    public class ResumeCommonService : IResumeCommonService
    {
        /// <summary>
        /// Supplies the resume directory used by IsFileExisted and SaveStreamToResumeDirectory.
        /// </summary>
        readonly EnviromentService _enviromentService;
        public ResumeCommonService(EnviromentService enviromentService)
        {
            _enviromentService = enviromentService;
        }
        /// <summary>
        /// Joins the resume directory and the file name with '/', the alternate separator:
        /// directory D and name cv.docx give D/cv.docx. File.Exists returns false rather than
        /// throwing for a missing or malformed path.
        /// </summary>
        public bool IsFileExisted(string fileName)
        {
            return File.Exists(_enviromentService.GetResumeDirectory() + Path.AltDirectorySeparatorChar + fileName);
        }
        /// <summary>
        /// Reads a file bundled in the app package into a new MemoryStream, which the caller owns
        /// and must dispose. After CopyTo the position sits at the end, so a reader has to seek to
        /// the start first; the save helpers below do this themselves. Only the package stream is
        /// disposed here, when the method returns.
        /// </summary>
        public async Task<MemoryStream> CoppyFileToMemoryStream(string fileName)
        {
            using Stream originalFile = await FileSystem.OpenAppPackageFileAsync(fileName);
            MemoryStream stream = new();
            // The whole file is held in memory, and the copy runs synchronously even though the
            // open was awaited.
            originalFile.CopyTo(stream);
            return stream;
        }
        /// <summary>
        /// Walks every content control in the document in document order, nested ones included. It
        /// keeps those whose first Tag matches an entry of the resume filter, ignoring case under
        /// the current culture. Controls with no Tag are skipped. The result keeps document order,
        /// so the setter meets the sections in the order they appear.
        /// </summary>
        public List<SdtElement> GetResumeSdtElementsContainElementTag(Document document)
        {
            List<SdtElement> sdtElements = new();
            // Only section-level tags are in the filter. Field tags inside list entries, such as
            // EduOrganization or CompanyName, are found later by the per-section fill methods on
            // cloned entries.
            IList<string> tagValues = GetResumeListOfTagValuesFilter();
            foreach (var sdtElement in document.Descendants<SdtElement>())
            {
                // Only controls that carry a Tag are considered; when there are several, only the
                // first one is read.
                if (sdtElement.SdtProperties.Elements<Tag>().Any())
                {
                    var tag = sdtElement.SdtProperties.GetFirstChild<Tag>().Val;
                    // The match ignores case, but SetValueToResumeSdtElements switches on the
                    // exact tag text. A control tagged fullname is therefore collected, matched by
                    // no case, and left as it is.
                    if (tagValues.Contains(tag.Value, StringComparer.CurrentCultureIgnoreCase))
                    {
                        sdtElements.Add(sdtElement);
                    }
                }
            }
            // Empty when the document has no matching tags. The setter then does nothing.
            return sdtElements;
        }
        /// <summary>
        /// Tag values the resume templates may use. The second group holds Ex-suffixed variants,
        /// which the setter fills like their plain counterparts but removes with helpers that
        /// ignore table placement. ContactInfoTitle is listed here but has no case in the setter,
        /// so its control keeps its template text. Education has no Ex variant.
        /// </summary>
        IList<string> GetResumeListOfTagValuesFilter()
        {
            return new List<string>
            {
                "ContactInfoTitle",
                "FullName",
                "PhoneNumber",
                "EmailAddress",
                "Address",
                "DateOfBirth",
                "MaritalStatus",
                "ObjectiveTitle",
                "Objective",
                "WorkExpTitle",
                "WorkExpList",
                "ProjectTitle",
                "ProjectList",
                "EducationTitle",
                "EducationList",
                "SkillTitle",
                "SkillList",
                "LanguageTitle",
                "LanguageList",
                "InterestTitle",
                "InterestList",
                "AchievementTitle",
                "AchievementList",
                "ReferenceTitle",
                "ReferenceList",
                "DeclarationTitle",
                "Declaration",
                "CustomSectionTitle",
                "CustomSectionList",

                "DesirePosition",
                "WorkExpTitleEx",
                "WorkExpListEx",
                "ProjectTitleEx",
                "ProjectListEx",
                "SkillTitleEx",
                "SkillListEx",
                "LanguageTitleEx",
                "LanguageListEx",
                "InterestTitleEx",
                "InterestListEx",
                "AchievementTitleEx",
                "AchievementListEx",
                "ReferenceTitleEx",
                "ReferenceListEx",
                "DeclarationTitleEx",
                "DeclarationEx",
                "CustomSectionTitleEx",
                "CustomSectionListEx"                
            };
        }
        /// <summary>
        /// Rewinds the stream so the whole content is written however far it was read. It then
        /// creates the named file in the resume directory, or truncates and overwrites it through
        /// FileMode.Create. The source stream is left at its end and stays open for the caller.
        /// </summary>
        public void SaveStreamToResumeDirectory(Stream stream, string fileName)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using FileStream filestream = new(_enviromentService.GetResumeDirectory() + Path.AltDirectorySeparatorChar + fileName, FileMode.Create, FileAccess.Write);
            stream.CopyTo(filestream);
        }
        /// <summary>
        /// Same as SaveStreamToResumeDirectory, but writes into MAUI's platform cache directory
        /// instead of the resume directory.
        /// </summary>
        public void SaveStreamToCacheDirectory(Stream stream, string fileName)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using FileStream filestream = new(FileSystem.Current.CacheDirectory + Path.AltDirectorySeparatorChar + fileName, FileMode.Create, FileAccess.Write);
            stream.CopyTo(filestream);
        }
        /// <summary>
        /// Fills each collected resume control according to its tag. Contact fields get a label
        /// plus the value. Title cases get a fixed heading, and list sections get one cloned entry
        /// per item. Each optional section is gated by a boolean in Preferences that defaults to
        /// true; when it is false, the title and list are deleted from the document. The loop runs
        /// over a separate List, so deleting controls from the document does not disturb it.
        /// </summary>
        public void SetValueToResumeSdtElements(List<SdtElement> sdtElements, ProfileModel profile)
        {
            foreach (var sdtElement in sdtElements)
            {
                // Val is a StringValue, so the cast yields its text. The switch compares
                // case-sensitively, and a tag with no case falls through untouched.
                var tag = (string)sdtElement.SdtProperties.GetFirstChild<Tag>().Val;
                switch (tag)
                {
                    case "FullName":
                        // Every case passes sdtElement.LastChild, which is the control's content
                        // element after its properties. Unlabelled values are split directly, so a
                        // null Fullname makes SetValueInSdtContentBlock throw.
                        SetValueInSdtContentBlock(sdtElement.LastChild, profile.ContactInfo.Fullname);
                        break;
                    case "DesirePosition":
                        SetValueInSdtContentBlock(sdtElement.LastChild, profile.DesirePosition);
                        break;
                    case "PhoneNumber":
                        // Labelled fields join a localized label, one space and the value: label L
                        // and phone 555 give "L 555". A null value concatenates as an empty
                        // string, so only the label and the space are written.
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.PhoneDesc + " " + profile.ContactInfo.Phone);
                        break;
                    case "EmailAddress":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.EmailAddressDesc + " " + profile.ContactInfo.Email);
                        break;
                    case "Address":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.AddressDesc + " " + profile.ContactInfo.Address);
                        break;
                    case "DateOfBirth":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.DateOfBirthDesc + " " + profile.ContactInfo.DateOfBirth);
                        break;
                    case "MaritalStatus":
                        // MaritalStatus is a bool. True writes the married text and false writes
                        // the single text, after the same label-and-space prefix.
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.MarriedStatusDesc + " "
                            + (profile.ContactInfo.MaritalStatus ? Strings.MarriedDesc : Strings.SingleDesc));
                        break;
                    case "ObjectiveTitle":
                        // Title cases write a fixed localized heading from Strings, never profile
                        // data.
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.CAREER_OBJECTIVES_TITILE);
                        break;
                    case "Objective":
                        SetValueInSdtContentBlock(sdtElement.LastChild, profile.CareerObjectives);
                        break;
                    case "EducationTitle":
                        // Education has no Preferences switch, so its title and list are always
                        // filled.
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.EDUCATION_EX);
                        break;
                    case "EducationList":
                        // The education list is iterated, so profile.EducationList must not be
                        // null.
                        SetEducationData(sdtElement.LastChild, profile.EducationList);
                        break;
                    case "WorkExpTitle":
                        // Each section switch is read from Preferences under its Strings key with
                        // true as the default, so a key that was never written keeps the section.
                        // The title and list cases of a section read the same key, so they are
                        // kept or dropped together.
                        if (Preferences.Default.Get(Strings.WorkExperience, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.EXPERIENCE);
                        }
                        else
                        {
                            // Plain cases use the removal helpers that check whether the control
                            // sits in a table. The Ex cases use variants that always remove the
                            // control and its following siblings.
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "WorkExpTitleEx":
                        if (Preferences.Default.Get(Strings.WorkExperience, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.EXPERIENCE);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "WorkExpList":
                        if (Preferences.Default.Get(Strings.WorkExperience, defaultValue: true))
                        {
                            // Each enabled list case hands the control's content to a fill method.
                            // That method replaces the single template entry with one entry per
                            // item.
                            SetExperienceData(sdtElement.LastChild, profile.WorkExperiences);
                        }
                        else
                        {
                            // Removing a list also deletes the two elements that follow it; see
                            // RemoveListOfSdtElement.
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "WorkExpListEx":
                        if (Preferences.Default.Get(Strings.WorkExperience, defaultValue: true))
                        {
                            SetExperienceData(sdtElement.LastChild, profile.WorkExperiences);
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "ProjectTitle":
                        if (Preferences.Default.Get(Strings.ProjectHistory, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.PROJECT);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "ProjectTitleEx":
                        if (Preferences.Default.Get(Strings.ProjectHistory, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.PROJECT);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "ProjectList":
                        if (Preferences.Default.Get(Strings.ProjectHistory, defaultValue: true))
                        {
                            SetProjectData(sdtElement.LastChild, profile.ProjectList);
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "ProjectListEx":
                        if (Preferences.Default.Get(Strings.ProjectHistory, defaultValue: true))
                        {
                            SetProjectData(sdtElement.LastChild, profile.ProjectList);
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "SkillTitle":
                        if (Preferences.Default.Get(Strings.Skill, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.SKILL_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "SkillTitleEx":
                        if (Preferences.Default.Get(Strings.Skill, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.SKILL_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "SkillList":
                        if (Preferences.Default.Get(Strings.Skill, defaultValue: true))
                        {
                            // Skills come from the first section named Skills, compared ordinally
                            // ignoring case. With no such section an empty list is passed, which
                            // leaves the container with no entries because the fill method drops
                            // its template entry.
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Skills", StringComparison.OrdinalIgnoreCase));
                            SetSkillData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "SkillListEx":
                        if (Preferences.Default.Get(Strings.Skill, defaultValue: true))
                        {
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Skills", StringComparison.OrdinalIgnoreCase));
                            SetSkillData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "LanguageTitle":
                        if (Preferences.Default.Get(Strings.Language, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.LANGUAGE_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "LanguageTitleEx":
                        if (Preferences.Default.Get(Strings.Language, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.LANGUAGE_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "LanguageList":
                        if (Preferences.Default.Get(Strings.Language, defaultValue: true))
                        {
                            // Looked up the same way as skills, by the name Languages. No match
                            // gives an empty list.
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Languages", StringComparison.OrdinalIgnoreCase));
                            SetLanguageData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "LanguageListEx":
                        if (Preferences.Default.Get(Strings.Language, defaultValue: true))
                        {
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Languages", StringComparison.OrdinalIgnoreCase));
                            SetLanguageData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "InterestTitle":
                        if (Preferences.Default.Get(Strings.Interest, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.INTEREST_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "InterestTitleEx":
                        if (Preferences.Default.Get(Strings.Interest, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.INTEREST_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "InterestList":
                        if (Preferences.Default.Get(Strings.Interest, defaultValue: true))
                        {
                            // Matched by the name Interests, in the same way as skills.
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Interests", StringComparison.OrdinalIgnoreCase));
                            SetInterestData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "InterestListEx":
                        if (Preferences.Default.Get(Strings.Interest, defaultValue: true))
                        {
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Interests", StringComparison.OrdinalIgnoreCase));
                            SetInterestData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "AchievementTitle":
                        if (Preferences.Default.Get(Strings.Achievement, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.ACHIEVEMENT_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "AchievementTitleEx":
                        if (Preferences.Default.Get(Strings.Achievement, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.ACHIEVEMENT_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "AchievementList":
                        if (Preferences.Default.Get(Strings.Achievement, defaultValue: true))
                        {
                            // Matched by the name Achievements, in the same way as skills.
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Achievements", StringComparison.OrdinalIgnoreCase));
                            SetAchievementData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "AchievementListEx":
                        if (Preferences.Default.Get(Strings.Achievement, defaultValue: true))
                        {
                            SectionModel section = profile.SectionList.FirstOrDefault(section => string.Equals(section.Name, "Achievements", StringComparison.OrdinalIgnoreCase));
                            SetAchievementData(sdtElement.LastChild, section?.EntryList ?? new List<EntryModel>());
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "CustomSectionTitle":
                        if (Preferences.Default.Get(Strings.OtherSections, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.OTHERS);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "CustomSectionTitleEx":
                        if (Preferences.Default.Get(Strings.OtherSections, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.OTHERS);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "CustomSectionList":
                        if (Preferences.Default.Get(Strings.OtherSections, defaultValue: true))
                        {
                            // Every section whose name is not one of these four, compared ignoring
                            // case, counts as custom. For example, sections Skills, hobbies and
                            // Volunteering yield hobbies and Volunteering, in their original
                            // order. FindAll returns a new list, so profile.SectionList itself is
                            // unchanged.
                            List<string> listOfExistedSections = new() { "Skills", "Languages", "Interests", "Achievements" };
                            List<SectionModel> customSections = profile.SectionList.FindAll(section => !listOfExistedSections.Contains(section.Name, StringComparer.OrdinalIgnoreCase));
                            SetCustomSectionData(sdtElement.LastChild, customSections);
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "CustomSectionListEx":
                        if (Preferences.Default.Get(Strings.OtherSections, defaultValue: true))
                        {
                            List<string> listOfExistedSections = new() { "Skills", "Languages", "Interests", "Achievements" };
                            List<SectionModel> customSections = profile.SectionList.FindAll(section => !listOfExistedSections.Contains(section.Name, StringComparer.OrdinalIgnoreCase));
                            SetCustomSectionData(sdtElement.LastChild, customSections);
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "ReferenceTitle":
                        if (Preferences.Default.Get(Strings.Reference, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.REFERENCES);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "ReferenceTitleEx":
                        if (Preferences.Default.Get(Strings.Reference, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.REFERENCES);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    case "ReferenceList":
                        if (Preferences.Default.Get(Strings.Reference, defaultValue: true))
                        {
                            // References are a separate profile list, not a named section.
                            SetReferenceData(sdtElement.LastChild, profile.ReferenceList);
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "ReferenceListEx":
                        if (Preferences.Default.Get(Strings.Reference, defaultValue: true))
                        {
                            SetReferenceData(sdtElement.LastChild, profile.ReferenceList);
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                    case "DeclarationTitle":
                        if (Preferences.Default.Get(Strings.Declaration, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.DECLARATION_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElement(sdtElement);
                        }
                        break;
                    case "DeclarationTitleEx":
                        if (Preferences.Default.Get(Strings.Declaration, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, Strings.DECLARATION_EX);
                        }
                        else
                        {
                            RemoveTitleSdtElementEx(sdtElement);
                        }
                        break;
                    // The declaration is single text, but when switched off it is removed with the
                    // list helper, so the two elements after it are deleted too.
                    case "Declaration":
                        if (Preferences.Default.Get(Strings.Declaration, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, profile.Declaration);
                        }
                        else
                        {
                            RemoveListOfSdtElement(sdtElement);
                        }
                        break;
                    case "DeclarationEx":
                        if (Preferences.Default.Get(Strings.Declaration, defaultValue: true))
                        {
                            SetValueInSdtContentBlock(sdtElement.LastChild, profile.Declaration);
                        }
                        else
                        {
                            RemoveListOfSdtElementEx(sdtElement);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Deletes a section title together with the element right after it. When the control sits
        /// directly in a table cell, three levels up is the table (cell, row, table), and the table
        /// plus the element after the table are deleted instead. The sibling goes first because a
        /// removed element has no siblings left to reach. A following element must exist:
        /// NextSibling returns null otherwise, and calling Remove on it throws.
        /// </summary>
        void RemoveTitleSdtElement(SdtElement element)
        {
            if (element.Parent.GetType() == typeof(TableCell))
            {
                element.Parent.Parent.Parent.NextSibling().Remove();
                element.Parent.Parent.Parent.Remove();
            }
            else
            {
                element.NextSibling().Remove();
                element.Remove();
            } 
        }
        /// <summary>
        /// Same removal as the non-table branch of RemoveTitleSdtElement, whatever the control's
        /// parent is.
        /// </summary>
        void RemoveTitleSdtElementEx(SdtElement element)
        {           
            element.NextSibling().Remove();
            element.Remove();
        }
        /// <summary>
        /// Deletes a list section and the two elements that follow it. If the control is a direct
        /// child of a table, the table is removed; if it sits in a table cell, the table three
        /// levels up is removed; otherwise the control itself is. Calling NextSibling twice works
        /// because each removal shifts the next element up: [list, a, b, c] becomes [list, b, c],
        /// then [list, c], then [c].
        /// </summary>
        void RemoveListOfSdtElement(SdtElement element)
        {
            if (element.Parent.GetType() == typeof(Table))
            {
                element.Parent.NextSibling().Remove();
                element.Parent.NextSibling().Remove();
                element.Parent.Remove();
            }
            else if(element.Parent.GetType() == typeof(TableCell))
            {
                element.Parent.Parent.Parent.NextSibling().Remove();
                element.Parent.Parent.Parent.NextSibling().Remove();
                element.Parent.Parent.Parent.Remove();
            }
            else
            {
                element.NextSibling().Remove();
                element.NextSibling().Remove();
                element.Remove();
            }
        }
        /// <summary>
        /// Removes the control and its two following siblings regardless of parent. Both siblings
        /// must exist, or the Remove call on null throws.
        /// </summary>
        void RemoveListOfSdtElementEx(SdtElement element)
        {          
            element.NextSibling().Remove();
            element.NextSibling().Remove();
            element.Remove();
        }
        /// <summary>
        /// Writes text into the first paragraph found under the element, keeping the formatting of
        /// its first run. The value is split on Environment.NewLine, and each line becomes a new
        /// Text in that run with a Break between lines. Every later run in the paragraph is then
        /// deleted, so no template text survives. Other paragraphs are left alone. The paragraph
        /// needs a run with a Text child, and the value must not be null.
        /// </summary>
        void SetValueInSdtContentBlock(OpenXmlElement openXmlElement, string value)
        {
            Paragraph paragraph = openXmlElement.Descendants<Paragraph>().First();
            // The template text is emptied, not removed, so the original Text element stays as the
            // run's first child ahead of the appended lines.
            paragraph.GetFirstChild<Run>().GetFirstChild<Text>().Text = string.Empty;
            // Environment.NewLine depends on the platform: "\r\n" on Windows and "\n" elsewhere. A
            // value using the other convention is written as one line. StringSplitOptions.None
            // keeps empty lines, so a blank line yields an empty Text between two breaks.
            string[] newLines = { Environment.NewLine };
            string[] lines = value.Split(newLines, StringSplitOptions.None);
            Run run = paragraph.Descendants<Run>().FirstOrDefault();
            run.GetFirstChild<Text>().Text = string.Empty;
            // "Line one" + NewLine + "Line two" gives two lines. The run ends up holding an empty
            // Text, Text "Line one", a Break and Text "Line two". An empty value gives one empty
            // line and no break.
            bool isFirst = true;
            foreach (string line in lines)
            {
                if (!isFirst)
                {
                    run.AppendChild(new Break());
                }
                isFirst = false;
                Text text = new() { Text = line };
                run.AppendChild(text);
            }
            // The runs are copied with ToList before removal, so deleting them does not change the
            // sequence being walked. Skip(1) keeps the run just written. Runs nested deeper, such
            // as inside a hyperlink, are also found by Descendants and removed.
            var allRuns = paragraph.Descendants<Run>().ToList();
            var otherRuns = allRuns.Skip(1);
            {
                foreach (var item in otherRuns.Reverse())
                {
                    item.Remove();
                }
            }
        }
        /// <summary>
        /// Turns the first control in the list's content into one entry per education item. The
        /// template is deep-cloned, the tagged controls inside the clone's content are filled, and
        /// the clone is appended at the end of the container, so entries follow list order. The
        /// template is removed only after the loop because every clone is made from it. The
        /// container must hold a control, as First throws otherwise.
        /// </summary>
        void SetEducationData(OpenXmlElement openXmlElement, IList<EducationModel> educationList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var education in educationList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                // Only the clone's content is searched, so the clone's own tag is never matched.
                // Unknown tags are ignored.
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "EduOrganization":
                                SetValueInSdtContentBlock(descendant.LastChild, education.Organization);
                                break;
                            case "Course":
                                SetValueInSdtContentBlock(descendant.LastChild, education.CourseDegree);
                                break;
                            case "Grade":
                                // string.Concat turns a null Grade into an empty string, which
                                // leaves the label and a trailing space.
                                SetValueInSdtContentBlock(descendant.LastChild, string.Concat(Strings.GradeDesc," ", education.Grade));
                                break;
                            case "LearningDuration":
                                // The duration reads "start - end", or "start - " followed by the
                                // present text when IsPursuing is true. For example, 2018 and 2022
                                // give "2018 - 2022".
                                SetValueInSdtContentBlock(descendant.LastChild, string.Concat(education.StartDate, " - ",
                                    education.IsPursuing ? Strings.Present : education.EndDate));
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            // With an empty list nothing was appended, so removing the template leaves the
            // container without entries.
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Fills work-experience entries the same way SetEducationData fills education ones. It
        /// passes each field control itself rather than its content, since
        /// SetValueInSdtContentBlock looks for the first paragraph below either one.
        /// </summary>
        void SetExperienceData(OpenXmlElement openXmlElement, IList<WorkExperienceModel> workExpList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var experience in workExpList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "CompanyName":
                                SetValueInSdtContentBlock(descendant, experience.CompanyName);
                                break;
                            case "WorkDuration":
                                // There is no present option here: joining and leaving dates are
                                // joined with " - " as stored, so 2020 and 2023 give "2020 -
                                // 2023".
                                SetValueInSdtContentBlock(descendant, string.Concat(experience.JoiningDate, " - ", experience.LeavingDate));
                                break;
                            case "Position":
                                SetValueInSdtContentBlock(descendant, experience.Designation);
                                break;
                            case "JobDesc":
                                SetValueInSdtContentBlock(descendant, experience.JobDescription);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Projects use the same clone, fill, append and drop pattern.
        /// </summary>
        void SetProjectData(OpenXmlElement openXmlElement, IList<ProjectModel> projectList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var project in projectList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "ProjectName":
                                SetValueInSdtContentBlock(descendant, project.ProjectTitle);
                                break;
                            case "ProjectDuration":
                                SetValueInSdtContentBlock(descendant, project.Duration);
                                break;
                            case "Role":
                                SetValueInSdtContentBlock(descendant, project.Role);
                                break;
                            case "TeamSize":
                                // TeamSize is converted with ToString after the label and a colon,
                                // so a size of 5 writes the label followed by ": 5".
                                SetValueInSdtContentBlock(descendant, Strings.TeamSize + ": " + project.TeamSize.ToString());
                                break;
                            case "ProjectDesc":
                                SetValueInSdtContentBlock(descendant, project.Description);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Skill entries use the same pattern, each written from an entry's Title and Details.
        /// </summary>
        void SetSkillData(OpenXmlElement openXmlElement, IList<EntryModel> skillList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var skill in skillList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "Skill":
                                SetValueInSdtContentBlock(descendant, skill.Title);
                                break;
                            case "SkillDesc":
                                SetValueInSdtContentBlock(descendant, skill.Details);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Language entries are filled exactly like skills, only with their own field tags.
        /// </summary>
        void SetLanguageData(OpenXmlElement openXmlElement, IList<EntryModel> languageList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var language in languageList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "Language":
                                SetValueInSdtContentBlock(descendant, language.Title);
                                break;
                            case "LanguageDesc":
                                SetValueInSdtContentBlock(descendant, language.Details);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }        
        /// <summary>
        /// Interest entries are filled exactly like skills, only with their own field tags.
        /// </summary>
        void SetInterestData(OpenXmlElement openXmlElement, IList<EntryModel> interestList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var interest in interestList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "Interest":
                                SetValueInSdtContentBlock(descendant, interest.Title);
                                break;
                            case "InterestDesc":
                                SetValueInSdtContentBlock(descendant, interest.Details);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Achievement entries are filled exactly like skills, only with their own field tags.
        /// </summary>
        void SetAchievementData(OpenXmlElement openXmlElement, IList<EntryModel> achievementList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var achievement in achievementList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "Achievement":
                                SetValueInSdtContentBlock(descendant, achievement.Title);
                                break;
                            case "AchievementDesc":
                                SetValueInSdtContentBlock(descendant, achievement.Details);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Builds one block per custom section from the first control in the container. In each
        /// clone, the first block control in the content receives the section name as a heading.
        /// Entries then come from one of two template shapes, chosen by whether the content's last
        /// child is a table. Sections are appended in list order, and the template block is removed
        /// at the end.
        /// </summary>
        void SetCustomSectionData(OpenXmlElement openXmlElement, IList<SectionModel> customSections)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var customSection in customSections)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                OpenXmlElement secondPartCustomSection = cloneElement.LastChild;
                // SdtBlock descendants come in document order, so the first one found in the
                // clone's content is the heading.
                SdtBlock titleElement = secondPartCustomSection.Descendants<SdtBlock>().First();
                SetValueInSdtContentBlock(titleElement, customSection.Name);

                // An exact type check: a table as the last child selects row cloning, and anything
                // else selects block cloning.
                if (secondPartCustomSection.LastChild.GetType() == typeof(Table))
                {
                    Table itemEntry = secondPartCustomSection.Elements<Table>().First();
                    // The table's last row is the entry template, and the rows before it stay.
                    // With two entries, rows [head, template] become [head, e1, e2].
                    TableRow lastRow = itemEntry.Descendants<TableRow>().Last();
                    foreach (var customItem in customSection.EntryList)
                    {
                        TableRow cloneRow = (TableRow)lastRow.CloneNode(true);
                        foreach (var descendant in cloneRow.Descendants<SdtElement>())
                        {
                            if (descendant.SdtProperties.Elements<Tag>().Any())
                            {
                                var tagCustomItem = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                                switch (tagCustomItem)
                                {
                                    case "CustomItem":
                                        SetValueInSdtContentBlock(descendant, customItem.Title);
                                        break;
                                    case "CustomItemDesc":
                                        SetValueInSdtContentBlock(descendant, customItem.Details);
                                        break;
                                }
                            }
                        }
                        // Each row is appended at the end of the table, after the template row, so
                        // entries keep EntryList order.
                        itemEntry.AppendChild<TableRow>(cloneRow);
                    }
                    itemEntry.RemoveChild<TableRow>(lastRow);
                }
                else
                {
                    // Otherwise the last block control directly in the content is the entry
                    // template. Clones go to the end of the content and the template is removed
                    // afterwards, so an empty EntryList leaves just the heading.
                    SdtBlock itemEntry = secondPartCustomSection.Elements<SdtBlock>().Last();
                    foreach (var customItem in customSection.EntryList)
                    {
                        SdtElement cloneEntry = (SdtElement)itemEntry.CloneNode(true);
                        // The whole clone is searched here, including its own tag, unlike the
                        // other fill methods, which search only the content.
                        IEnumerable<SdtElement> descendantsCustomSection = cloneEntry.Descendants<SdtElement>();
                        foreach (var descendantsCustomItem in descendantsCustomSection)
                        {
                            if (descendantsCustomItem.SdtProperties.Elements<Tag>().Any())
                            {
                                var tagCustomItem = (string)descendantsCustomItem.SdtProperties.GetFirstChild<Tag>().Val;
                                switch (tagCustomItem)
                                {
                                    case "CustomItem":
                                        SetValueInSdtContentBlock(descendantsCustomItem, customItem.Title);
                                        break;
                                    case "CustomItemDesc":
                                        SetValueInSdtContentBlock(descendantsCustomItem, customItem.Details);
                                        break;
                                }
                            }
                        }
                        secondPartCustomSection.AppendChild<SdtElement>(cloneEntry);
                    }
                    secondPartCustomSection.RemoveChild<SdtBlock>(itemEntry);
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// References use the same pattern, with five fields written as stored and no labels.
        /// </summary>
        void SetReferenceData(OpenXmlElement openXmlElement, IList<ReferenceModel> referenceList)
        {
            SdtElement item = openXmlElement.Elements<SdtElement>().First();
            foreach (var reference in referenceList)
            {
                SdtElement cloneElement = (SdtElement)item.CloneNode(true);
                IEnumerable<SdtElement> descendants = cloneElement.LastChild.Descendants<SdtElement>();
                foreach (var descendant in descendants)
                {
                    if (descendant.SdtProperties.Elements<Tag>().Any())
                    {
                        var tag = (string)descendant.SdtProperties.GetFirstChild<Tag>().Val;
                        switch (tag)
                        {
                            case "RefName":
                                SetValueInSdtContentBlock(descendant, reference.FullName);
                                break;
                            case "RefPosition":
                                SetValueInSdtContentBlock(descendant, reference.Designation);
                                break;
                            case "RefOrganization":
                                SetValueInSdtContentBlock(descendant, reference.Organization);
                                break;
                            case "RefPhoneNumber":
                                SetValueInSdtContentBlock(descendant, reference.PhoneNumber);
                                break;
                            case "RefEmailAddress":
                                SetValueInSdtContentBlock(descendant, reference.EmailAddress);
                                break;
                        }
                    }
                }
                openXmlElement.AppendChild<SdtElement>(cloneElement);
            }
            openXmlElement.RemoveChild<SdtElement>(item);
        }
        /// <summary>
        /// Unwraps every block, cell and row content control in the body. Each control's content
        /// children are copied in front of it and the control is deleted, so the content stays in
        /// place without the wrapper. The loop repeats until a pass finds none, because unwrapping
        /// an outer control creates fresh copies of the controls nested in it. For example, block A
        /// holding block B takes three passes: A is unwrapped, then the copy of B, and the third
        /// pass finds nothing.
        /// </summary>
        public void RemoveSdts(Document document)
        {
            bool removedAllSdts;
            do
            {
                removedAllSdts = true;

                List<SdtBlock> sdtBlockList = new();
                List<SdtRow> sdtRowList = new();
                List<SdtCell> sdtCellList = new();
                // Controls are gathered first and changed afterwards, since inserting and removing
                // during the Descendants enumeration would alter the tree under it. Only these
                // three exact types count. Inline run-level controls match none of them, so they
                // stay in the document and do not keep the loop going.
                foreach (var item in document.Body.Descendants<SdtElement>())
                {
                    if (item.GetType() == typeof(SdtBlock))
                    {
                        sdtBlockList.Add((SdtBlock)item);
                        removedAllSdts = false;
                    }
                    else if (item.GetType() == typeof(SdtRow))
                    {
                        sdtRowList.Add((SdtRow)item);
                        removedAllSdts = false;
                    }
                    else if (item.GetType() == typeof(SdtCell))
                    {
                        sdtCellList.Add((SdtCell)item);
                        removedAllSdts = false;
                    }
                }
              
                foreach (var sdtBlock in sdtBlockList)
                {
                    // Clones are inserted because an element can have only one parent. Each one
                    // goes right before the control, so the children keep their order.
                    foreach (var element in sdtBlock.SdtContentBlock.Elements())
                    {
                        sdtBlock.Parent.InsertBefore(element.CloneNode(true), sdtBlock);
                    }
                    sdtBlock.Remove();
                }

                // Cells and rows are unwrapped in the same way, cells first. Cell content lands in
                // the row, and row content lands in the table.
                foreach (var sdtCell in sdtCellList)
                { 
                    foreach (var element in sdtCell.SdtContentCell.Elements())
                    {
                        sdtCell.Parent.InsertBefore(element.CloneNode(true), sdtCell);
                    }
                    sdtCell.Remove();
                }

                foreach (var sdtRow in sdtRowList)
                {
                    foreach (var element in sdtRow.SdtContentRow.Elements())
                    {
                        sdtRow.Parent.InsertBefore(element.CloneNode(true), sdtRow);
                    }
                    sdtRow.Remove();
                }
            }
            while (!removedAllSdts);
        }

        /// <summary>
        /// Cover-letter counterpart of GetResumeSdtElementsContainElementTag. It uses the shorter
        /// cover-letter filter with the same case-insensitive match.
        /// </summary>
        public List<SdtElement> GetCoverLetterSdtElementsContainElementTag(Document document)
        {
            List<SdtElement> sdtElements = new();
            IList<string> tagValues = GetCoverLetterListOfTagValuesFilter();
            foreach (var sdtElement in document.Descendants<SdtElement>())
            {
                if (sdtElement.SdtProperties.Elements<Tag>().Any())
                {
                    var tag = sdtElement.SdtProperties.GetFirstChild<Tag>().Val;
                    if (tagValues.Contains(tag.Value, StringComparer.CurrentCultureIgnoreCase))
                    {
                        sdtElements.Add(sdtElement);
                    }
                }
            }
            return sdtElements;
        }
        /// <summary>
        /// Tags a cover-letter template may use. The contact tags overlap with the resume list,
        /// while DateTime, AddressTo and Body take cover-letter data.
        /// </summary>
        IList<string> GetCoverLetterListOfTagValuesFilter()
        {
            return new List<string>
            {              
                "FullName",
                "PhoneNumber",
                "EmailAddress",
                "Address",
                "DateTime",
                "AddressTo",
                "Body",
            };
        }

        /// <summary>
        /// Fills the cover-letter controls. Unlike the resume setter, nothing here is gated by
        /// Preferences and nothing is removed. Contact fields are written as in the resume, with a
        /// label and a space.
        /// </summary>
        public void SetValueToCoverLetterSdtElements(List<SdtElement> sdtElements, ProfileModel profile)
        {
            foreach (var sdtElement in sdtElements)
            {
                var tag = (string)sdtElement.SdtProperties.GetFirstChild<Tag>().Val;
                switch (tag)
                {
                    case "FullName":
                        SetValueInSdtContentBlock(sdtElement.LastChild, profile.ContactInfo.Fullname);
                        break;
                    case "PhoneNumber":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.PhoneDesc + " " + profile.ContactInfo.Phone);
                        break;
                    case "EmailAddress":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.EmailAddressDesc + " " + profile.ContactInfo.Email);
                        break;
                    case "Address":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.AddressDesc + " " + profile.ContactInfo.Address);
                        break;
                    case "DateTime":
                        // The date and the addressee get labels like the contact fields, so null
                        // values leave just the label.
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.DateDesc + " " + profile.CoverLetter.Date);
                        break;
                    case "AddressTo":
                        SetValueInSdtContentBlock(sdtElement.LastChild, Strings.AddressToDesc + " " + profile.CoverLetter.AddressTo);
                        break;
                    case "Body":
                        // The body is written without a label, one line per NewLine-separated
                        // part, so a null Body throws in SetValueInSdtContentBlock.
                        SetValueInSdtContentBlock(sdtElement.LastChild, profile.CoverLetter.Body);
                        break;
                }
            }
        }
    }
}
