/*
 * Generic SQLite repository that keeps each entity type in its own table and rebuilds a profile's
 * child rows through their ProfileId and SectionId columns. Every public method works through one
 * connection that is opened lazily and creates all nine tables on first use. Reads load children
 * after the parent. Inserts copy a whole graph with fresh ids in one transaction. Recursive
 * deletes remove entries first, then section and other child rows, then the item itself.
 */
using System.Linq.Expressions;
using NetMauiDocxResumeCreator.Constants;
using NetMauiDocxResumeCreator.Persistent.Entities;
using SQLite;

namespace NetMauiDocxResumeCreator.Persistent;

public class BaseRepository<T> : IBaseRepository<T> where T : class, IEntity, new()
{
    /// <summary>
    /// Cached connection, null until GetDatabaseAsync first completes.
    /// </summary>
    private SQLiteAsyncConnection _database;

    private async Task<SQLiteAsyncConnection> GetDatabaseAsync()
    {
        if (_database is not null)
            return _database;

        // The tables are created before the connection is cached, so a failed CreateTablesAsync
        // leaves _database null and the next call tries again.
        var database = new SQLiteAsyncConnection(DatabaseConstant.DatabasePath, DatabaseConstant.Flags);
        await database.CreateTablesAsync(CreateFlags.None,
            typeof(ProfileModel), typeof(ContactInformationModel), typeof(CoverLetterModel),
            typeof(EducationModel), typeof(WorkExperienceModel), typeof(ProjectModel),
            typeof(SectionModel), typeof(EntryModel), typeof(ReferenceModel));
        _database = database;
        return _database;
    }

    /// <summary>
    /// Runs the optional filter in SQLite, then loads children for each match one item at a time.
    /// Each profile costs seven child queries plus one per section, so three profiles with two
    /// sections each take 3 × 9 = 27 queries after the first.
    /// </summary>
    public async Task<List<T>> GetAllWithChildrenAsync(Expression<Func<T, bool>> predicate = null, bool recursive = false)
    {
        var database = await GetDatabaseAsync();
        var query = database.Table<T>();
        // A null predicate returns every row of the table.
        if (predicate is not null)
            query = query.Where(predicate);

        var items = await query.ToListAsync();
        foreach (var item in items)
            await LoadChildrenAsync(database, item);
        return items;
    }

    /// <summary>
    /// Looks up by primary key. When no row has that id, null is returned and no children are
    /// loaded.
    /// </summary>
    public async Task<T> GetItemAsync(int id)
    {
        var database = await GetDatabaseAsync();
        var item = await database.FindAsync<T>(id);
        if (item is not null)
            await LoadChildrenAsync(database, item);
        return item;
    }

    /// <summary>
    /// Id 0 marks a new row: InsertAsync lets AutoIncrement assign the key and writes it back into
    /// item, so the next save of the same object updates it. Only the item's own columns are
    /// written, not its [Ignore] child properties. The int result is the count of rows affected.
    /// </summary>
    public async Task<int> SaveItemAsync(T item)
    {
        var database = await GetDatabaseAsync();
        if (item.Id == 0)
            return await database.InsertAsync(item);
        return await database.UpdateAsync(item);
    }

    /// <summary>
    /// Inserts item as a new row, together with copies of its children, in one synchronous
    /// transaction, so either the whole graph is stored or none of it is. Every id is reset to 0,
    /// so an already loaded profile is stored as a separate copy. The passed objects are changed
    /// and afterwards carry the new ids and foreign keys.
    /// </summary>
    public async Task InsertWithChildrenAsync(T item, bool recursive = false)
    {
        var database = await GetDatabaseAsync();
        await database.RunInTransactionAsync(connection =>
        {
            // This must come before the children, because Insert writes the new key into item.Id
            // and the children take profile.Id as their ProfileId.
            item.Id = 0;
            connection.Insert(item);

            if (item is ProfileModel profile)
            {
                InsertChild(connection, profile.ContactInfo, profile.Id);
                InsertChild(connection, profile.CoverLetter, profile.Id);
                profile.EducationList.ForEach(x => InsertChild(connection, x, profile.Id));
                profile.WorkExperiences.ForEach(x => InsertChild(connection, x, profile.Id));
                profile.ProjectList.ForEach(x => InsertChild(connection, x, profile.Id));
                profile.ReferenceList.ForEach(x => InsertChild(connection, x, profile.Id));
                // Each section is inserted before its entries, so section.Id holds the new key
                // that InsertEntries copies into SectionId.
                foreach (var section in profile.SectionList)
                {
                    InsertChild(connection, section, profile.Id);
                    InsertEntries(connection, section);
                }
            }
            else if (item is SectionModel section)
            {
                // A section inserted on its own copies only its entries, and its ProfileId stays
                // as the caller set it.
                InsertEntries(connection, section);
            }
        });
    }

