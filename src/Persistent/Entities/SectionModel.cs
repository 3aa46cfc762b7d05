/*
 * A named custom section of a profile. Its entries live in their own table and are attached
 * through EntryList.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class SectionModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int ProfileId { get; set; }
    public string Name { get; set; } = "";

    [Ignore]
    public List<EntryModel> EntryList { get; set; } = new();
}
