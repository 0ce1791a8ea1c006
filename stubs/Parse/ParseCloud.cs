// Stands in for the Parse Unity SDK's ParseCloud. The game's cloud code is its server and is not rebuilt: each
// function the game calls answers from the objects the in-process server (ParseServer) holds, in the shape its
// callers read; any other name faults with ScriptFailed, as Parse does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseCloud
    {
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            return Task.Run(() =>
            {
                object result = Call(name, parameters);
                if (result is T)
                    return (T)result;
                return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
            });
        }

        static object Call(string name, IDictionary<string, object> parameters)
        {
            try
            {
                switch (name)
                {
                    case "countUntestedRuns": return ParseServer.Find("Run").Count(r => !Equals(ParseServer.Value(r, "tested"), true));
                    case "countTestedRuns": return ParseServer.Find("Run").Count(r => Equals(ParseServer.Value(r, "tested"), true));
                    case "getHighScoresTable": return HighScoresTable();
                    case "getEloMatchingRunsForALevel": return EloMatchingRuns(parameters);
                    case "registerADevice": return RegisterDevice(parameters);
                    case "fuckingTest": return "ok";
                }
            }
            catch (Exception e) when (!(e is ParseException))
            {
                throw new ParseException(ParseException.ErrorCode.ScriptFailed, e.Message);
            }
            throw new ParseException(ParseException.ErrorCode.ScriptFailed, "function not found");
        }

        static double Number(ParseObject obj, string key, double missing)
        {
            object value = ParseServer.Value(obj, key);
            return value == null ? missing : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>"result": the users that have an eloRank, highest first; "ranks": their places.</summary>
        static Dictionary<string, object> HighScoresTable()
        {
            List<object> users = ParseServer.Find("_User").Where(u => u.ContainsKey("eloRank"))
                .OrderByDescending(u => Number(u, "eloRank", 0)).Cast<object>().ToList();
            return new Dictionary<string, object>
            {
                { "result", users },
                { "ranks", Enumerable.Range(1, users.Count).Cast<object>().ToList() }
            };
        }

        /// <summary>The level's runs of the game mode, closest eloRank first, up to the limit, each as
        /// { "theRun": run }.</summary>
        static List<object> EloMatchingRuns(IDictionary<string, object> parameters)
        {
            double eloRank = Convert.ToDouble(parameters["eloRank"], CultureInfo.InvariantCulture);
            return ParseServer.Find("Run")
                .Where(r => ParseServer.Same(ParseServer.Value(r, "levelName"), parameters["levelName"]) && ParseServer.Same(ParseServer.Value(r, "gameMode"), parameters["gameMode"]))
                .OrderBy(r => Math.Abs(Number(r, "eloRank", double.PositiveInfinity) - eloRank))
                .Take(Convert.ToInt32(parameters["limit"], CultureInfo.InvariantCulture))
                .Select(r => (object)new Dictionary<string, object> { { "theRun", r } }).ToList();
        }

        /// <summary>Stores (or updates) the device's "Installation" object and answers its id.</summary>
        static string RegisterDevice(IDictionary<string, object> parameters)
        {
            lock (ParseServer.sync)
            {
                ParseObject device = ParseServer.Find("Installation").FirstOrDefault(i => Equals(ParseServer.Value(i, "deviceToken"), parameters["deviceToken"]))
                    ?? new ParseObject("Installation");
                device["deviceType"] = parameters["deviceType"];
                device["deviceToken"] = parameters["deviceToken"];
                ParseServer.Save(device);
                return device.ObjectId;
            }
        }
    }
}
