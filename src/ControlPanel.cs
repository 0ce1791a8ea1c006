/*
 * Keeps its object across scene loads and logs in through the Parse SDK on Start. Once login
 * succeeds, it calls two cloud functions one after the other and logs their counts. Each step is
 * chained with ContinueWith, so nothing here blocks the caller. A failed login logs every inner
 * exception and skips the counting.
 */
using UnityEngine;
using Parse;
using System.Collections.Generic;

public class ControlPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
		
		Login();
	}
	
	void Login(){
		Debug.Log("logging in");
		 ParseUser.LogInAsync("PARSE_USERNAME", "PARSE_PASSWORD").ContinueWith(queryTask =>
 		  {
				if (queryTask.IsFaulted || queryTask.IsCanceled)
				  {
				    foreach (var e in queryTask.Exception.InnerExceptions)
				    {
				      ParseException error = (ParseException)e;
				      Debug.Log("Error message " + error.Message);
				      Debug.Log("Error code: " + error.Code);
				    }
				  }
				  else
				  {
		       Debug.Log("login success");
		    	 RunQuery();
				  }
 		  });
	}
	
	void RunQuery(){
		  Debug.Log("about to count runs");

		// Because the result is read as object, each count is logged whatever type the cloud
		// function returns.
		ParseCloud.CallFunctionAsync<object>("countUntestedRuns", new Dictionary<string, object>()).ContinueWith(t =>
		{
		  Debug.Log("done 1");
		  
		  // A failed count logs its error. The second count runs only after the first count
		  // completes.
		  if (t.IsFaulted)
		    Debug.Log("Untested runs error: " + t.Exception.InnerException.Message);
		  else
		    Debug.Log("Untested runs:" + t.Result);
		  
		   ParseCloud.CallFunctionAsync<object>("countTestedRuns", new Dictionary<string, object>()).ContinueWith(u =>
			{
			  Debug.Log("done 2");
			  
			  if (u.IsFaulted)
			    Debug.Log("Tested runs error: " + u.Exception.InnerException.Message);
			  else
			    Debug.Log("Tested runs:" + u.Result);
			});
		});
		}
}
