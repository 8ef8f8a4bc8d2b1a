/*
 * Contract for a key-value cache that can be loaded in bulk, enumerated, queried by key, written
 * to and emptied.
 */
using System.Collections.Generic;

namespace System.Caching
{
    public interface ICache<TKey, TValue>
    {
        IEnumerable<KeyValuePair<TKey, TValue>> GetAll();

        void Initialize(IEnumerable<KeyValuePair<TKey, TValue>> items);

        bool Contains(TKey key);

        bool TryGet(TKey key, out TValue value);

        bool TryPut(TKey key, TValue value);

        void Clear();
    }
}
