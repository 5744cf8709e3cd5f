/*
 * Forwards contact on this trigger to EffectControl, passing the trigger object's own name rather
 * than the collider's, so the trigger's name picks the effect. Colliders whose names contain any
 * of the listed substrings are ignored. Enter and Stay call TriggerOn, and Stay keeps re-enabling
 * crash effects that CrashProcess clears after each call. Exit calls TriggerOff and also ignores
 * names containing ".Start".
 */
using System;
using UnityEngine;

internal class EffectTrigger : MonoBehaviour
{
	public EffectControl m_objEffectControl;
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.name.Contains("BobSolo") || col.name.Contains("Check") || col.name.Contains("Zone") || col.name.Contains("Front") || col.name.Contains("Rear") || col.name.Contains("StarGain") || col.name.Contains("Ice") || col.name.Contains("Replay") || col.name.Contains("RoadSign") || col.name.Contains("Continue") || col.name.Contains("Skate") || col.name.Contains("Continue") || col.name.Contains("GameTip") || col.name.Contains("Coin"))
		{
			return;
		}
		m_objEffectControl.TriggerOn(base.transform.name);
	}

	private void OnTriggerStay(Collider col)
	{
		if (col.name.Contains("BobSolo") || col.name.Contains("Check") || col.name.Contains("Zone") || col.name.Contains("Front") || col.name.Contains("Rear") || col.name.Contains("StarGain") || col.name.Contains("Ice") || col.name.Contains("Replay") || col.name.Contains("RoadSign") || col.name.Contains("Skate") || col.name.Contains("Continue") || col.name.Contains("GameTip") || col.name.Contains("Coin"))
		{
			return;
		}
		m_objEffectControl.TriggerOn(base.transform.name);
	}
	
	private void OnTriggerExit(Collider col)
	{
		if (col.name.Contains("BobSolo") || col.name.Contains("Check") || col.name.Contains("Zone") || col.name.Contains("Front") || col.name.Contains("Rear") || col.name.Contains("StarGain") || col.name.Contains("Ice") || col.name.Contains("Replay") || col.name.Contains(".Start") || col.name.Contains("RoadSign") || col.name.Contains("Skate") || col.name.Contains("Continue") || col.name.Contains("GameTip") || col.name.Contains("Coin"))
		{
			return;
		}
		m_objEffectControl.TriggerOff(base.transform.name);
	}
}
