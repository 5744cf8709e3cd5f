/*
 * Reports this trigger object's name to the replay manager when any collider enters.
 */
using UnityEngine;

public class ReplayTrigger : MonoBehaviour
{
	public ReplayManager m_objReplayManager;

	private void OnTriggerEnter(Collider col)
	{
		this.m_objReplayManager.TriggerEnter(base.transform.name);
	}
}
