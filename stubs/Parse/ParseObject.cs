// Stands in for the Parse Unity SDK's ParseObject: a class name, fields, and an id and dates given when it is
// saved to the in-process server (ParseServer), which keeps a snapshot copy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className) { ClassName = className; }

        public string ClassName { get; private set; }
        public string ObjectId { get; set; }
        public DateTime? CreatedAt { get; internal set; }
        public DateTime? UpdatedAt { get; internal set; }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public void Add(string key, object value) { fields.Add(key, value); }

        public T Get<T>(string key)
        {
            object value = fields[key];
            if (value is T)
                return (T)value;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public bool ContainsKey(string key) { return fields.ContainsKey(key); }

        public ICollection<string> Keys { get { return fields.Keys; } }

        public virtual Task SaveAsync()
        {
            return Task.Run(() => ParseServer.Save(this));
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        internal ParseObject Copy()
        {
            // A _User object is copied as a ParseUser, so the copies ParseServer.Find gives for
            // that class can be cast to ParseUser, as FindUser does.
            ParseObject copy = ClassName == "_User" ? new ParseUser() : new ParseObject(ClassName);
            copy.ObjectId = ObjectId;
            copy.CreatedAt = CreatedAt;
            copy.UpdatedAt = UpdatedAt;
            foreach (KeyValuePair<string, object> field in fields)
                copy.fields[field.Key] = ParseServer.CopyValue(field.Value);
            return copy;
        }
    }
}
