/*
 * Queues messages from any thread under a shared lock and delivers them later on the main loop.
 * Each FixedUpdate finds the GameObject named by Target and calls SendMessage on it with Message
 * and Data; messages whose target is not found are dropped.
 */
using UnityEngine;
using System.Collections;

public class CMsgData
{
    private string strTarget;
    private string strMessage;
    public ArrayList Data = new ArrayList();

    public CMsgData()
    {
        
    }

    public string Target
    {
        get
        {
            return strTarget;
        }
        set
        {
            strTarget = value;
        }
    }

    public string Message
    {
        get
        {
            return strMessage;
        }
        set
        {
            strMessage = value;
        }
    }
}

public class CMsgRouter : MonoBehaviour {
    public CMsgRouter()
    {
    }

    static Queue MessageQ = new Queue();
    static object objLock = new object();
	
	void Start ()
	{
	}
	
	void FixedUpdate()
	{
		lock(objLock)
		{
			// The count is read once, so messages enqueued during delivery by handlers on this
			// same thread (the lock is re-entrant) wait until the next FixedUpdate.
			int nMessageCount = MessageQ.Count;
			for(int i = 0; i < nMessageCount; ++i)
			{
				CMsgData msg = (CMsgData)MessageQ.Dequeue();
				GameObject go = GameObject.Find(msg.Target);
				if(go)
				{
					go.SendMessage(msg.Message, msg.Data);
				}
			}
		}
	}

	public static void MessageEnqueue(CMsgData msg)
	{
		lock(objLock)
		{
			MessageQ.Enqueue(msg);
		}
	}
}
