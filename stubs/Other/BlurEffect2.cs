// Stands in for BlurEffect2, a Standard-Assets blur image effect: only switched on and off (nothing is drawn headless).
using UnityEngine;

public class BlurEffect2 : MonoBehaviour { }
