/*
 * On start, passes itself to the SpriteCamera object for screen-size rescaling.
 */
using UnityEngine;

class MeshUI : MonoBehaviour
{

	public MeshUI()
	{
	}

	public void Start()
	{
		GameObject objSpriteCamera = GameObject.Find("SpriteCamera");
		if (objSpriteCamera)
		{
			objSpriteCamera.SendMessage("SetTransformGameObject", this);
		}
	}
}
