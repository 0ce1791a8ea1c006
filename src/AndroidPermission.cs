/*
 * Names two Android permissions and relays permission results from Java. PermissionCallback
 * implements a Java interface, and it forwards each callback, with its request code, to one of
 * four static delegates shared by every instance.
 */
using System;
using UnityEngine;

public static class AndroidPermission
{
    public enum Permission    {
        WRITE_EXTERNAL_STORAGE,
        READ_PHONE_STATE
    }
    public static Permission WRITE = Permission.WRITE_EXTERNAL_STORAGE;
    public static Permission PHONE = Permission.READ_PHONE_STATE;
}

public class PermissionCallback : AndroidJavaProxy
{
    public static Action<int> grantedEvent;
    public static Action<int> deniedEvent;
    public static Action<int> rationaleEvent;
    public static Action<int,string> exceptionEvent;
    /// <summary>
    /// Java invokes these private handlers by method name, so the names must match the interface.
    /// Each delegate must be assigned before Java calls back.
    /// </summary>
    public PermissionCallback() : base("com.Sampledev.DummyActivity.D$PermissionHandler") {
    }

    void onPermissionGranted(int code)
    {
        grantedEvent(code);
    }

    void onPermissionDenied(int code)
    {
        deniedEvent(code);
    }

    void onShowRationale(int code)
    {
        rationaleEvent(code);
    }

    void onPermissionException(int code, string msg)
    {
        exceptionEvent(code,msg);
    }

}
