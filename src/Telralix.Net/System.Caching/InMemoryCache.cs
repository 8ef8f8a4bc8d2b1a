/*
 * Keeps key-value pairs in a dictionary guarded by one lock object, so every operation on the
 * cache runs under that lock. Reads hand out copies or single values rather than the dictionary
 * itself. Writes either replace the whole contents or insert-or-overwrite one entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace System.Caching
{
    public class InMemoryCache<TKey, TValue> : ICache<TKey, TValue>
    {
        private readonly object _sync = new object();
        private readonly Dictionary<TKey, TValue> _cache = new Dictionary<TKey, TValue>();

        #region ICache<TKey,TValue> Members

        public IEnumerable<KeyValuePair<TKey, TValue>> GetAll()
        {
            lock (_sync)
            {
                // Copies the entries while the lock is held, so callers can enumerate the list
                // after the lock is released without seeing later changes.
                return new List<KeyValuePair<TKey, TValue>>(_cache);
            }
        }

        public void Initialize(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            lock (_sync)
            {
                // Existing entries are dropped rather than merged, and null items leaves the cache
                // empty; a duplicate key makes Add throw, keeping the entries added before it.
                _cache.Clear();

                if (items != null)
                    foreach (var item in items)
                        _cache.Add(item.Key, item.Value);
            }
        }

        public bool Contains(TKey key)
        {
            lock (_sync)
            {
                return _cache.ContainsKey(key);
            }
        }

        public bool TryGet(TKey key, out TValue value)
        {
            lock (_sync)
            {
                return _cache.TryGetValue(key, out value);
            }
        }

        public bool TryPut(TKey key, TValue value)
        {
            try
            {
                lock (_sync)
                {
                    // Returns false only when the dictionary throws, for example on a null key;
                    // the exception goes to debug output instead of propagating.
                    if (!_cache.ContainsKey(key))
                        _cache.Add(key, value);
                    else
                        _cache[key] = value;
                }

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return false;
        }

        public void Clear()
        {
            lock (_sync)
            {
                _cache.Clear();
            }
        }

        #endregion ICache<TKey,TValue> Members
    }
}
