/*
 * Builds the coins for a course. Init stores the sound and UI references, loads coin placements
 * through XMLPlayData and clones the template once per placement. Each clone is placed, parented
 * under this object and handed the same references through its CoinTrigger. Clear destroys the
 * clones and empties both lists.
 */
using UnityEngine;
using System.Collections;

public class CoinControl : MonoBehaviour
{
	public	        GameObject      m_objCoinData;

	private	        CSoundManager   m_clsSoundManager;
	private	        UIControl       m_clsUIControl;

	/// <summary>
	/// m_alCoinData holds CoinData placements, and m_alCreateCoin holds the spawned clones that
	/// Clear destroys.
	/// </summary>
	private         ArrayList       m_alCoinData    = new ArrayList();
	private         ArrayList       m_alCreateCoin  = new ArrayList();
	
	public	void Init( CSoundManager clsSoundManager, UIControl clsUIControl )
	{
		m_clsSoundManager       = clsSoundManager;
		m_clsUIControl          = clsUIControl;

        m_alCoinData            .Clear();
        m_alCreateCoin          .Clear();
		
        // Instantiate copies the active state, so the template is activated first so that the
        // clones start active, and hidden again afterwards.
        m_objCoinData           .SetActive( true );
		FullCoinInfo();		
		m_objCoinData           .SetActive( false );
	}
	
	void FullCoinInfo()
	{
		// 기존 XML Read
        m_alCoinData        = XMLPlayData.LoadCoinData();
        Define.Log("CoinInfo Load = " + m_alCoinData.Count );

        // An empty placement list creates no coins.
        if( m_alCoinData.Count > 0 )
        {
            CreateCoinDta();
        }
	}
	
	public	void Clear()
	{
        m_alCoinData        .Clear();

        for( int i=0; i<m_alCreateCoin.Count; i++ )
        {
            GameObject objCoin  = (GameObject)m_alCreateCoin[i];

            // Destroyed Unity objects compare false, so clones already removed elsewhere are
            // skipped.
            if( objCoin )
            {
                Destroy( objCoin );
            }
        }

        m_alCreateCoin      .Clear();
	}    

    private	void CreateCoinDta()
    {
        for (int i = 0; i < m_alCoinData.Count; i++)
        {
            CoinData data = (CoinData)m_alCoinData[i];

            GameObject objCoin = (GameObject)GameObject.Instantiate(m_objCoinData);

            if (objCoin)
            {
                objCoin.transform.position      = data.m_v3Position;
                objCoin.transform.rotation      = data.m_rotRotation;
                objCoin.transform.parent        = this.transform;

                CoinTrigger clsTrigger            = objCoin.GetComponent<CoinTrigger>();

                // Clones without a CoinTrigger are still kept and tracked.
                if( clsTrigger )
                {
                    clsTrigger.Init(m_clsSoundManager, m_clsUIControl);
                }

                m_alCreateCoin.Add(objCoin);
            }
        }
    }
}
