/*
 * Saves a 64x128 PNG of this camera's view to persistent storage and sets a PlayerPrefs flag.
 * GrabScreen builds a child camera that draws into a render texture. One frame later
 * GrabScreenDelayed renders, reads and saves the image. A frame after that, the temporary camera
 * node is destroyed.
 */
using System.IO;
using UnityEngine;

public class ScreenGrab : MonoBehaviour 
{
	private Camera virtuCamera;
	private RenderTexture tempRT;
	public GameObject tempCamNode;

	public void GrabScreen()
	{
		
		tempRT = new RenderTexture (64, 128, 24);
		
		// A node left over from an earlier grab is destroyed first, so only one grab camera exists
		// at a time.
		if(tempCamNode != null)
			DoBreak();
			
		tempCamNode = new GameObject();
		tempCamNode.name = "grabCam";
		tempCamNode.transform.parent = this.transform;
		
		tempCamNode.transform.localRotation = Quaternion.identity;
		tempCamNode.transform.localPosition = Vector3.zero;
		
		virtuCamera = tempCamNode.gameObject.AddComponent("Camera") as Camera;
		// The copied field of view requires a Camera on this object.
		virtuCamera.fieldOfView = this.gameObject.GetComponent<Camera>().fieldOfView;
		
		CamRemoveAlphaFromRenderTex romoveAlphaScript = tempCamNode.gameObject.AddComponent("CamRemoveAlphaFromRenderTex") as CamRemoveAlphaFromRenderTex;
		romoveAlphaScript.isDoing = true;
		
		virtuCamera.depth = -1;

		virtuCamera.camera.targetTexture = tempRT;
		
		DHTools.Instance.InvokeNextFrame(GrabScreenDelayed);
	}
	
	void GrabScreenDelayed()
	{
		// ReadPixels reads from RenderTexture.active, so the target is made active first and the
		// previous one is put back afterwards.
		virtuCamera.camera.Render();
		
		RenderTexture prevActive = RenderTexture.active;
		RenderTexture.active = tempRT;
        
		Texture2D virtualPhoto = new Texture2D(64, 128, TextureFormat.RGB24, false);
		virtualPhoto.ReadPixels(new Rect(0, 0, 64, 128), 0, 0);

		byte[] bytes = virtualPhoto.EncodeToPNG();
		Destroy(virtualPhoto);

		File.WriteAllBytes(Application.persistentDataPath + "/loadScreenCapture.png", bytes);
		PlayerPrefs.SetInt("loadScreenCaptured", 1);
		
		RenderTexture.active = prevActive;
		
		// The texture is detached from the camera before it is destroyed.
		virtuCamera.camera.targetTexture = null;
		Destroy(tempRT);
		
		DHTools.Instance.InvokeNextFrame(DoBreak);
	}
	
	void DoBreak()
	{
		Destroy(tempCamNode);
	}

}
