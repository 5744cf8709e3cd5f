/*
 * Plain option values with no logic; all fields start at zero or empty except m_nCameraMode, which
 * starts at 1.
 */
using UnityEngine;

internal class COptionData
{
	public int m_nUseCourseID;

	public int m_nLastCourseID;

	public string m_szLastInputName = string.Empty;

	public string m_szIdentity = string.Empty;

	public int m_nBGM;

	public int m_nEffect;

	public int m_nControl;

	public int m_nCameraMode = 1;

	public int m_nVibrateMode;

	public int m_nTipPlay;
}
