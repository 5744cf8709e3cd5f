/*
 * Passes this object's name to the UIGame UIControl whenever a collider enters its trigger.
 */
using UnityEngine;

class UITrigger : MonoBehaviour 
{
	private UIControl	m_clsUIGame = null;
	
	void Awake()
    {
		if(GameObject.Find("UIGame"))
		{
			m_clsUIGame = GameObject.Find("UIGame").GetComponent<UIControl>();
		}	
	}
	
	void OnTriggerEnter(Collider col)
	{
    	if(m_clsUIGame)
		{
			m_clsUIGame.TriggerEnter(transform.name);
		}
	}
}
