/*
 * Lights one star per grade step for the current enemy's arcade completion: grade 0 shows the
 * first star, grade 2 the first three. It refreshes on enable only after Start has run.
 */
using UnityEngine;

public class UICompleteGrade : MonoBehaviour
{
	public GameObject[] stars;

	protected bool m_started;

	private void Start()
	{
		m_started = true;
	}

	private void OnEnable()
	{
		if (m_started)
		{
			Refresh();
		}
	}

	public void Refresh()
	{
		int arcadeCompleteGrade = SaveData.GetArcadeCompleteGrade(GameManager.instance.enemy.name);
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].active = i <= arcadeCompleteGrade;
		}
	}
}
