/*
 * Draws a grid of IMGUI buttons, each starting one action, mostly Parse SDK calls, and logs the
 * outcome to the Unity console. Most actions run as coroutines that start a Parse task and then
 * poll IsCompleted once per frame with yield return null. The result is therefore read and logged
 * on the coroutine only after the task ends. Button size and spacing come from the size and space
 * fields, scaled to screen width. Login, sign-up and the save paths share ParseUser.CurrentUser
 * and testUserName, so logging in or signing up first decides what CurrentUserSave and
 * StoreLocally see.
 */
using Parse;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

public class ParseErrorSlayer : MonoBehaviour
{
    /// <summary>
    /// Button edge length in pixels for a 640-pixel-wide screen; _size scales it to the actual
    /// width.
    /// </summary>
    public int size;
    /// <summary>
    /// Gap in pixels between neighbouring buttons, added to _size without scaling.
    /// </summary>
    public int space;
    /// <summary>
    /// Truncates Screen.width * size / 640 to an int, e.g. size 100 on a 1280-wide screen gives
    /// 200.
    /// </summary>
    int _size
    {

        get
        {
            return (int) (Screen.width * (size / 640f));

        }
    }
    /// <summary>
    /// Distance from one button's origin to the next in either direction; with size 100, space 10
    /// and width 1280 it is 210, so column 2 starts at x = 420.
    /// </summary>
    int _increment {
        get
        {
            return _size + space;

        }
    }

