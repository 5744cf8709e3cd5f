/*
 * Handles one coin's pickup. On the first trigger entry after Init it reports its object name to
 * the UI, plays the coin sound, hides the shadow and speeds up a fly animation. One second later
 * Disable stops the animation and hides the mesh and the collider. m_isFirst blocks repeat pickups
 * until Init resets it.
 */
using UnityEngine;

public class CoinTrigger : MonoBehaviour
{
	public	        MeshRenderer    m_meshRender;
    public          MeshRenderer    m_meshRenderShadow;
    public          Collider        m_clsCollider;
    public          ObjAnimation    m_clsAni;

	private	        UIControl       m_clsUIControl;
	private	        CSoundManager   m_clsSoundManager;
    private         bool            m_isFirst       = true;
	
	public void Init( CSoundManager clsSoundManager, UIControl clsUIControl  )
    {
		m_clsSoundManager       = clsSoundManager;
        m_clsUIControl          = clsUIControl;
		
        // Re-enables what AniEffect and Disable switched off, and drops a pending Disable, so a
        // coin can be reused after Init.
        CancelInvoke("Disable");
        m_meshRender.enabled    = true;
        m_meshRenderShadow.enabled = true;
        m_clsCollider.enabled   = true;
        m_isFirst               = true;

        // Random.Range with floats can return both ends, so each coin animates at a speed from 1
        // to 3.
        float fSpeed            = Random.Range( 1f, 3f );
        m_clsAni.SetAniSpeed(fSpeed);
    }

    void OnTriggerEnter( Collider col )
    {
        // Any collider counts as a pickup, and before Init the UI reference is null, so nothing is
        // collected.
        if ((null != m_clsUIControl) && m_isFirst)
        {
            m_isFirst = false;
            m_clsUIControl.CoinGain( transform.name );

			if( m_clsSoundManager )
			{
				m_clsSoundManager.PlaySound( Define.SOUND_COINGAIN );	
			}

			AniEffect();
        }
    }

    void AniEffect()
    {
        m_meshRenderShadow.enabled  = false;
        m_clsAni.Start("Fly", string.Empty, false, string.Empty, false);
        m_clsAni.SetAniSpeed(4.0f);

        // Invoked by name so that Init can cancel it through CancelInvoke.
        Invoke("Disable", 1.0f);
    }

    public void Disable()
    {
        m_clsAni.Stop();
        m_meshRender.enabled   = false;
        m_clsCollider.enabled  = false;
    }
 }
