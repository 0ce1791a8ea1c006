using System;
using System.Collections.Generic;
using UnityEngine;

public class UIM40Manager : MonoBehaviour { public void RepositionTable() { } }
