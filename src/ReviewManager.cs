/*
 * Runs the review scene. Start plays lobby music, hides the UI under UISet except the background,
 * fills in the texts, and then fades everything in. Escape leads to BackButton, which goes to the
 * main scene, or quits when no LoadingManager exists. Review loads a ReviewScene level chosen by
 * the first digit of its value. Both Review and BackButton do nothing while a scene load is in
 * progress.
 */
using UnityEngine;

internal class ReviewManager : MonoBehaviour
{
	private CSoundManager	m_csSoundManager;
	
	private LoadingManager	m_csLoadingManager;
	
	private void Start()
	{
		// The sound and loading managers are optional here; when they are missing the fields stay
		// null and later uses check for that.
		if(GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
			m_csSoundManager.PlayBGM(Define.BGM_LOBY);
		}
		
		if(GameObject.Find("LoadingManager"))
		{
			m_csLoadingManager = GameObject.Find("LoadingManager").GetComponent<LoadingManager>();
		}
		
		if(GameObject.Find("InputManager"))
		{
			GameObject.Find("InputManager").GetComponent<CInputManager>().SetUIList();
		}
		
		// Everything but BackGround is first hidden and made transparent, and EnableComponents at
		// the end of Start brings it back.
		GUITexture[] GUITextures = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);
		foreach(GUITexture UITexture in GUITextures)
		{
			if( UITexture.name != "BackGround" )
			{
				UITexture.enabled	= false;
			}
		}		
		
		CUIBase[] UIs = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);
		foreach(CUIBase ubUI in UIs)
		{
			if( ubUI.name != "BackGround" )
			{				
				ubUI.SetAlpha(0.0f);
			}
		}
		
		SpriteText[] sptTexts = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText sptText in sptTexts)
		{
			// "View" is tested before "_", so a name with both gets the review text.
			if( sptText.name.Contains("View") )
			{
				sptText.SetAlphaText(0.0f, Define.STRING_REVIEW);
			}	
			else if( sptText.name.Contains("_") )
			{		
				// The first character must be a digit, e.g. "3_..." gives course 3. Any other
				// character makes ToInt32 throw.
				int	nCourse		= System.Convert.ToInt32(sptText.name.Substring(0,1));			
				string strText = Define.STRING_COURSE + nCourse.ToString() + Define.STRING_COMMITRUN;	
				sptText.SetAlphaText(0.0f, strText);
			}		
			else if( sptText.name.Contains("Exit") )
			{
				sptText.SetAlphaText(0.0f, Define.STRING_EXIT);
			}			
		}
		
		EnableComponents();	
	}
	
	#region EnableComponents 
	/// <summary>
	/// Enables every GUITexture, including BackGround, fades in every other CUIBase with an
	/// argument of 1.0, and sets all text alpha to 1.
	/// </summary>
	void EnableComponents() 
	{			
		if(null == GameObject.Find("UISet")) return;
		
		GUITexture[] GUITextures = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);
		foreach(GUITexture UITexture in GUITextures)
		{
			UITexture.enabled	= true;
		}
		
		CUIBase[] UIs = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);
		foreach(CUIBase ubUI in UIs)
		{
			if( ubUI.name != "BackGround" )
			{
				ubUI.FadeIn(1.0f);
			}
		}
		
		SpriteText[] sptTexts = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText sptText in sptTexts)
		{			
			sptText.SetAlpha(1.0f);
		}				
	}
	#endregion
	
	
	#region Update
	private void Update()
	{
		if( Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}	
	}
	#endregion
	
	#region Review
	private void Review(object value)
	{
		if( LoadingManager.m_LodingProcess != null || value == null ) return;
				
		if( m_csSoundManager != null ) m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);
		
		// The value's first digit minus one names the level, e.g. "2..." gives "ReviewScene_01".
		int nStage		= System.Convert.ToInt32(value.ToString().Substring(0,1)) -1;
		string strName 	= "ReviewScene_0" + nStage.ToString();
	
		Define.Log( "Review = " + strName);
				
		LoadingManager.LodingProcess(Application.LoadLevelAsync(strName), strName);
	}
	#endregion
	
	#region BackButton 
	private void BackButton()
	{
		if( LoadingManager.m_LodingProcess != null ) return;		
		
		if( m_csSoundManager != null ) m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);
		
		// Without a LoadingManager in the scene, going back quits the application.
		if( m_csLoadingManager != null )
		{
			m_csLoadingManager.GotoMainScene();
		}
        else
        {
			Application.Quit();
		}
	}
	#endregion
}
