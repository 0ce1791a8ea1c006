/*
 * Places and fills a slider that shows how far the body has spun, mirroring it left or right by
 * the sign of the rotation. SetScreenPos turns a screen pixel position into UI-local coordinates.
 * UpdateBodyRotSlider maps the angle onto the slider, and LerpBodyRotSlider eases toward a target
 * angle before calling it.
 */
using UnityEngine;

public class BodyRotSlider : MonoBehaviour {
	public UIRoot uiRoot;
	public float yOffset;
		
	private float _bodyRot;
	public UISlider slider;
	public Transform controllerThumb;

	public void SetScreenPos(Vector2 pos)
	{
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			screenHeight = QualityManager.Instance.editorScreenRes.y;
			screenWidth = QualityManager.Instance.editorScreenRes.x;
		}


		// Maps pos.x across the scaled UI width, centred on zero, then shifts it by the thumb's
		// travel. For example, with a width of 640, pos.x at mid-screen, a positive rotation and a
		// slider value of 0.5, the result is 0 - 190 = -190.
		float newX = QualityManager.Instance.newScreenWidth*(pos.x / screenWidth) -
						QualityManager.Instance.newScreenWidth / 2.0f +
						((_bodyRot < 0 ? -1 : 1)* -380 * slider.sliderValue);

		float newY = -(uiRoot.manualHeight - (uiRoot.manualHeight * (pos.y / screenHeight))) + yOffset;
		// Caps y at -180 so the slider never sits higher than that, whatever yOffset gives.
		newY = Mathf.Clamp(newY, Mathf.NegativeInfinity, -180);


		transform.localPosition = new Vector3(
			newX,
			newY,
			0);
	}

	public void LerpBodyRotSlider(float bodyRotTarget)
	{
		// Moves a fraction of the remaining gap each frame. For example, going from 100 toward 0
		// with a damp times deltaTime of 0.1 gives 90.
		float adjustedRot = _bodyRot - ((_bodyRot - bodyRotTarget) * PlayerController.Instance.bodySpinCatchDamp * Time.deltaTime);
		UpdateBodyRotSlider(adjustedRot);
	}

	public void UpdateBodyRotSlider(float bodyRot)
	{
		_bodyRot = bodyRot;
		// Rotations of 15 degrees or less hide the slider and zero it.
		if (Mathf.Abs(bodyRot) > 15.0f)
		{
			transform.active = true;
			// 380 degrees maps to a full slider, so a rotation of 190 gives 0.5 and puts the thumb
			// at -190.
			slider.sliderValue = Mathf.Abs(bodyRot) / 380.0f;

			controllerThumb.localPosition = new Vector3(-380.0f * slider.sliderValue, 0, 0);
			if (bodyRot < 0)
			{
				transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				transform.localScale = new Vector3(-1, 1, 1);
			}
		}
		else
		{
			transform.active = false;
			slider.sliderValue = 0;
		}
	}
}
