/*
 * Fits an orthographic UI camera to the real screen and rescales UI objects to match. Awake
 * computes per-axis scale factors from the actual screen size against Define.SCREEN_WIDTH and
 * SCREEN_HEIGHT. It centres the given transform and sets the orthographic size to half the screen
 * height, so one unit spans one pixel. MeshUI and SpriteText objects send themselves here by
 * message to have their position and scale multiplied by those factors.
 */
using UnityEngine;

public class SpriteCamera : MonoBehaviour
{
	public Camera m_camParent;

	private float m_fScaleX = 1f;

	private float m_fScaleY = 1f;

	public Transform m_trsPosition;

	private void Awake()
	{
		float fScreenWidth = Screen.width;
		float fScreenHeight = Screen.height;
		Define.Log("Screen width  = " + fScreenWidth + " Height = " + fScreenHeight);
		// For example, a 1920-wide screen against a reference width of 960 gives a factor of 2.
		this.m_fScaleX = fScreenWidth / Define.SCREEN_WIDTH;
		this.m_fScaleY = fScreenHeight / Define.SCREEN_HEIGHT;
		Define.Log("Screen ScaleX = " + this.m_fScaleX + " ScaleY = " + this.m_fScaleY);
		Vector3 position = new Vector3(fScreenWidth / 2f, fScreenHeight / 2f, this.m_trsPosition.position.z);
		this.m_trsPosition.position = position;
		this.m_camParent.orthographicSize = fScreenHeight / 2f;
	}

	public float GetScaleX()
	{
		return this.m_fScaleX;
	}

	public float GetScaleY()
	{
		return this.m_fScaleY;
	}

	private void SetTransformSpriteText(object objSprite)
	{
		if (objSprite == null)
		{
			return;
		}
		SpriteText spriteText = (SpriteText)objSprite;
		Vector3 position = spriteText.transform.position;
		position.x *= this.m_fScaleX;
		position.y *= this.m_fScaleY;
		spriteText.transform.position = position;
		Vector3 localScale = spriteText.transform.localScale;
		localScale.x *= this.m_fScaleX;
		localScale.y *= this.m_fScaleY;
		spriteText.transform.localScale = localScale;
	}

	private void SetTransformGameObject(object objSprite)
	{
		if (objSprite == null)
		{
			return;
		}
		MeshUI meshUI = (MeshUI)objSprite;
		Vector3 position = meshUI.transform.position;
		position.x *= this.m_fScaleX;
		position.y *= this.m_fScaleY;
		meshUI.transform.position = position;
		Vector3 localScale = meshUI.transform.localScale;
		localScale.x *= this.m_fScaleX;
		// Mesh objects take the vertical factor on local z, unlike SpriteText, which takes it on
		// y.
		localScale.z *= this.m_fScaleY;
		meshUI.transform.localScale = localScale;
	}

	public void SetVisual(bool isActive)
	{
		if (!isActive)
		{
			// A far clip plane of 1 culls anything farther than one unit from this camera.
			this.m_camParent.farClipPlane = 1f;
		}
		else
		{
			this.m_camParent.farClipPlane = 1000f;
		}
	}
}
