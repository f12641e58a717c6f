/*
 * Keeps a small most-recently-used list of TestResultCollection objects, one per appliance row, so
 * repeated requests reuse an already built collection. GetCollection builds and stores a
 * collection only on a miss. Every hit moves its entry to the end of the list, and an add past the
 * limit drops the front entry, the one used longest ago.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarreBex.BusinessLayer
{
    public static class TestResultCollectionCache
    {
        /// <summary>
        /// This is the upper bound on cached collections. With 10, adding an eleventh collection
        /// removes the front entry.
        /// </summary>
        private static int maxCacheCollectionCount = 10;
        private static List<TestResultCollection> cache = new List<TestResultCollection>();

        public static TestResultCollection GetCollection(BrowserDataSet.AppliancesRow applianceRow)
        {
            lock(cache)
            {
                TestResultCollection collection = getFromCache(applianceRow);
                if(collection == null)
                {
                    collection = new TestResultCollection(applianceRow);
                    addToCache(collection);
                }
                return collection;
            }
        }

        public static void ClearCache()
        {
            cache = new List<TestResultCollection>();
        }

        // use this when you change a property of a test result wich will change other comparation results
        // for example changing status from NVT to Tested
        // also use this when adding a new test result
        public static void ClearCollection(BrowserDataSet.AppliancesRow applianceRow)
        {
            lock(cache)
            {
                TestResultCollection collection = getFromCache(applianceRow);
                if(collection != null)
                {
                    cache.Remove(collection);
                }
            }
        }

        /// <summary>
        /// Matches on ApplianceRow with ==. A hit is removed and re-added so that the end of the
        /// list always holds the most recently used entry. Returns null on a miss.
        /// </summary>
        private static TestResultCollection getFromCache(BrowserDataSet.AppliancesRow applianceRow)
        {
            TestResultCollection collection = cache.Find(delegate(TestResultCollection col){ return col.ApplianceRow == applianceRow;});
            if(collection != null)
            {
                cache.Remove(collection);
                cache.Add(collection);
            }
            return collection;
        }

        private static void addToCache(TestResultCollection collection)
        {
            cache.Add(collection);
            if(cache.Count > maxCacheCollectionCount)
            {
                // Only one entry is removed per add, so lowering MaxCacheCollectionCount shrinks
                // the list one add at a time.
                cache.RemoveAt(0);
            }
        }

        public static int MaxCacheCollectionCount
        {
            get { return maxCacheCollectionCount; }
            set { maxCacheCollectionCount = value; }
        }
    }
}
