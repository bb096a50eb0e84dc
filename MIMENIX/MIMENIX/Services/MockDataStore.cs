/*
 * Keeps items in a list and completes every call at once with Task.FromResult. Items match by Id
 * using string equality; adding never checks for a repeated Id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MIMENIX.Models;

namespace MIMENIX.Services
{
    /// <summary>
    /// In-memory store behind the Browse pages; items live as long as the app runs.
    /// </summary>
    public class MockDataStore : IDataStore<Item>
    {
        readonly List<Item> items = new List<Item>();

        public Task<bool> AddItemAsync(Item item)
        {
            items.Add(item);
            return Task.FromResult(true);
        }

        public Task<bool> UpdateItemAsync(Item item)
        {
            // Only the first item with that Id is replaced; with no match nothing changes and
            // false is returned.
            int index = items.FindIndex(i => i.Id == item.Id);
            if (index >= 0)
            {
                items[index] = item;
            }
            return Task.FromResult(index >= 0);
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            // Removes every item with that Id, so repeated Ids all go at once.
            return Task.FromResult(items.RemoveAll(i => i.Id == id) > 0);
        }

        public Task<Item> GetItemAsync(string id)
        {
            return Task.FromResult(items.FirstOrDefault(i => i.Id == id));
        }

        public Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            return Task.FromResult<IEnumerable<Item>>(items.ToList());
        }
    }
}
