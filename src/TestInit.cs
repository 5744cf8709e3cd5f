/*
 * At scene load, sets up the data manager, adds the inspector coin amount and, if a SoundManager
 * exists, applies the saved BGM and effect settings to it. Half a second after Start, it tries to
 * connect to the server unless already connected, then logs in and requests top records. Each
 * network step waits one second, checks once more after another second, and disconnects if it
 * still fails.
 */
using UnityEngine;
using System.Collections;

internal class TestInit : MonoBehaviour
{
	public int m_nAddCoin;

	public bool m_isServerConnect = true;

	private void Awake()
	{
		CXMLManager.Init();
		CXMLManager.SetCoin(this.m_nAddCoin);
		if (GameObject.Find("SoundManager"))
		{
			COptionData optionData = CXMLManager.GetOptionData();
			if (optionData.m_nBGM > 0)
			{
				GameObject.Find("SoundManager").GetComponent<CSoundManager>().BGM_On();
			}
			else
			{
				GameObject.Find("SoundManager").GetComponent<CSoundManager>().BGM_Off();
			}
			if (optionData.m_nEffect > 0)
			{
				GameObject.Find("SoundManager").GetComponent<CSoundManager>().Sound_On();
			}
			else
			{
				GameObject.Find("SoundManager").GetComponent<CSoundManager>().Sound_Off();
			}
		}
	}

	private void Start()
	{
		if (this.m_isServerConnect)
		{
			// Invoke finds ServerConnect by name, so this string must match the method.
			this.Invoke("ServerConnect", 0.5f);
		}
	}

	private void Update()
	{
	}

	public void ServerConnect()
	{
		if (NetManager._IsNetworkOK())
		{
			return;
		}
		this.StartCoroutine(this.Connect());
	}

	private IEnumerator Connect()
	{
		Define.Log("Connect Start");
		bool isConnect = NetManager._ServerConnect();
		if (isConnect)
		{
			// m_isConnect is read only after the wait, so it is set elsewhere while this coroutine
			// is suspended.
			yield return new WaitForSeconds(1f);
			if (NetManager.m_isConnect)
			{
				this.StartCoroutine(this.Login());
			}
			else
			{
				yield return new WaitForSeconds(1f);
				if (NetManager.m_isConnect)
				{
					this.StartCoroutine(this.Login());
				}
				else
				{
					NetManager._ServerDisconnect();
				}
			}
		}
		else
		{
			NetManager._ServerDisconnect();
		}
		yield break;
	}

	private IEnumerator Login()
	{
		if (NetManager.m_isConnect)
		{
			// Login is sent only while connected; a failed login after both checks drops the
			// connection.
			NetManager._ConnectReq(1, CXMLManager.GetIdentity(), CXMLManager.GetPhoneIdentity(), CXMLManager.GetNationCode());
			yield return new WaitForSeconds(1f);
			if (NetManager.m_isLogIn)
			{
				NetManager._TopRecordReq();
			}
			else
			{
				yield return new WaitForSeconds(1f);
				if (NetManager.m_isLogIn)
				{
					NetManager._TopRecordReq();
				}
				else
				{
					NetManager._ServerDisconnect();
				}
			}
		}
		yield break;
	}
}
