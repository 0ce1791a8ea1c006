/*
 * Moves Unity asset bundles between the app's persistent data folder and a Parse backend. An
 * upload stores a bundle as one or more ParseFiles, plus a ParseObject whose class is the bundle's
 * name and which holds a chunk count and the chunk URLs. A download reads the newest such object,
 * fetches the chunks into Bundles, merges them with Import, and then loads the result through
 * GetAssetFromBundle. Parse task continuations may run off the main thread, so coroutine starts
 * and callbacks go through Dispatcher. Awake must run before any other member, since it sets the
 * cached data path and Instance.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using System.Linq;
using Parse;
using UnityEngine.SceneManagement;

public class BundleManager :MonoBehaviour {

    /// <summary>
    /// Largest bundle size in bytes that is uploaded as a single file. Merge also expects every
    /// chunk except the last to be exactly this size, so the uploader and the downloader must use
    /// the same value.
    /// </summary>
    public static int BundleChunkSize = 10000000;
    
    /// <summary>
    /// Copied from Application.persistentDataPath in Awake. It is null until then, so paths built
    /// earlier would lack the folder prefix.
    /// </summary>
    static string ApplicationPersistentDataPath;

    static ParseUser user;

    /// <summary>
    /// Middle part of every bundle file name, e.g. the name g1 gives g1.Android.unity3d.
    /// </summary>
    static string buildTarget = "Android";

    static  BundleManager _instance;

    public static BundleManager Instance
    {
        get {
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        DontDestroyOnLoad(this);
        ApplicationPersistentDataPath = Application.persistentDataPath;
        // Each Awake overwrites the instance, so Instance returns the last BundleManager to wake.
        _instance = this;
    }

    /// <summary>
    /// Looks for the bundle file locally. If it is missing, the coroutine downloads the newest
    /// chunks, merges them via Import and only then loads the file. All work happens before the
    /// first yield, so the coroutine ends in its first step while loading goes on through
    /// callbacks.
    /// </summary>
    IEnumerator DlAsync(string name, System.Action<UnityEngine.Object> callback)
    {
        string fullPath = ApplicationPersistentDataPath + "/Bundles/" + name + "." + buildTarget + ".unity3d";

        Action GetCallback = () =>
        {
            
            // Started through Dispatcher so that StartCoroutine runs on the main thread even when
            // this action comes from a Parse continuation.
            Instance.StartCoroutine(Instance.GetAssetFromBundle(fullPath, callback));
        };

        Debug.LogError("full path:" + fullPath);
            if (File.Exists(fullPath))
            {

            Debug.Log("local");
            Dispatcher.Instance.Invoke(GetCallback);

            }
            else
            {
            Debug.Log("remote");
                // If the download or the merge fails, the inner callbacks never run and callback
                // is never called.
                Instance.DownloadBundle(name, ()=>
                {
                    
                    Instance.Import(name, ()=>
                    {
                        Dispatcher.Instance.Invoke(GetCallback);
                    });
                });
            }
        

        yield return null;
    }

    /// <summary>
    /// Reads the bundle through WWW with a file URL and hands the loaded AssetBundle to callback.
    /// With a null callback the bundle is simply dropped.
    /// </summary>
    IEnumerator GetAssetFromBundle(string fullName, System.Action<UnityEngine.Object> callback)
    {
        WWW www = new WWW("file://" + fullName);
        yield return www;

        // return the created bundle though the callback
        if (callback != null)
        {
            
            callback(www.assetBundle);
        }
       
        yield return null;
    }

    public void Login()
    {
        Debug.Log("Login user ...");

            try
            {
                // The continuation runs when the login task ends, and a failed login is only
                // logged. The catch sees only exceptions thrown while starting the call, not those
                // from the task.
                ParseUser.LogInAsync(adminUserName, adminPassword).ContinueWith(t =>
                {
                    if (t.IsFaulted)
                    {
                        Debug.Log("exception " + t.Exception.GetBaseException().Message);
                        return;
                    }
                    Debug.Log("Logged In as admin!");
                });
            }
            catch (Exception ex)
            {
                Debug.Log("exception " + ex.Message);
            }
    }

    public void LoginWithCallback(Action callback)
    {
        Debug.Log("Login user ...");

        try
        {
            // callback runs inside the task continuation and only after a successful login, so
            // nothing is called when login fails.
            ParseUser.LogInAsync(adminUserName, adminPassword).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Debug.Log("exception " + t.Exception.GetBaseException().Message);
                    return;
                }
                Debug.Log("Logged In as admin!");
                if(callback!=null)
                {
                    callback();
                }
            });
        }
        catch (Exception ex)
        {
            Debug.Log("exception " + ex.Message);
        }
    }


    public void UploadAllGears()
    {
       

        // Matches every .unity3d file in Bundles whose name contains a g.
        string[] filePaths = System.IO.Directory.GetFiles(ApplicationPersistentDataPath +"/Bundles/", "*g*.unity3d");
        // Keeps the text after the last slash, e.g. .../Bundles/g1.Android.unity3d gives
        // g1.Android.unity3d.
        string[] fileNames = filePaths.Select(f => f.Substring(f.LastIndexOf("/") + 1, f.Length- f.LastIndexOf("/") - 1)).ToArray();
     
      
        string fileExtension = "." + buildTarget + ".unity3d";
        // Drops the 16-character .Android.unity3d suffix, so g1.Android.unity3d becomes g1.
        string[]  bundleNames = fileNames.Select(g => g.Substring(0, (g.Length - fileExtension.Length) ) ).ToArray();

        for (int i = 0; i < bundleNames.Length; i++)
        {
            // Copied on each iteration so that each callback logs its own index and not the final
            // loop value.
            int idx = i;
            UploadBundle(bundleNames[i], () => {

                Debug.Log("gear " + idx + " uploaded");
            });
        }

    }

    public void UploadAllScenes()
    {
       

        // Same steps as UploadAllGears, but for files whose names contain an s.
        string[] filePaths = System.IO.Directory.GetFiles(ApplicationPersistentDataPath + "/Bundles/", "*s*.unity3d");
        string[] fileNames = filePaths.Select(f => f.Substring(f.LastIndexOf("/") + 1, f.Length - f.LastIndexOf("/") - 1)).ToArray();


        string fileExtension = "." + buildTarget + ".unity3d";
        string[] bundleNames = fileNames.Select(g => g.Substring(0, (g.Length - fileExtension.Length))).ToArray();

        for (int i = 0; i < bundleNames.Length; i++)
        {
            int idx = i;
            UploadBundle(bundleNames[i], () => {

                Debug.Log("scene " + idx + " uploaded");
            });
        }

    }
    

    public void Get(string name, System.Action<UnityEngine.Object> callback)
    {
       

        // Queued so that the coroutine starts from Dispatcher.Update on the main thread; the
        // caller may be on any thread.
        Dispatcher.Instance.Invoke(() =>
        {
          
            Instance.StartCoroutine(DlAsync(name, callback));
        });
    }

    public bool uploadSceneBundlesAfterLoginFromStart = false;

    public bool uploadGearsBundlesAfterLoginFromStart = false;

    // The admin account's name and password are set in the scene; the code ships none.
    public string adminUserName;

    public string adminPassword;

    void Start () {
        Debug.Log("Apd" + Application.persistentDataPath);

      

         // Uploads need the admin session, so they are started only from the login callback. Gears
         // are started first when both flags are set.
         if (uploadSceneBundlesAfterLoginFromStart || uploadGearsBundlesAfterLoginFromStart)
        {
             LoginWithCallback(() => {
          
            
                if(uploadGearsBundlesAfterLoginFromStart)
                {

                    UploadAllGears();
                }
                if (uploadSceneBundlesAfterLoginFromStart)
                {

                    UploadAllScenes();
                }
                
            });

           
        }

    }

    public void SignUp()
    {
        Debug.Log("Registrating user admin...");

        try
        {
            // Signs up a new Parse user from the inspector credentials. Any failure is only
            // logged.
            var user = new ParseUser()
            {
                Username = adminUserName,
                Password = adminPassword,
                Email = "admin@example.com"
            };
            user.SignUpAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Debug.Log("exception " + t.Exception.GetBaseException().Message);
                    return;
                }
                Debug.Log("Signed up as admin!");
            });
        }
        catch (Exception ex)
        {
            Debug.Log("exception " + ex.Message);
        }
    }
    
    /// <summary>
    /// The Task and relativePath arguments are ignored; these overloads only forward to the
    /// name-based versions.
    /// </summary>
    void DownloadBundle(Task<ParseUser> t, string relativePath, string name, Action callback = null)
    {
        DownloadBundle( name, callback);

    }

    void DownloadBundle(Task t, string relativePath, string name, Action callback = null)
    {
        DownloadBundle(name, callback);
    }
    void UploadBundle(Task<ParseUser> t, string relativePath, string name, Action callback = null)
    {
        UploadBundle(name, callback);
    }

    void UploadBundle(Task t, string relativePath, string name, Action callback = null)
    {
        UploadBundle(name, callback);
    }
    /// <summary>
    /// Uploads one bundle by name. A whole file up to BundleChunkSize goes up as one ParseFile.
    /// Otherwise, when the whole file is absent, the numbered chunk files already in Bundles are
    /// uploaded. In both cases a ParseObject whose class is the bundle name records length and the
    /// chunk0 to chunkN-1 URLs, and callback runs after that object is saved.
    /// </summary>
    public void UploadBundle(string name, Action callback = null)
    {
        string dirPath = ApplicationPersistentDataPath + "/Bundles/";
        string relativePath = ApplicationPersistentDataPath + "/Bundles/" + name;
        // There is no leading dot here; the format below adds it, giving name.Android.unity3d.
        string fileExtension = buildTarget + ".unity3d";
        string fullPath = string.Format("{0}.{1}", relativePath, fileExtension);
        Debug.Log("full path to asset " + fullPath);

        // Files over the limit are uploaded only as chunk files, and the whole file must then be
        // absent; otherwise the final branch is taken.
        if (File.Exists(fullPath) && !IsNeededToSplit(fullPath))
        {
           
            ParseFile scenefile = new ParseFile(name, File.ReadAllBytes(fullPath));
          
            var saveScene = scenefile.SaveAsync();
            // The ParseFile URL is read only after its save completes, since the server assigns it
            // on save.
            Task.WhenAll(saveScene).ContinueWith((t) =>
            {
               
                
               
               
                    Debug.Log("uploaded level file ");
                ParseObject sceneURLS = new ParseObject(name);
                // Stored as a string, which StartDownloadChunks parses back.
                sceneURLS["length"] = "1";
                sceneURLS["chunk0"] = scenefile.Url.OriginalString;

                   

                      var saveURIS =  sceneURLS.SaveAsync();
                        Task.WhenAll(saveURIS).ContinueWith((tURI) =>
                        {
                          
                            Debug.Log("after uploading Url file " + sceneURLS.ObjectId + "url" + scenefile.Url.OriginalString);
                          if(callback!=null)
                            {
                                callback();
                            }
                        });

                    });
             
        }
        else if(!File.Exists(fullPath) && Directory.GetFiles(dirPath, "*" + name + "." + fileExtension).Length>0)
        {
            // Chunk files are named index plus bundle name, e.g. 0g1.Android.unity3d. Sorting by
            // length and then by text keeps numeric order, so 10g1 follows 9g1 and file i fills
            // chunk i.
            string[] filePaths = Directory.GetFiles(dirPath, "*" + name + "." + fileExtension).OrderBy(n => n.Length).ThenBy(n => n).ToArray();

            ParseFile[] levels = new ParseFile[filePaths.Length];

            var saveSceneChunkLucidaFunc = new Func<Task, ParseObject>((t) => {
                Debug.Log("ParseFile Object to scene " + name + "Uploaded sucesfully chunk ");

                return null;
            });

            Task[] savesAll = new Task[filePaths.Length];
            for (int i = 0; i < filePaths.Length; i++)
            {
          
                // Takes the file name up to its first dot as the ParseFile name, e.g.
                // .../Bundles/0g1.Android.unity3d gives 0g1.
                string fname = filePaths[i].Substring(dirPath.Length, filePaths[i].Length - dirPath.Length- (filePaths[i].Length - filePaths[i].IndexOf(".", dirPath.Length))) ;
                levels[i] = new ParseFile(fname, File.ReadAllBytes(filePaths[i]));
                savesAll[i] = levels[i].SaveAsync().ContinueWith(saveSceneChunkLucidaFunc);

            }
            ParseObject sceneURLS = new ParseObject(name);

            // Runs after every chunk save has finished, so each chunk URL is set. The chunk fields
            // follow the sorted file order.
            var saveAllSceneChunksAndLucidaFuncs = new Func<Task, ParseObject>((saveAll) => {
              
                sceneURLS["length"] = filePaths.Length.ToString();
                for (int i = 0; i < filePaths.Length; i++)
                {

                    sceneURLS["chunk"+i.ToString()] = levels[i].Url.OriginalString;

                }
                var saveChunkURIS = new Func<Task, ParseObject>((saveURI) => {
                    Debug.Log("saved URIS " + sceneURLS.ObjectId);
                    if (callback != null)
                    {
                        callback();
                    }
                    return null;
                });
                sceneURLS.SaveAsync().ContinueWith(saveChunkURIS);
                return null;
        });

           
            // callback is called only after the URL object itself is saved, through saveChunkURIS.
            Task.WhenAll(savesAll).ContinueWith(saveAllSceneChunksAndLucidaFuncs);

        }
        else
        {
            Debug.Log("file scene "+relativePath+"cant be uiploaded because it doesnt exported to persistent data path Folder  use Asset Export ");
        }





    }

    /// <summary>
    /// Fetches every object of the bundle's class, oldest first, and downloads from the last one,
    /// which is the newest upload. A query fault or an empty result is only logged, and callback is
    /// then never called.
    /// </summary>
    public void DownloadBundle(string name, Action callback = null)
    {

        ParseQuery<ParseObject> query = ParseObject.GetQuery(name).OrderBy("createdAt");

        Action<Task<IEnumerable<ParseObject>>> GetLast = (t) => {
            if (t.IsFaulted)
            {
                Debug.Log("query for bundle " + name + " failed " + t.Exception.GetBaseException().Message);
                return;
            }
            IEnumerable<ParseObject> results = t.Result;
            ParseObject last = results.LastOrDefault();

            if (last != null)
            {

                // StartDownloadChunks starts a coroutine, so it is queued to the main thread
                // instead of running in this continuation.
                Dispatcher.Instance.Invoke(() => {
                    StartDownloadChunks(name, last, callback);
                });
            }
            else
            {
                Debug.Log("last updated bundle for " + name + "is returning null state ");
            }

        };
        query.FindAsync().ContinueWith(GetLast);
    }

    /// <summary>
    /// Rebuilds the URL list from length and chunk0 to chunkN-1. A non-numeric length parses to 0,
    /// which gives an empty list that DownloadChunks only logs.
    /// </summary>
    void StartDownloadChunks(string name, ParseObject sceneURLObject, Action callback)
    {
   
        List <string> urls = new List<string>(0); 
       string lenthStirng = sceneURLObject.Get<string>("length") ;
        int length = 0;
        int.TryParse(lenthStirng, out length);
        for (int i = 0; i < length; i++)
        {
            urls.Add(sceneURLObject.Get<string>("chunk" + i.ToString()));

        }
            StartCoroutine(DownloadChunks(name, urls.ToArray(), callback));

    }

    /// <summary>
    /// Downloads the listed URLs into Bundles. A single URL is written straight to the final bundle
    /// file; several URLs are written as numbered chunk files for Import to merge. callback is
    /// queued on Dispatcher only when the expected files exist.
    /// </summary>
    public IEnumerator DownloadChunks(string name, string[] urls, Action callback)
    {
        if (!Directory.Exists(ApplicationPersistentDataPath + "/Bundles/"))
        {
            Directory.CreateDirectory(ApplicationPersistentDataPath + "/Bundles/");

        }


        string dirPath = ApplicationPersistentDataPath + "/Bundles";
        string relativePath = ApplicationPersistentDataPath+"/Bundles/"+name;
        string fileExtension = "."+buildTarget+ ".unity3d";
        string fullPath = relativePath + fileExtension ;

        int length = urls.Length;
        int counter = 0;
        // Set when an exception message mentions time. The whole do loop then restarts from the
        // first URL.
        bool retry;

        do
        {
            retry = false;

            if (length == 1)
            {
                WWW chunkRequest = new WWW(urls[0]);

                yield return chunkRequest;
                try
                {
                    var data = chunkRequest.bytes;

                    // A failed request writes nothing, but callback still runs if a file from an
                    // earlier download is already there.
                    if (chunkRequest.error == null)
                        File.WriteAllBytes(fullPath, data);
                    if (File.Exists(fullPath))
                    {
                        if (callback != null)
                        {

                            Dispatcher.Instance.Invoke(callback);
                        }
                    }
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("time"))
                    {
                        counter++;
                        // Counts 1 to 4 set retry and count 5 does not, so there are at most five
                        // attempts in all.
                        if (counter < 5)
                        {
                            Debug.Log("timeout " + name+"retry"+counter);
                            retry = true;

                        }
                    }
                }
            }
            else if (length > 1)
            {


                for (int i = 0; i < length; i++)
                {
                    WWW chunkRequest = new WWW(urls[i]);


                    yield return chunkRequest;

                    try
                    {
                        var data = chunkRequest.bytes;

                        // Chunk i is saved as i followed by the name, e.g. 0g1.Android.unity3d,
                        // which is the naming that Import and UploadBundle sort by.
                        if (chunkRequest.error == null)
                            File.WriteAllBytes(dirPath + "/" + i + name + fileExtension, data);
                    }
                    catch (Exception ex)
                    {

                        if (ex.Message.Contains("time"))
                        {
                            counter++;
                            if (counter < 5)
                            {
                                Debug.Log("timeout " + name + "retry" + counter);
                                retry = true;

                            }
                        }
                    }

                    // Ends this pass at the first timeout so that the outer loop can start again
                    // from chunk 0.
                    if (retry)
                    {
                        break;
                    }
                }

                // Success means the pattern *name.Android.unity3d finds exactly as many files as
                // there are URLs; otherwise callback is not called.
                if (!retry && Directory.GetFiles(dirPath, "*" + name + fileExtension).Length == length)
                {


                    Debug.Log("Download completed succesfully for" + name + " number of chunks is " + length);
                    if (callback != null)
                    {

                        Dispatcher.Instance.Invoke(callback);
                    }



                }
            }
            else
            {
                Debug.Log("Level " + name + "length onnserver is less than 1");
            }
        }
        while (retry);

        yield return null;
    }

    /// <summary>
    /// Reads the whole file into memory only to get its size. A file of exactly BundleChunkSize
    /// bytes is not split.
    /// </summary>
    public bool IsNeededToSplit(string fullPath)
    {
        byte[] bundleData = File.ReadAllBytes(fullPath);

        return bundleData.Length> BundleChunkSize;
    }

    /// <summary>
    /// Makes sure name.Android.unity3d exists, merging chunk files when only chunks are present,
    /// then calls callback. It returns without calling callback when the folder is missing, when no
    /// file matches, or when the merge writes nothing.
    /// </summary>
    public void Import(string name, Action callback = null)
    {

        string dirPath = Application.persistentDataPath + "/Bundles/";
        string fullPath = Application.persistentDataPath + "/Bundles/"+ name + "." + buildTarget + ".unity3d";




        if (!Directory.Exists(Application.persistentDataPath + "/Bundles/"))
        {
            Debug.LogError("No directory with downloaded scene files Bundles");
            return;
        }

        // The pattern *name.Android* matches both the whole file and chunks such as
        // 0g1.Android.unity3d.
        if (!File.Exists(fullPath) && Directory.GetFiles(dirPath, "*"+name+"."+buildTarget+"*").Length == 0)
        {
            Debug.Log("No bundle with   "+ name+"  founded in " + dirPath+ " download bundle chunks first ");
            return;

        }


        if (File.Exists(fullPath))
        {
            if (callback != null)
            {
                callback();
            }

        }
        else if (Directory.GetFiles(dirPath, "*"+name+ "." + buildTarget + "*").Length > 0)
        {

            // Uses the same length-then-text order as the upload, so chunk 10 follows chunk 9.
            Merge(Directory.GetFiles(dirPath, "*"+name+"." + buildTarget + "*").OrderBy(n => n.Length).ThenBy(n => n).ToArray(),dirPath, fullPath);

            if (File.Exists(fullPath))
            {
                Debug.Log("Scene"+name+" merged to "+fullPath);
                if (callback != null)
                {
                    callback();
                }
            }

        }

    }


    /// <summary>
    /// Joins chunk files into one buffer and writes it to fullPath, copying each chunk at offset i
    /// * BundleChunkSize. A short chunk before the end, or a last chunk of BundleChunkSize bytes or
    /// more, stops the merge without writing. Example: chunks of 10,000,000, 10,000,000 and
    /// 4,000,000 bytes give a 24,000,000-byte file, with the chunks at offsets 0, 10,000,000 and
    /// 20,000,000.
    /// </summary>
    public void Merge(string[] chunkPaths, string dirPath, string fullPath)
    {
        foreach (var cp in chunkPaths)
        {
            Debug.Log("cp " + cp);
        }
        Debug.Log("Merge " + dirPath +"  fullpath "+fullPath);
        int finalSize = 0;

        for (int i = 0; i < chunkPaths.Length; i++)
        {
            // The first pass reads every chunk only to total the size; the second pass reads each
            // chunk again.
            finalSize += File.ReadAllBytes(chunkPaths[i]).Length;
        }

        Debug.Log("finalSize " + finalSize);

        byte[] buff = new byte[finalSize];
        bool success = true;
        for (int i = 0; i < chunkPaths.Length; i++)
        {
            byte[] chunkData = File.ReadAllBytes(chunkPaths[i]);

            if (chunkData.Length < BundleChunkSize && (i + 1) < chunkPaths.Length)
            {
                Debug.Log("size of the chunk " + i + "in " + fullPath + "wrong sized should be full " + BundleChunkSize);
                success = false;
                break;
            }
            else if (chunkData.Length >= BundleChunkSize && (i + 1) == chunkPaths.Length)
            {
                Debug.Log("size of the last chunk " + i + "in " + fullPath + "wrong sized should be less than " + BundleChunkSize);
                success = false;
                break;
            }

            else
            {
                chunkData.CopyTo(buff, i * BundleChunkSize);
            }
        }

        if (success)
        {
            Debug.Log("success merge for " + fullPath + "write to internal drive ");
            File.WriteAllBytes(fullPath, buff);

        }
    }
}
