/*
 * One education record linked to a profile by ProfileId. The dates are free-form strings, and
 * IsPursuing marks a course that is still ongoing.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class EducationModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string CourseDegree { get; set; } = "";
    public string Organization { get; set; } = "";
    public string Grade { get; set; } = "";
    public bool IsPursuing { get; set; }
    public string StartDate { get; set; } = "";
    public string EndDate { get; set; } = "";
}
