/*
 * One titled entry inside a custom section, linked to its section by SectionId rather than to a
 * profile.
 */
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent.Entities;

public class EntryModel : IEntity
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int SectionId { get; set; }
    public string Title { get; set; } = "";
    public string Details { get; set; } = "";
}
