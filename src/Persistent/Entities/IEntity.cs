/*
 * Integer key shared by all entities, so the repository can reset and read ids generically.
 */
namespace NetMauiDocxResumeCreator.Persistent.Entities;

public interface IEntity
{
    int Id { get; set; }
}