    /// <summary>
    /// Lays the buttons out as a four-column grid where column c and row r sit at (c * _increment,
    /// r * _increment); GUI.Button returns true for a click, so each action starts once per click.
    /// </summary>
    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0 * 0, _size, _size), "Login"))
        {
            LoginUser();

        }
        if (GUI.Button(new Rect(0 + _increment, 0 * 0, _size, _size), "Logout"))
        {
            LogoutUser();

        }
        if (GUI.Button(new Rect(0 + _increment * 2, 0 * 0, _size, _size), "User Save"))
        {
            UserSave();
        }
        if (GUI.Button(new Rect(0 + _increment * 3, 0 * 0, _size, _size), "Obj Save"))
        {
            ObjSave();
        }
        if (GUI.Button(new Rect(0, 0 + _increment, _size, _size), "Analytics"))
        {
            Analytics();
        }
        if (GUI.Button(new Rect(0 + _increment, 0 + _increment, _size, _size), "Remote Log"))
        {
            RemoteLog();
        }
        if (GUI.Button(new Rect(0 + _increment * 2, 0 + _increment, _size, _size), "Sign up"))
        {
            UserSignup();
        }
        if (GUI.Button(new Rect(0 + _increment * 3, 0 + _increment, _size, _size), "Register Device"))
        {
            RegisterDevice();
        }
        if (GUI.Button(new Rect(0, 0 + _increment * 2, _size, _size), "UpdateRunPlays"))
        {
            UpdateRunPlays();
        }
        if (GUI.Button(new Rect(0 + _increment, 0 + _increment * 2, _size, _size), "CurrentUserSave"))
        {
            CurrentUserSave();
        }
        if (GUI.Button(new Rect(0 + _increment * 2, 0 + _increment * 2, _size, _size), "CoroutCrash"))
        {
            CoroutineCrash();
        }
        if (GUI.Button(new Rect(0 + _increment * 3, 0 + _increment * 2, _size, _size), "StoreLocally"))
        {
            StoreLocally();
        }
        // The only button in the fourth row.
        if (GUI.Button(new Rect(0, 0 + _increment * 3, _size, _size), "60 Tasks"))
        {
            TaskBomb();
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    void RemoteLog()
    {
        StartCoroutine(RemoteLogCo());
    }

    /// <summary>
    /// Builds a RemoteLogs object and waits one frame, then starts SaveAsync and polls it each
    /// frame; IsFaulted is read only after completion, so the logged flag is final.
    /// </summary>
    IEnumerator RemoteLogCo()
    {
        var logObj = new ParseObject("RemoteLogs");
        logObj.Add("Player", "test_slayer");

        yield return null;

        var saveTask = logObj.SaveAsync();
        while (!saveTask.IsCompleted)
        {
            yield return null;
        }

        Debug.Log("Remote log completed! task faulted:" + saveTask.IsFaulted);

    }

    void Analytics()
    {
        Dictionary<string, string> dimensions = new Dictionary<string, string> {
              { "Level", null},
              { "Triggered By", "test script" }
        };
    }
    void ObjSave()
    {
        StartCoroutine(ObjSaveCo());
    }

    /// <summary>
    /// Same wait-one-frame, save and poll sequence as RemoteLogCo, applied to a CrashLogs object.
    /// </summary>
    IEnumerator ObjSaveCo()
    {
        ParseObject crashLog = new ParseObject("CrashLogs") { };
        crashLog.Add("Device", "iPhoneYo");
        yield return null;


        var saveTask = crashLog.SaveAsync();
        while (!saveTask.IsCompleted)
        {
            yield return null;
        }

        Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
    }

    void UserSave()
    {
        StartCoroutine(UserSaveCo());
    }

    IEnumerator UserSaveCo()
    {
        // A new ParseUser stored through SaveAsync rather than SignUpAsync; the custom
        // boardSelection field is set before the save starts.
        ParseUser user = new ParseUser()
        {
            Username = "test",
            Password = "test",
            Email = "test"
        };
        user["boardSelection"] = "yoyo";
        yield return null;


        var saveTask = user.SaveAsync();
        while (!saveTask.IsCompleted)
        {
            yield return null;
        }

        Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
    }



    void LoginUser()
    {
        StartCoroutine(LoginUserCo());
    }

    /// <summary>
    /// Counts completed LoginUserCo runs; it is logged with a post-increment, so the first login
    /// prints 0.
    /// </summary>
    public int counter;
    /// <summary>
    /// Used as both username and password by LoginUserCo and UserSignupCo, and as both halves of
    /// the sign-up email.
    /// </summary>
    public string testUserName;
    IEnumerator LoginUserCo()
    {
        ParseObject queryResult = null;
        Debug.Log("login ");

        // The loop keeps the coroutine waiting on Unity's frame loop until the login task ends,
        // whether it succeeds or faults.
        var logInTask = ParseUser.LogInAsync(testUserName, testUserName);
        while (!logInTask.IsCompleted) { yield return null; }

        if (ParseUser.CurrentUser != null && !ParseUser.CurrentUser.IsAuthenticated)
        {
            Debug.Log("currenyuser!=null and isauthenticated");
        }
        // CurrentUser is null-checked before IsAuthenticated is read, so the log line cannot throw
        // when no user is set.
        Debug.Log("Finished login yo - ParseUser.CurrentUser:" + ParseUser.CurrentUser + " logInTask.IsFaulted:" + logInTask.IsFaulted + " ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated));

        Debug.Log("logins:" + counter++);

        if (logInTask.IsFaulted)
        {
            // Exception is an AggregateException; each inner exception is logged on its own line.
            foreach (var e in logInTask.Exception.InnerExceptions)
            {
                Debug.Log(e.Message);
            }
        }

    }

    /// <summary>
    /// Calls the getHighScoresTable cloud function with no parameters and handles the reply in a
    /// continuation. The reply must be a Dictionary&lt;string, object&gt; whose result entry is a
    /// List&lt;object&gt;, or the casts throw. On failure, each inner exception is cast to
    /// ParseException to read its Code.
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
                    ParseException parseException = (ParseException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                IDictionary<string, object> dict = (Dictionary<string, object>)t.Result;

                List<object> highScores = (List<object>)dict["result"];
                Debug.Log("result:" + highScores);
                // Round-trips the scores through MiniJSONFenretec encode and decode, logging both
                // the JSON text and the decoded value.
                var tempSer = MiniJSONFenretec.jsonEncode(highScores);
                Debug.Log("tempSer:" + tempSer);
                Debug.Log(MiniJSONFenretec.jsonDecode(tempSer));
            }
        });

    }

    /// <summary>
    /// Uses the blocking LogOut, so the log line below runs after the call has returned.
    /// </summary>
    void LogoutUser()
    {
        ParseUser.LogOut();
        Debug.Log("logged out user:" + ParseUser.CurrentUser + "   isnull:" + (ParseUser.CurrentUser == null) + "     ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated));
    }

    /// <summary>
    /// Task-based logout that polls LogOutAsync once per frame until it completes.
    /// </summary>
    IEnumerator LogoutUserCo()
    {
        ParseObject queryResult = null;
        Debug.Log("logout ");

        var logoutTask = ParseUser.LogOutAsync();
        while (!logoutTask.IsCompleted) { yield return null; }

        Debug.Log("Finished out you");
    }

    void UserSignup()
    {
        StartCoroutine(UserSignupCo());
    }

    IEnumerator UserSignupCo()
    {
        var user = new ParseUser()
        {
            Username = testUserName,
            Password = testUserName,
            Email = string.Format("{0}@{0}.com", testUserName)
        };




        Debug.Log("about to sign up");


        // Waits one frame before SignUpAsync is started.
        yield return null;

        var SignupTask = user.SignUpAsync();
        while (!SignupTask.IsCompleted) { yield return null; }

        Debug.Log("Signup attempt completed! task faulted:" + SignupTask.IsFaulted);
        // Reports whether sign-up left a current user and whether that user is authenticated.
        Debug.Log("Currentuser:" + ParseUser.CurrentUser + "   isnull:" + (ParseUser.CurrentUser == null) + "     ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated));
    }

    /// <summary>
    /// Sends deviceType and deviceToken to the registerADevice cloud function; the continuation
    /// logs only whether the call faulted, not its string result.
    /// </summary>
    void RegisterDevice()
    {
        var testPlatform = "ios";
        var testToken = "12345";

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("deviceType", testPlatform);
        dictionary.Add("deviceToken", testToken);
        ParseCloud.CallFunctionAsync<string>("registerADevice", dictionary).ContinueWith(t1 =>
        {
            Debug.Log("Registered for push task faulted:" + t1.IsFaulted);
        });
    }



    void UpdateRunPlays()
    {
        StartCoroutine(UpdateRunPlaysCo());
    }

    /// <summary>
    /// Looks up Run objects whose objectId is in a two-entry list, one entry null, and passes any
    /// matches to RunManager.Instance.UpdateSavedRuns.
    /// </summary>
    IEnumerator UpdateRunPlaysCo()
    {
        Debug.Log("updating run plays");
        var objectIds = new List<string>();
        objectIds.Add("aoeu");
        objectIds.Add(null);

        var query = ParseObject.GetQuery("Run").WhereContainedIn("objectId", objectIds);
        IEnumerable<ParseObject> runs = null;
        // If FindAsync faults, reading t.Result rethrows inside this continuation, which leaves
        // runs null and makes queryTask itself faulted.
        var queryTask = query.FindAsync().ContinueWith(t =>
        {
            runs = t.Result;
        });
        // runs is set inside the continuation, and it is read only after the task has completed.
        while (!queryTask.IsCompleted) { yield return null; }
        // runs == null is logged as true after a failed query.
        Debug.Log("run plays retrieved " + (runs == null) + " task faulted:" + queryTask.IsFaulted);
        if (runs != null)
        {
            // Materialises the sequence once, so Count and UpdateSavedRuns see the same list.
            var runList = runs.ToList();

            Debug.Log("count:" + runList.Count);
            if (runList != null)
            {
                RunManager.Instance.UpdateSavedRuns(runList);
            }
        }


    }






    void CurrentUserSave()
    {
        StartCoroutine(CurrentUserSaveCo());
    }

    /// <summary>
    /// Returns without saving when there is no current user; otherwise it sets boardSelection,
    /// waits one frame and polls SaveAsync like the other save coroutines.
    /// </summary>
    IEnumerator CurrentUserSaveCo()
    {
        Debug.Log("saving current user");
        if (ParseUser.CurrentUser == null)
        {
            Debug.Log("no current user!");
            yield break;
        }
        ParseUser.CurrentUser["boardSelection"] = "yoyo2";
        yield return null;

        var saveTask = ParseUser.CurrentUser.SaveAsync();
        while (!saveTask.IsCompleted)
        {
            yield return null;
        }

        Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
    }

    void CoroutineCrash() {
        StartCoroutine(CoroutineCrashCo());
    }

    IEnumerator CoroutineCrashCo() {
        // Waits one frame, so the code after it runs from Unity's coroutine scheduler rather than
        // inside the OnGUI call that started it.
        yield return null;
        GameObject bob = null;
        Debug.Log(bob.name);
    }

    /// <summary>
    /// Copies fields of an authenticated current user into PlayerPrefs, falling back to
    /// PlayerManager statics for keys the user lacks; it writes nothing when there is no
    /// authenticated user.
    /// </summary>
    public void StoreLocally() {
        if (ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated)
        {
            PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.Username.ToString());
            PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("userAlias") ? ParseUser.CurrentUser["userAlias"].ToString() : PlayerManager.userAlias);
            // A present key must hold a bool, which is mapped to 1 or 0; a missing key stores 0.
            PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("hasLinkedWithFacebook") ? (bool)ParseUser.CurrentUser["hasLinkedWithFacebook"] ? 1 : 0 : 0);
            PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("hasLinkedWithFacebook") ? (bool)ParseUser.CurrentUser["hasLinkedWithFacebook"] ? 1 : 0 : 0);
            PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("profilePictureURL") ? ParseUser.CurrentUser["profilePictureURL"].ToString() : string.Empty);
            // Convert.ToSingle accepts any stored numeric type, e.g. an integer eloRank of 1400
            // becomes 1400f.
            PlayerPrefs.SetFloat("testPref", ParseUser.CurrentUser.ContainsKey("eloRank") ? Convert.ToSingle(ParseUser.CurrentUser["eloRank"]) : PlayerManager.eloRank);

            PlayerPrefs.SetString("testPref", "1");
            // Stars
            PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("stars") ? Convert.ToInt32(ParseUser.CurrentUser["stars"]) : PlayerManager.stars);
            PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("stance") ? Convert.ToInt32(ParseUser.CurrentUser["stance"]) : PlayerManager.stance);
            // Stores 1 only when Tutorial_Complete converts to 1; any other stored value, e.g. 0,
            // falls back to PlayerManager.tutorialComplete rather than storing 0.
            PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("Tutorial_Complete") ? Convert.ToInt32(ParseUser.CurrentUser["Tutorial_Complete"]) == 1 ? 1 : PlayerManager.tutorialComplete : PlayerManager.tutorialComplete);


            if (ParseUser.CurrentUser.ContainsKey("FaveRunsStored"))
            {
                // Uses the value directly when it is already a Dictionary<string, int>. Otherwise
                // it casts the value with as to Dictionary<string, object>, which gives null for
                // any other type, and converts it with DictStringIntFromParseObject.
                var tempDict = ParseUser.CurrentUser["FaveRunsStored"] is Dictionary<string, int> ? ParseUser.CurrentUser["FaveRunsStored"] as Dictionary<string, int> : DictStringIntFromParseObject(ParseUser.CurrentUser["FaveRunsStored"] as Dictionary<string, object>);
            }
            if (ParseUser.CurrentUser.ContainsKey("PublicRunsCompleted"))
            {
                // Same two-way conversion as FaveRunsStored, applied to PublicRunsCompleted.
                var tempDict = ParseUser.CurrentUser["PublicRunsCompleted"] is Dictionary<string, int> ? ParseUser.CurrentUser["PublicRunsCompleted"] as Dictionary<string, int> : DictStringIntFromParseObject(ParseUser.CurrentUser["PublicRunsCompleted"] as Dictionary<string, object>);
            }
            if (ParseUser.CurrentUser.ContainsKey("GearPurchaseList"))
            {
                var tempDict = ParseUser.CurrentUser["GearPurchaseList"] is Dictionary<string, int> ? ParseUser.CurrentUser["GearPurchaseList"] as Dictionary<string, int> : DictStringIntFromParseObject(ParseUser.CurrentUser["GearPurchaseList"] as Dictionary<string, object>);
            }
            if (ParseUser.CurrentUser.ContainsKey("ChallengeList"))
            {
                var tempDict = ParseUser.CurrentUser["ChallengeList"] is Dictionary<string, int> ? ParseUser.CurrentUser["ChallengeList"] as Dictionary<string, int> : DictStringIntFromParseObject(ParseUser.CurrentUser["ChallengeList"] as Dictionary<string, object>);
            }
        

        // Still inside the authenticated branch, so CurrentUser is non-null for these three reads.
        PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("shoeSelection") ? ParseUser.CurrentUser["shoeSelection"].ToString() : PlayerManager.shoeSelection);
        PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("boardSelection") ? ParseUser.CurrentUser["boardSelection"].ToString() : PlayerManager.boardSelection);
        PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("lastPlayedLevel") ? ParseUser.CurrentUser["lastPlayedLevel"].ToString() : PlayerManager.lastPlayedLevel);
      }
        else
        {
                Debug.Log("no current user!");
        }
    }

    /// <summary>
    /// Forwards to DHTools.DictConvert; it is static, so no instance is needed.
    /// </summary>
    public static Dictionary<string, int> DictStringIntFromParseObject(Dictionary<string, object> inputObj)
    {
        return DHTools.DictConvert(inputObj);
    }

    /// <summary>
    /// Starts two TaskBombCo coroutines in the same frame, so both queries are in flight at once.
    /// </summary>
    void TaskBomb()
    {
        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(TaskBombCo());
        }
    }

    /// <summary>
    /// Queries users for one fixed username and waits for the result; it logs only when the query
    /// task faulted, and successful results stay in a local that is not reported.
    /// </summary>
    IEnumerator TaskBombCo() {
        var query = ParseUser.Query.WhereEqualTo("username", "100000000000000000000");

        IEnumerable<ParseUser> results = null;
        var queryTask = query.FindAsync().ContinueWith(t =>
        {
            results = t.Result;
        });
        while (!queryTask.IsCompleted)
        {
            yield return null;
        }

        if (queryTask.IsFaulted) {
            Debug.Log("bomb done IsFaulted:" + queryTask.IsFaulted);
            yield break;
        }
    }
}
