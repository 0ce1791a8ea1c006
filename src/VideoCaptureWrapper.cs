/*
 * Bridges Unity to a Java video-capture class. Most static methods call one static Java method,
 * and each nested proxy class implements a Java callback interface, passing Java's calls on to the
 * C# delegates it holds. checkCapture chains the steps: Init connects, then capture support is
 * checked synchronously, file-mode support is checked asynchronously, and finally availability is
 * checked; a failure or suspension reports false. Every call opens and disposes its own Java class
 * handle, and only Init passes the current Unity activity.
 */
using System;
using UnityEngine;

public static class VideoCaptureWrapper
{
    /// <summary>
    /// Wraps the three delegates in a proxy and hands it to the Java Init, together with the
    /// current activity fetched from UnityPlayer. The using blocks dispose only the Java handles
    /// and not the proxy, so the proxy stays available for later callbacks.
    /// </summary>
    public static void Init(Action success, Action<string> failed, Action<int> suspend)
    {
        Debug.Log("Clien Start");
        var connectedStatusCallback = new ConnectedStatusCallback(success, failed, suspend);
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            using (AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject context = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mainActivityClass.CallStatic("Init", context, connectedStatusCallback);
                }
            }
        }
    }

    /// <summary>
    /// Java invokes these private handlers by name, so their names and parameter types must match
    /// the interface. A null delegate is skipped, so an unwanted event can be passed in as null.
    /// </summary>
    public class ConnectedStatusCallback : AndroidJavaProxy
    {
        public Action success;
        public Action<string> failed;
        public Action<int> suspend;

        public ConnectedStatusCallback(Action successIn, Action<string> failedIn, Action<int> suspendIn) : base(
            "com.example.sampledev.videocapture.MainActivity$ConnectedStatusCallback")
        {
            success = successIn;
            failed = failedIn;
            suspend = suspendIn;
        }

        void onConnected()
        {
            if (success!= null)
            {
                Debug.Log("onConnected is not empty : VideoCaptureAndroid");
                success();
            }
        }
        
        void onConnectionSuspended(int i)
        {
            if (suspend != null)
            {
                Debug.Log("suspend is not empty : VideoCaptureAndroid");
                suspend(i);
            }
        }

        void onConnectionFailed(string error)
        {
            if (failed != null)
            {
                Debug.Log("failed is not empty : VideoCaptureAndroid");
                failed(error);
            }
        }
    }

    /// <summary>
    /// Answers synchronously, unlike the file-mode and availability checks, which report through
    /// callbacks.
    /// </summary>
    public static bool isCaptureSupported()
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            return mainActivityClass.CallStatic<bool>("isCaptureSupported");
        }
    }

    /// <summary>
    /// Result proxy for the file-mode check. If its delegate is null, the result goes unreported.
    /// </summary>
    public class AnyFileModeCaptureSupportedCallback : AndroidJavaProxy
    {
        public Action<bool> result;
        
        public AnyFileModeCaptureSupportedCallback(Action<bool> onRes) : base(
            "com.example.sampledev.videocapture.MainActivity$AnyFileModeCaptureSupportedCallback")
        { 
            result = onRes;
        }
        
        void onResult(bool isSupported)
        {
            if (result != null)
                result(isSupported);
        }
    }


    public static void isAnyCaptureFileModeSupported(Action<bool> onRes)
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            mainActivityClass.CallStatic("isAnyCaptureFileModeSupported", new AnyFileModeCaptureSupportedCallback(onRes));
        }
    }

    /// <summary>
    /// The wrapped delegate is called each time Java invokes onAvailabilityChanged, with either
    /// true or false.
    /// </summary>
    public class AvailableCallback : AndroidJavaProxy
    {
        public Action<bool> availabilityChanged;
        
        public AvailableCallback(Action<bool> availabilityChangedIn) : base("com.example.sampledev.videocapture.MainActivity$AvailabilityCallback")
        {
            availabilityChanged = availabilityChangedIn;
        }

        void onAvailabilityChanged(bool isAvailable)
        {
            if (availabilityChanged != null)
            {
                Debug.Log("availability changed callback is not empty : VideoCaptureAndroid");
                availabilityChanged(isAvailable);
            }
        }
     }
    
    public static void isCaptureAvailable(Action<bool> onAvailStatusChanged)
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            mainActivityClass.CallStatic("isCaptureAvailable", new AvailableCallback(onAvailStatusChanged));
        }
    }

    /// <summary>
    /// Forwards raw integer capture states. startRecording shows the meaning it logs for codes 1
    /// through 4.
    /// </summary>
    public class StateCallback : AndroidJavaProxy
    {
        public Action<int> stateChanged;

        public StateCallback(Action<int> stateChangedIn) : base(
            "com.example.sampledev.videocapture.MainActivity$StateCallback")
        {
            stateChanged = stateChangedIn;
        }

        void onStateChanged(int state)
        {
            if (stateChanged != null)
                stateChanged(state);
        }
    }
    
    public static void startCapture(Action<int> stateCallback)
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            mainActivityClass.CallStatic("startCapture",  new StateCallback(stateCallback));
        }   
    }
    
    /// <summary>
    /// On the success path, Init connects, isCaptureSupported must return true, and some file mode
    /// must be supported; then onResult is handed directly to isCaptureAvailable as its
    /// availability callback. A connection failure or suspension calls onResult(false), so onResult
    /// can run more than once, for example true from availability and then false after a
    /// suspension.
    /// </summary>
    public static void checkCapture(Action<bool> onResult)
    {
        // The support checks run only inside the connection callback, so they never run after a
        // failed Init.
        Init(() => {
            Action<bool> supported = (bool isSupported) => {
                if (isSupported) {
                    isCaptureAvailable(onResult);
                } else {
                    Debug.Log("all filemode capture quality modes is unsupported");
                    onResult(false);
                }
            };
            
            // This check is synchronous, so a false answer reports at once, without starting the
            // asynchronous file-mode query.
            if (isCaptureSupported()) {
                isAnyCaptureFileModeSupported(supported);
            } else {
                Debug.Log("is capture supported false");
                onResult(false);
            }
        }, (string s) => {onResult(false);}, (int i) => {onResult(false);});
    }
    
    /// <summary>
    /// Starts capture with a handler that only logs state changes: 1 is shown, 2 started, 3 stopped
    /// and 4 dismissed. Any other code is ignored.
    /// </summary>
    public static void startRecording() {
            VideoCaptureWrapper.startCapture((stateCode) => { 
                if (stateCode == 1)
                    Debug.Log("state changed to SHOWN");
                else if (stateCode == 2)
                    Debug.Log("state changed to STARTED");
                else if (stateCode == 3)
                    Debug.Log("state changed to STOPPED");
                else if (stateCode == 4) 
                    Debug.Log("state changed to DISMISSED");
            }); 
    }
    
    /// <summary>
    /// A synchronous query answered by the Java class, in the same way as isCaptureSupported.
    /// </summary>
    public static bool isInstagramAvailable(){
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            return mainActivityClass.CallStatic<bool>("isInstagramAvailable");
        }
    }
    
    /// <summary>
    /// Takes no arguments and returns nothing. It differs from openInstagramView only in which Java
    /// method it invokes.
    /// </summary>
    public static void openInstagram()
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            mainActivityClass.CallStatic("openInstagram");
        }
    }
    
    public static void openInstagramView()
    {
        using (AndroidJavaClass mainActivityClass = new AndroidJavaClass("com.example.sampledev.videocapture.MainActivity"))
        {
            mainActivityClass.CallStatic("openInstagramView");
        }
    }
}
