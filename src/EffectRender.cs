/*
 * Shows a recorded effect mask on its own set of crash, rear and trail renderers, with no sound or
 * speed changes. ManualEffect turns every renderer off, then enables only those whose bits are
 * set.
 */
using UnityEngine;

public class EffectRender : MonoBehaviour
{
	public ParticleRenderer m_partCenterRearLeft;
	public ParticleRenderer m_partCenterRearRight;
	public ParticleRenderer m_partLeftCrash;
	public ParticleRenderer m_partRightCrash;
	public ParticleRenderer m_partTopCrash;
	public TrailRenderer m_trailLeft;
	public TrailRenderer m_trailRight;

	/// <summary>
	/// Starts with every renderer hidden.
	/// </summary>
	public void Init()
	{
		m_partLeftCrash.enabled = false;
		m_partRightCrash.enabled = false;
		m_partTopCrash.enabled = false;
		m_partCenterRearLeft.enabled = false;
		m_partCenterRearRight.enabled = false;
		m_trailLeft.enabled = false;
		m_trailRight.enabled = false;
	}

	/// <summary>
	/// Reads only seven bits; with no finish renderer here, the finish bit has no effect.
	/// </summary>
	public void ManualEffect(uint dwEffecInfo, bool isNearFollow)
	{
		m_partLeftCrash.enabled = false;
		m_partRightCrash.enabled = false;
		m_partTopCrash.enabled = false;
		m_partCenterRearLeft.enabled = false;
		m_partCenterRearRight.enabled = false;
		m_trailLeft.enabled = false;
		m_trailRight.enabled = false;
		if ((dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT)
		{
			m_partLeftCrash.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT)
		{
			m_partRightCrash.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_TOP) == Define.EFFECTINFO_TOP)
		{
			m_partTopCrash.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_RIGHTTRAIL) == Define.EFFECTINFO_RIGHTTRAIL)
		{
			m_trailRight.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_LEFTTRAIL) == Define.EFFECTINFO_LEFTTRAIL)
		{
			m_trailLeft.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_REARLEFT) == Define.EFFECTINFO_REARLEFT)
		{
			m_partCenterRearLeft.enabled = true;
		}
		if ((dwEffecInfo & Define.EFFECTINFO_REARRIGHT) == Define.EFFECTINFO_REARRIGHT)
		{
			m_partCenterRearRight.enabled = true;
		}
	}
}
