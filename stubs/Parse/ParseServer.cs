// Not a Parse API: stands in for the Parse cloud service itself, in process. It keeps every saved object by
// class name (as snapshot copies) and the users' password hashes in memory; the Parse SDK stand-ins beside it
// talk to it under one lock. ParseFile bytes go to Application.persistentDataPath + "/ParseFiles".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Parse
{
    public static class ParseServer
    {
        internal static readonly object sync = new object();
        static readonly Dictionary<string, Dictionary<string, ParseObject>> classes = new Dictionary<string, Dictionary<string, ParseObject>>();
        static readonly Dictionary<string, string> passwordHashes = new Dictionary<string, string>();
        static readonly System.Random random = new System.Random();
        const string idChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>Not a Parse API: forgets every stored object and user and logs the current user out.
        /// Hosts call it when they reset.</summary>
        public static void Reset()
        {
            lock (sync)
            {
                classes.Clear();
                passwordHashes.Clear();
                ParseUser.currentUser = null;
            }
        }

        internal static string FilesFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "ParseFiles"); }
        }

        internal static string NewId(int length)
        {
            lock (sync)
                return new string(Enumerable.Range(0, length).Select(i => idChars[random.Next(idChars.Length)]).ToArray());
        }

        internal static void Save(ParseObject obj)
        {
            lock (sync)
            {
                DateTime now = DateTime.UtcNow;
                if (obj.ObjectId == null)
                    obj.ObjectId = NewId(10);
                if (obj.CreatedAt == null)
                    obj.CreatedAt = now;
                obj.UpdatedAt = now;
                Dictionary<string, ParseObject> stored;
                if (!classes.TryGetValue(obj.ClassName, out stored))
                    classes[obj.ClassName] = stored = new Dictionary<string, ParseObject>();
                stored[obj.ObjectId] = obj.Copy();
                ParseUser user = obj as ParseUser;
                if (user != null && user.password != null)
                {
                    passwordHashes[user.ObjectId] = Hash(user.password);
                    user.password = null;
                }
            }
        }

        /// <summary>Copies of the stored objects of a class, in the order they were first saved.</summary>
        internal static List<ParseObject> Find(string className)
        {
            lock (sync)
            {
                Dictionary<string, ParseObject> stored;
                return classes.TryGetValue(className, out stored) ? stored.Values.Select(o => o.Copy()).ToList() : new List<ParseObject>();
            }
        }

        /// <summary>A copy of the stored user with this username; given a password, only if it matches.</summary>
        internal static ParseUser FindUser(string username, string password)
        {
            lock (sync)
            {
                ParseUser user = (ParseUser)Find("_User").FirstOrDefault(u => Equals(Value(u, "username"), username));
                string hash;
                if (user != null && password != null && (!passwordHashes.TryGetValue(user.ObjectId, out hash) || hash != Hash(password)))
                    return null;
                return user;
            }
        }

        /// <summary>
        /// Passwords are kept as SHA-256 hex digests, unlike Parse Server, which stores bcrypt
        /// hashes.
        /// </summary>
        static string Hash(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
        }

        internal static object Value(ParseObject obj, string key)
        {
            switch (key)
            {
                case "objectId": return obj.ObjectId;
                case "createdAt": return obj.CreatedAt;
                case "updatedAt": return obj.UpdatedAt;
            }
            object value;
            return obj.fields.TryGetValue(key, out value) ? value : null;
        }

        static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is short || value is byte || value is decimal;
        }

        internal static bool Same(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDouble(a) == Convert.ToDouble(b);
            return Equals(a, b);
        }

        internal static int Compare(object a, object b)
        {
            if (a == null || b == null)
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a is string && b is string)
                return string.CompareOrdinal((string)a, (string)b);
            if (a is IComparable && a.GetType() == b.GetType())
                return ((IComparable)a).CompareTo(b);
            return 0;
        }

        internal static object CopyValue(object value)
        {
            Array array = value as Array;
            if (array != null)
                return array.Clone();
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                    copy[entry.Key] = CopyValue(entry.Value);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item));
                return copy;
            }
            return value;
        }
    }
}
