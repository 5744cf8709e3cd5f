/*
 * Reports this object's own name to GameManager.TriggerEnter whenever any collider enters it.
 */
using UnityEngine;

internal class GameTrigger : MonoBehaviour
{
    public GameManager m_objGameManager;

    private void OnTriggerEnter(Collider col)
    {
        m_objGameManager.TriggerEnter(base.transform.name);
    }
}
