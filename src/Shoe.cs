using System;
using System.Collections.Generic;
using UnityEngine;

public class Shoe : MonoBehaviour   // base (inferred)
{
    public bool isKickingShoe;
    public bool isFlippingShoe;
    public LeftRight leftRight;   // only printed (inferred type)
}
