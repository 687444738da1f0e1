/*
 * Stores any object per school code under a string key. It uses a Hashtable of per-school
 * Hashtables, and a school's table is created on the first write for that school.
 */
using System.Collections;

namespace AeriesExtract.Data
{
    public class DataCache
    {
        private Hashtable _Schools;

        public DataCache()
        {
            _Schools = new Hashtable();
        }

        /// <summary>
        /// Storing again under an existing school and key replaces the earlier value instead of
        /// throwing.
        /// </summary>
        public void CacheItem(int school, string key, object value)
        {
            if (!_Schools.ContainsKey(school))
            {
                Hashtable schoolCache = new Hashtable();
                _Schools.Add(school, schoolCache);
            }

            ((Hashtable)_Schools[school])[key] = value;
        }

        /// <summary>
        /// Returns null both for a missing entry and for a stored null; ContainsItem tells the two
        /// apart.
        /// </summary>
        public object GetItem(int school, string key)
        {
            if (!_Schools.ContainsKey(school))
            {
                return null;
            }

            if (!((Hashtable)_Schools[school]).ContainsKey(key))
            {
                return null;
            }

            return ((Hashtable)_Schools[school])[key];
        }

        public bool ContainsItem(int school, string key)
        {
            if (!_Schools.ContainsKey(school))
            {
                return false;
            }

            if (!((Hashtable)_Schools[school]).ContainsKey(key))
            {
                return false;
            }

            return true;
        }
    }
}
