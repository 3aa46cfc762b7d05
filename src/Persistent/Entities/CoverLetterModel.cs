/*
 * Cover letter text for one profile, linked by ProfileId. The date is kept as a plain string.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class CoverLetterModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string Date { get; set; } = "";
    public string AddressTo { get; set; } = "";
    public string Body { get; set; } = "";
}
