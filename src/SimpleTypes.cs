using UnityEngine;

/// <summary>
/// all equals the number of states listed before it.
/// </summary>
public enum TEXTURE_STATE
{
	normal					= 0,
	hover					= 1,
	armed					= 2,
	nouse					= 3,
	all						= 4,
};

public enum TOUCH_STATE
{
	TS_NONE					= 0,	//	Don't Care Touch
	TS_ON					= 1,	//	Touch On
	TS_DOWN					= 2,	//	Touch One
	TS_DOWNED				= 3,	//	Touch Ing
	TS_UP					= 4,	//	Touch Off.
	TS_INACTIVE				= 5,	//	UI Status
	TS_ACTIVE				= 6,	//	UI Status
	TS_NORMAL				= 7,	//	Replace Texture
	TS_NOUSE				= 8,	//	Replace Texture
	TS_TEX0					= 9,	//	Replace Texture
	TS_TEX1					= 10,	//	Replace Texture
	TS_TEX2					= 11,	//	Replace Texture
	TS_TEX3					= 12	//	Replace Texture
};
