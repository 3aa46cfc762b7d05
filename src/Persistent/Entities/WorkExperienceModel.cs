/*
 * One job of the profile owner, linked by ProfileId. IsCurrentEmployed marks a current job, and
 * the joining and leaving dates are free-form strings.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class WorkExperienceModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string CompanyName { get; set; } = "";
    public string Designation { get; set; } = "";
    public string JobDescription { get; set; } = "";
    public bool IsCurrentEmployed { get; set; }
    public string JoiningDate { get; set; } = "";
    public string LeavingDate { get; set; } = "";
}
