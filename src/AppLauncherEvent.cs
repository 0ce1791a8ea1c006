/*
 * Keeps one GameObject alive across scene loads, and logs each success or error message it
 * receives before passing it on to a static delegate.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AppLauncherEvent : MonoBehaviour
{
    void Start ()
    {
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(this.gameObject);
    } 

    public static Action<string> onSuccess;
    public static Action<string> onError;

    private void OnSuccess(string message)
    {
        Debug.Log("OnSuccess"+message+":AppLaunchEvent");
        // The null check lets messages arrive safely before anyone has subscribed.
        if (onSuccess != null) onSuccess(message);
    }

    private void OnError(string message)
    {
        Debug.Log("OnError" + message + ":AppLaunchEvent");

        if (onError != null) onError(message);
    }

}
