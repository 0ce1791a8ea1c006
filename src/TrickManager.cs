using System;
using System.Collections.Generic;
using UnityEngine;

public class TrickManager : MonoBehaviour
{
    public static TrickManager Instance;
    public TrickListManager runBrowserTrickListManager;
    public void Initialize() { }
}
