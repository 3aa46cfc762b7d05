/*
 * One referee's name, role, organization and contact details, linked to a profile by ProfileId.
 * Its text fields start empty.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class ReferenceModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string FullName { get; set; } = "";
    public string Designation { get; set; } = "";
    public string Organization { get; set; } = "";
    public string EmailAddress { get; set; } = "";
    public string PhoneNumber { get; set; } = "";
}
