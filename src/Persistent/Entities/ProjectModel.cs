/*
 * One project entry for a profile, linked by ProfileId. TeamSize is its only numeric field and
 * defaults to 0.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class ProjectModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string ProjectTitle { get; set; } = "";
    public string Duration { get; set; } = "";
    public string Role { get; set; } = "";
    public int TeamSize { get; set; }
    public string Description { get; set; } = "";
}
