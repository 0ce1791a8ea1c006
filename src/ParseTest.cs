/*
 * Keeps one GameObject alive across scene loads and draws four IMGUI buttons that query users,
 * sign up a fixed user, load a level and log in. A successful login chains through AfterLogin into
 * GetHighScores, which calls a cloud function and round-trips its reply through MiniJSONFenretec.
 * CheckNameMatch polls its query task from a coroutine, while the other Parse calls handle their
 * results only inside ContinueWith continuations. The timing fields tie GetRunsForLevel, GetRun
 * and TestFinish together: startDateTime marks the start, and runCounter counts finished GetRun
 * queries until it equals reps.
 */
using Parse;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
/// <summary>
/// Bootstrap for Parse cloud code tests.
/// </summary>
public class ParseTest : MonoBehaviour
{
    public int testPos;
    /// <summary>
    /// Number of GetRun completions after which TestFinish logs the elapsed time.
    /// </summary>
    public int reps;
    /// <summary>
    /// Incremented in each GetRun continuation and compared against reps.
    /// </summary>
    int runCounter;
    /// <summary>
    /// Set only in GetRunsForLevel; both elapsed-time logs measure from it.
    /// </summary>
    DateTime startDateTime;
    /// <summary>
    /// Cached in Start so the GetRunsForLevel continuation can build its file path from a plain
    /// field.
    /// </summary>
    string persistentPath;
    public string str1;
    public string str2;
    public string str3;
    void Start()
    {
        // Keeps this object, and therefore its buttons, through the load triggered by the load
        // level button.
        DontDestroyOnLoad(gameObject);
        persistentPath = Application.persistentDataPath;
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 150, 100), "Store new obj"))
        {
          StartCoroutine(CheckNameMatch());
        }
        if (GUI.Button(new Rect(150, 10, 150, 100), "sign up"))
        {
            Signup();
        }

        if (GUI.Button(new Rect(10, 300, 150, 100), "load level"))
        {
            Application.LoadLevel("Analytics_Final");
            // Deactivates this object, which survives the load because of DontDestroyOnLoad.
            transform.active = false;
        }
        if (GUI.Button(new Rect(150, 300, 150, 100), "login"))
        {
            Login();
        }
    }

    /// <summary>
    /// Runs the user query and waits for it by polling. It logs the count twice, once inside the
    /// continuation and once on the coroutine afterwards, then pauses the editor with Debug.Break.
    /// </summary>
    IEnumerator CheckNameMatch()
    {
        Debug.Log("start");
        // Queries the users, and filters out one username.
        var queryTest = ParseUser.Query.WhereNotEqualTo("username", "aoeu");

        IEnumerable<ParseObject> resultsTest = null;
        // If FindAsync faults, t.Result rethrows here, so queryTaskTest faults and the check below
        // handles it.
        var queryTaskTest = queryTest.FindAsync().ContinueWith(t =>
        {
            resultsTest = t.Result;
            Debug.Log(resultsTest.ToList().Count);
        });
        while (!queryTaskTest.IsCompleted)
        {
            yield return null;
        }
        if (queryTaskTest.IsFaulted)
        {
            Debug.LogError("query failed: " + queryTaskTest.Exception.InnerException.Message);
            yield break;
        }
        Debug.LogError("resultsTest.ToList().Count:" + resultsTest.ToList().Count);
        Debug.Break();
        
    }

    float tickTime
    {
        get
        {
            // DateTime.Now.Ticks counts 100-nanosecond intervals and is converted here to float.
            return DateTime.Now.Ticks;
        }
    }

    void Login()
    {
        Debug.Log("logging in");
        // Success continues to AfterLogin and then GetHighScores; failure logs each inner
        // exception's message and Parse error code.
        ParseUser.LogInAsync("G:0000000000", "G:0000000000").ContinueWith(queryTask => {

            if (queryTask.IsFaulted || queryTask.IsCanceled)
            {

                foreach (var e in queryTask.Exception.InnerExceptions)
                {

                    ParseException parseException = (ParseException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                Debug.Log("login success");
                AfterLogin();
            }

        });
    }

    void Signup()
    {
        var user = new ParseUser()
        {
            Username = "unityTest",
            Password = "unityTest",
            Email = "email@example.com"
        };

        // Custom eloRank field set before SignUpAsync, so it is part of the user being signed up.
        user["eloRank"] = 1400;
        Debug.Log("Signing up");

        user.SignUpAsync().ContinueWith(u =>
        {
            if (u.IsFaulted || u.IsCanceled)
            {


                foreach (var e in u.Exception.InnerExceptions)
                {

                    ParseException parseException = (ParseException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {

                Debug.Log("sign up success");
            }

        });
    }

    void AfterLogin()
    {
        GetHighScores();
    }

    /// <summary>
    /// Reads t.Result without checking for a fault, so a failed call rethrows inside the
    /// continuation instead of logging.
    /// </summary>
    void DoTest()
    {
        Debug.Log("Doing test");
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        ParseCloud.CallFunctionAsync<string>("fuckingTest", dictionary).ContinueWith(t =>
        {
            Debug.Log("Test result " + t.Result);
        });
    }

    /// <summary>
    /// Same cloud call and reply handling as GetHighScores in ParseErrorSlayer; the reply must be a
    /// dictionary with a List&lt;object&gt; under result.
    /// </summary>
    void GetHighScores()
    {
        Debug.Log("Getting high scores 0");
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        ParseCloud.CallFunctionAsync<object>("getHighScoresTable", dictionary).ContinueWith(t =>
        {
            Debug.Log("continue");
        if (t.IsFaulted || t.IsCanceled)
        {
            Debug.Log("error");
            foreach (var e in t.Exception.InnerExceptions)
                {
                    ParseException parseException = (ParseException) e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
        else
            {
                IDictionary<string, object> dict = (Dictionary<string, object>) t.Result;

                List<object> highScores = (List<object>) dict["result"];
                Debug.Log("result:" + highScores);
                var tempSer = MiniJSONFenretec.jsonEncode(highScores);
                Debug.Log("tempSer:" + tempSer);
                Debug.Log(MiniJSONFenretec.jsonDecode(tempSer));
            }
        });
    }

    /// <summary>
    /// Records startDateTime, then calls getEloMatchingRunsForALevel with eloRank 1400, limit 15,
    /// gameMode 0 and a level name.
    /// </summary>
    void GetRunsForLevel()
    {
        startDateTime = DateTime.Now;
        Debug.Log("Getting runs");
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("eloRank", 1400);
        dictionary.Add("limit", 15);
        dictionary.Add("gameMode", 0);
        dictionary.Add("levelName", "StonerPlaza_Final");
        
        ParseCloud.CallFunctionAsync<object>("getEloMatchingRunsForALevel", dictionary).ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                foreach (var e in t.Exception.InnerExceptions)
                {
                    ParseException parseException = (ParseException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                Debug.Log("runs success");
                // Only a List<object> reply is processed; its first entry must be a dictionary
                // holding a ParseObject under theRun, so an empty list throws at runs[0].
                if (t.Result is List<object>)
                {
                    Debug.Log("t:" + t);
                    List<object> runs = t.Result as List<object>;
                    Debug.Log("Length:" + runs.Count);
                    Debug.Log("0" + runs[0]);

                    Debug.Log("1:" + (runs[0] as ParseObject));
                    var firstRun = runs[0] as Dictionary<string, object>;
                    var theRun = (ParseObject)firstRun["theRun"];

                    // list of parse object
                    var tempSer = MiniJSONFenretec.jsonEncode(t.Result);
                    // Writes the JSON encoding of the whole reply to hooby.txt under the cached
                    // persistent path.
                    FileIO.WriteStringToFileFullPath(tempSer, persistentPath + "/hooby.txt");

                    
                    Debug.Log("finished " + DateTime.Now.Subtract(startDateTime));
                }
            }

        });
        // ContinueWith does not block, so this line runs without waiting for the cloud call.
        Debug.Log("starting");
    }

    void GetRun()
    {
        // Asks for the Run with the highest eloRank on the given level in game mode 0, limited to
        // one result.
        var query = ParseObject.GetQuery("Run").WhereEqualTo("levelName", "StonerPlaza_Final").OrderByDescending("eloRank").WhereEqualTo("gameMode", 0).Limit(1);
        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> results = t.Result;
            // Logs the counter before incrementing it, so the first completion prints 0 and then
            // passes 1 to TestFinish.
            Debug.Log(runCounter);
            runCounter++;
            TestFinish(runCounter, reps);
        });
    }
    /// <summary>
    /// Logs the elapsed time since startDateTime only when counter equals target exactly, e.g. on
    /// the third completion with reps 3; later completions go past it and log nothing.
    /// </summary>
    void TestFinish(int counter, int target)
    {
        if (counter == target)
        {
            Debug.Log("finished " + DateTime.Now.Subtract(startDateTime));
        }
    }

}
