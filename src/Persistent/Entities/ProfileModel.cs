/*
 * Root record of a resume profile, whose own table stores only the scalar columns. The [Ignore]
 * members hold child rows that live in other tables. The repository fills them after a load and
 * writes them out when it inserts a copy.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class ProfileModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string ProfileName { get; set; } = "";
    public string DesirePosition { get; set; } = "";
    public string CareerObjectives { get; set; } = "";
    public string Declaration { get; set; } = "";
    public string ProfileImage { get; set; } = "";
    public string SignatureImage { get; set; } = "";

    /// <summary>
    /// These start as new objects, so a profile built in code has no null children. The repository
    /// replaces them on every load.
    /// </summary>
    [Ignore]
    public ContactInformationModel ContactInfo { get; set; } = new();
    [Ignore]
    public CoverLetterModel CoverLetter { get; set; } = new();
    [Ignore]
    public List<EducationModel> EducationList { get; set; } = new();
    [Ignore]
    public List<WorkExperienceModel> WorkExperiences { get; set; } = new();
    [Ignore]
    public List<ProjectModel> ProjectList { get; set; } = new();
    [Ignore]
    public List<SectionModel> SectionList { get; set; } = new();
    [Ignore]
    public List<ReferenceModel> ReferenceList { get; set; } = new();
}
