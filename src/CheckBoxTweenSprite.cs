using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckBoxTweenSprite : MonoBehaviour { public void SetToggleActive() { } }
