/// <summary>
/// An empty MonoBehaviour component that declares no fields or methods.
/// </summary>
public class DoubleTapDetector: UnityEngine.MonoBehaviour {

   
}
