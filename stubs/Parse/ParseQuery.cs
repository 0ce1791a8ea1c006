// Stands in for the Parse Unity SDK's ParseQuery<T>: an immutable chain of constraints, orders and a limit,
// run for real over the objects the in-process server (ParseServer) holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        List<Func<ParseObject, bool>> filters = new List<Func<ParseObject, bool>>();
        List<KeyValuePair<string, bool>> orders = new List<KeyValuePair<string, bool>>();
        /// <summary>
        /// -1 means no limit here, unlike the Parse service, which returns at most 100 results when
        /// a query sets no limit.
        /// </summary>
        int limit = -1;

        internal ParseQuery(string className) { this.className = className; }

        ParseQuery<T> Clone()
        {
            ParseQuery<T> query = (ParseQuery<T>)MemberwiseClone();
            query.filters = new List<Func<ParseObject, bool>>(filters);
            query.orders = new List<KeyValuePair<string, bool>>(orders);
            return query;
        }

        ParseQuery<T> Where(Func<ParseObject, bool> filter)
        {
            ParseQuery<T> query = Clone();
            query.filters.Add(filter);
            return query;
        }

        ParseQuery<T> Order(string key, bool descending)
        {
            ParseQuery<T> query = Clone();
            query.orders.Add(new KeyValuePair<string, bool>(key, descending));
            return query;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            return Where(o => ParseServer.Same(ParseServer.Value(o, key), value));
        }

        public ParseQuery<T> WhereNotEqualTo(string key, object value)
        {
            return Where(o => !ParseServer.Same(ParseServer.Value(o, key), value));
        }

        public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
        {
            List<object> list = values.Cast<object>().ToList();
            return Where(o => list.Any(v => ParseServer.Same(ParseServer.Value(o, key), v)));
        }

        /// <summary>A first call orders; each later OrderBy/OrderByDescending orders ties further.</summary>
        public ParseQuery<T> OrderBy(string key) { return Order(key, false); }

        /// <summary>
        /// Both OrderBy and OrderByDescending append a tie-break key here, unlike the Parse SDK,
        /// where they replace any earlier order and ThenBy adds one.
        /// </summary>
        public ParseQuery<T> OrderByDescending(string key) { return Order(key, true); }

        public ParseQuery<T> Limit(int count)
        {
            ParseQuery<T> query = Clone();
            query.limit = count;
            return query;
        }

        int CompareByOrders(ParseObject a, ParseObject b)
        {
            foreach (KeyValuePair<string, bool> order in orders)
            {
                int result = ParseServer.Compare(ParseServer.Value(a, order.Key), ParseServer.Value(b, order.Key));
                if (result != 0)
                    return order.Value ? -result : result;
            }
            return 0;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.Run<IEnumerable<T>>(() =>
            {
                IEnumerable<ParseObject> found = ParseServer.Find(className).Where(o => filters.All(f => f(o)));
                if (orders.Count > 0)
                    found = found.OrderBy(o => o, Comparer<ParseObject>.Create(CompareByOrders));
                if (limit >= 0)
                    found = found.Take(limit);
                return found.Cast<T>().ToList();
            });
        }
    }
}
