/*
 * Generic async store for items keyed by string id; writes return a success flag, and reads return
 * one item or all.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIMENIX.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
