/*
 * Holds one tutorial help entry: zone step, text index, two image names.
 */
using UnityEngine;

public class TutorialHelpData
{
	public int m_nZoneStep;
	public int m_nTextIndex;
	public string m_strHelpImage1 = string.Empty;
	public string m_strHelpImage2 = string.Empty;
	public bool m_isAfterActive = false;
}
