using UnityEngine;

/// <summary>
/// Added to a capture camera (ScreenGrab) so that, while isDoing is set, what the camera renders
/// into its RenderTexture gets an opaque alpha. Nothing is rendered headless: only the flag is
/// kept.
/// </summary>
public class CamRemoveAlphaFromRenderTex : MonoBehaviour
{
	public bool isDoing;
}
