// Stands in for EZ GUI's sprite classes (SpriteRoot, SpriteBase, AutoSpriteBase, PackedSprite, SpriteText): nothing is drawn, the state is kept.
using System;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public bool hideAtStart;

	[NonSerialized] protected bool m_started;
	protected bool m_hidden;

	protected virtual void Awake() { }

	protected virtual void Start()
	{
		if (m_started) return;
		m_started = true;
		Init();
		if (hideAtStart) Hide(true);
	}

	protected virtual void Init() { }
	protected virtual void OnEnable() { }
	protected virtual void OnDisable() { }
	protected virtual void OnDestroy() { }

	public virtual void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }
}

public class SpriteBase : SpriteRoot { }

[Serializable]
public class UVAnimation_Multi
{
	public string name;
}

public class AutoSpriteBase : SpriteBase
{
	public UVAnimation_Multi[] animations = new UVAnimation_Multi[0];
	public int defaultAnim;

	protected int curAnimIndex = -1;

	/// <summary>The animation now playing, or -1 when stopped.</summary>
	public int CurrentAnimIndex { get { return curAnimIndex; } }

	public void PlayAnim(int index)
	{
		if (animations != null && 0 <= index && index < animations.Length) curAnimIndex = index;
	}

	public void PlayAnim(string name)
	{
		if (animations == null) return;
		for (int i = 0; i < animations.Length; ++i)
		{
			if (animations[i] != null && animations[i].name == name) { curAnimIndex = i; return; }
		}
	}

	public void StopAnim() { curAnimIndex = -1; }

	/// <summary>Controls show a state by its animation; a state past the list is kept as the index.</summary>
	public virtual void SetState(int index) { curAnimIndex = index; }
}

public class PackedSprite : AutoSpriteBase { }

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	protected bool m_hidden;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }
	public void SetColor(Color c) { color = c; }
}