    /// <summary>
    /// Without recursive, only the item's own row is deleted and any child rows stay in their
    /// tables. connection.Delete uses the primary key of the runtime type, which is why any entity
    /// can be passed as object.
    /// </summary>
    public async Task DeleteAsync(object item, bool recursive = false)
    {
        var database = await GetDatabaseAsync();
        await database.RunInTransactionAsync(connection =>
        {
            if (recursive && item is ProfileModel profile)
            {
                var id = profile.Id;
                // Entries are reached through their sections, so they are removed while the
                // section rows still exist to be listed.
                foreach (var section in connection.Table<SectionModel>().Where(x => x.ProfileId == id).ToList())
                    DeleteEntries(connection, section.Id);
                connection.Table<SectionModel>().Delete(x => x.ProfileId == id);
                connection.Table<ContactInformationModel>().Delete(x => x.ProfileId == id);
                connection.Table<CoverLetterModel>().Delete(x => x.ProfileId == id);
                connection.Table<EducationModel>().Delete(x => x.ProfileId == id);
                connection.Table<WorkExperienceModel>().Delete(x => x.ProfileId == id);
                connection.Table<ProjectModel>().Delete(x => x.ProfileId == id);
                connection.Table<ReferenceModel>().Delete(x => x.ProfileId == id);
            }
            else if (recursive && item is SectionModel section)
            {
                DeleteEntries(connection, section.Id);
            }

            // Runs in every case, after any children, inside the same transaction.
            connection.Delete(item);
        });
    }

    /// <summary>
    /// For a profile, every child property is replaced with what the database holds. A missing
    /// single child becomes a new object linked by ProfileId, so ContactInfo and CoverLetter are
    /// never null after a load. Types other than profile and section are returned as read.
    /// </summary>
    private static async Task LoadChildrenAsync(SQLiteAsyncConnection database, T item)
    {
        if (item is ProfileModel profile)
        {
            var id = profile.Id;
            // If several rows share this ProfileId, the first one returned is used.
            profile.ContactInfo = await database.Table<ContactInformationModel>().Where(x => x.ProfileId == id).FirstOrDefaultAsync()
                ?? new ContactInformationModel { ProfileId = id };
            profile.CoverLetter = await database.Table<CoverLetterModel>().Where(x => x.ProfileId == id).FirstOrDefaultAsync()
                ?? new CoverLetterModel { ProfileId = id };
            profile.EducationList = await database.Table<EducationModel>().Where(x => x.ProfileId == id).ToListAsync();
            profile.WorkExperiences = await database.Table<WorkExperienceModel>().Where(x => x.ProfileId == id).ToListAsync();
            profile.ProjectList = await database.Table<ProjectModel>().Where(x => x.ProfileId == id).ToListAsync();
            profile.ReferenceList = await database.Table<ReferenceModel>().Where(x => x.ProfileId == id).ToListAsync();
            profile.SectionList = await database.Table<SectionModel>().Where(x => x.ProfileId == id).ToListAsync();
            foreach (var section in profile.SectionList)
                await LoadEntriesAsync(database, section);
        }
        else if (item is SectionModel section)
        {
            await LoadEntriesAsync(database, section);
        }
    }

    /// <summary>
    /// Fills EntryList with every entry whose SectionId matches, giving an empty list when there
    /// are none.
    /// </summary>
    private static async Task LoadEntriesAsync(SQLiteAsyncConnection database, SectionModel section)
    {
        var id = section.Id;
        section.EntryList = await database.Table<EntryModel>().Where(x => x.SectionId == id).ToListAsync();
    }

    /// <summary>
    /// Zeroes the id so that Insert assigns a new one. ProfileId is set by pattern match because
    /// IEntity exposes only Id, and a type not listed here keeps its own foreign key.
    /// </summary>
    private static void InsertChild(SQLiteConnection connection, IEntity child, int profileId)
    {
        child.Id = 0;
        switch (child)
        {
            case ContactInformationModel x: x.ProfileId = profileId; break;
            case CoverLetterModel x: x.ProfileId = profileId; break;
            case EducationModel x: x.ProfileId = profileId; break;
            case WorkExperienceModel x: x.ProfileId = profileId; break;
            case ProjectModel x: x.ProfileId = profileId; break;
            case ReferenceModel x: x.ProfileId = profileId; break;
            case SectionModel x: x.ProfileId = profileId; break;
        }
        connection.Insert(child);
    }

    /// <summary>
    /// Must run after the section has been inserted, because it reads section.Id. Example: a
    /// section newly given id 12 with three entries yields three new entry rows with SectionId 12.
    /// </summary>
    private static void InsertEntries(SQLiteConnection connection, SectionModel section)
    {
        foreach (var entry in section.EntryList)
        {
            entry.Id = 0;
            entry.SectionId = section.Id;
            connection.Insert(entry);
        }
    }

    private static void DeleteEntries(SQLiteConnection connection, int sectionId)
    {
        connection.Table<EntryModel>().Delete(x => x.SectionId == sectionId);
    }
}
