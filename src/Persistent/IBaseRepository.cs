/*
 * Data access contract: filtered reads of whole graphs, lookup by id, insert-or-update, inserts
 * that copy a whole graph, and deletes that can cascade to children.
 */
using System.Linq.Expressions;

namespace NetMauiDocxResumeCreator.Persistent;

public interface IBaseRepository<T>
{
    Task<List<T>> GetAllWithChildrenAsync(Expression<Func<T, bool>> predicate = null, bool recursive = false);
    Task<T> GetItemAsync(int id);
    Task<int> SaveItemAsync(T item);
    Task InsertWithChildrenAsync(T item, bool recursive = false);
    Task DeleteAsync(object item, bool recursive = false);
}
