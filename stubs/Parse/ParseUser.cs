// Stands in for the Parse Unity SDK's ParseUser (class "_User"): sign-up, log-in against the in-process server
// (ParseServer), the current user and log-out. The password is kept only as a hash on the server.
using System;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseUser : ParseObject
    {
        internal static ParseUser currentUser;
        internal string password;

        public ParseUser() : base("_User") { }

        public static ParseUser CurrentUser { get { return currentUser; } }

        public static ParseQuery<ParseUser> Query { get { return new ParseQuery<ParseUser>("_User"); } }

        public string Username
        {
            get { return ParseServer.Value(this, "username") as string; }
            set { this["username"] = value; }
        }

        public string Password { set { password = value; } }

        public string Email
        {
            get { return ParseServer.Value(this, "email") as string; }
            set { this["email"] = value; }
        }

        public string SessionToken { get; private set; }

        public bool IsAuthenticated
        {
            get
            {
                ParseUser current = currentUser;
                return SessionToken != null && current != null && current.ObjectId == ObjectId;
            }
        }

        public override Task SaveAsync()
        {
            return Task.Run(() =>
            {
                if (ObjectId == null)
                    throw new InvalidOperationException("A ParseUser must be signed up before it is saved.");
                ParseServer.Save(this);
            });
        }

        /// <summary>
        /// No check here that a username and password were set, unlike the Parse SDK, which throws
        /// InvalidOperationException when either is empty.
        /// </summary>
        public Task SignUpAsync()
        {
            return Task.Run(() =>
            {
                lock (ParseServer.sync)
                {
                    if (ParseServer.FindUser(Username, null) != null)
                        throw new ParseException(ParseException.ErrorCode.UsernameTaken, "username " + Username + " already taken");
                    ParseServer.Save(this);
                    LogInAs(this);
                }
            });
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return Task.Run(() =>
            {
                lock (ParseServer.sync)
                {
                    ParseUser user = ParseServer.FindUser(username, password ?? string.Empty);
                    if (user == null)
                        throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters");
                    LogInAs(user);
                    return user;
                }
            });
        }

        static void LogInAs(ParseUser user)
        {
            user.SessionToken = "r:" + ParseServer.NewId(25);
            currentUser = user;
        }

        public static void LogOut()
        {
            lock (ParseServer.sync)
            {
                if (currentUser != null)
                    currentUser.SessionToken = null;
                currentUser = null;
            }
        }

        public static Task LogOutAsync()
        {
            return Task.Run(() => LogOut());
        }
    }
}
