/*
 * Memoizes a creator function per key for concurrent callers. Get reads the current dictionary
 * without locking. On a miss, AddValue copies the dictionary under the lock, adds the key to the
 * copy and swaps it in, so a dictionary that readers may hold is never modified.
 */
namespace Newtonsoft.Json.Utilities {
	using System;
	using System.Collections.Generic;
	
	internal class ThreadSafeStore<TKey, TValue> {
		private Dictionary<TKey, TValue> _store;
		private readonly Func<TKey, TValue> _creator;
		private readonly object _lock = new object();
		
		public ThreadSafeStore(Func<TKey, TValue> creator) {
			if (creator == null) {
				throw new ArgumentNullException("creator");
			}
			_creator = creator;
		}
		
		public TValue Get(TKey key) {
			if (_store == null) {
				return AddValue(key);
			}
			TValue value;
			if (!_store.TryGetValue(key, out value)) {
				return AddValue(key);
			}
			return value;
		}
		
		private TValue AddValue(TKey key) {
			// The creator runs outside the lock, so racing threads may both call it; both get back
			// the value that was stored first.
			TValue value = _creator(key);
			lock (_lock) {
				if (_store == null) {
					_store = new Dictionary<TKey, TValue> { { key, value } };
				}
				else {
					// double check locking
					TValue checkValue;
					if (_store.TryGetValue(key, out checkValue)) {
						return checkValue;
					}
					Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(_store);
					dictionary[key] = value;
					_store = dictionary;
				}
				return value;
			}
		}
	}
}
