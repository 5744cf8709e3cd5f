/*
 * Passes this trigger object's name to the game manager when any collider enters.
 */
using UnityEngine;

internal class TipTrigger : MonoBehaviour
{
	public GameManager m_objGameManager;

	private void OnTriggerEnter(Collider col)
	{
		this.m_objGameManager.SetTipTrigger(base.transform.name);
	}
}
