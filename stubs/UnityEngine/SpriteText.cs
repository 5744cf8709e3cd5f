// Replacement for the outside text-label script SpriteText, as the game's customised copy is called:
// it keeps its text, colour and alpha (nothing is drawn), moves over time like CUIBase.Move, and in
// Start asks SpriteCamera to fit it to the screen, as MeshUI does.
using System.Collections;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public float characterSpacing = 1f;

	public string Text = string.Empty;
	public Color Color = Color.white;
	public float CharacterSize = 1f;
	public float LineSpacing = 1.1f;

	void Start()
	{
		GameObject spriteCamera = GameObject.Find("SpriteCamera");
		if (spriteCamera)
			spriteCamera.SendMessage("SetTransformSpriteText", this);
	}

	public void SetText(string text) { Text = text ?? string.Empty; }

	public void SetText(string text, Color color)
	{
		SetText(text);
		SetColor(color);
	}

	public void SetColor(Color color) { Color = color; }

	public void SetAlpha(float alpha) { Color.a = alpha; }

	public void SetAlphaText(float alpha, string text)
	{
		SetAlpha(alpha);
		SetText(text);
	}

	public void SetCharacterSize(float size) { CharacterSize = size; }

	public void SetLineSpacing(float spacing) { LineSpacing = spacing; }

	public void Move(Vector2 moveLen, float time)
	{
		StopCoroutine("MoveProcess");
		m_v3From = transform.position;
		m_v3To = new Vector3(m_v3From.x + moveLen.x, m_v3From.y + moveLen.y, m_v3From.z);
		m_fMoveTime = time;
		StartCoroutine("MoveProcess");
	}

	Vector3 m_v3From;
	Vector3 m_v3To;
	float m_fMoveTime;

	IEnumerator MoveProcess()
	{
		float elapsed = 0f;
		while (m_fMoveTime > elapsed)
		{
			elapsed += Time.deltaTime;
			transform.position = Vector3.Lerp(m_v3From, m_v3To, elapsed / m_fMoveTime);
			yield return new WaitForEndOfFrame();
		}
		transform.position = m_v3To;
	}
}
