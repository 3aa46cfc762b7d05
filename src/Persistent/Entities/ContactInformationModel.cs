/*
 * One row of contact details for a profile, linked by ProfileId. The text fields start as empty
 * strings rather than null.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class ContactInformationModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string Fullname { get; set; } = "";
    public string Phone { get; set; } = "";
    public string Email { get; set; } = "";
    public string Address { get; set; } = "";
    public string DateOfBirth { get; set; } = "";
    public bool MaritalStatus { get; set; }
}
