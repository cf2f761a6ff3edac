/*
 * Steps a material's main texture offset through sprite-sheet cells at fps frames per second, in
 * order or by random jumps; Update advances only while play is set, and UpdateAnim converts
 * elapsed time to a cell, wraps or holds it, and redraws only when it changes.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureAnimation : MonoBehaviour
{
	public int colCount;
	public int rowCount;
	public int rowNumber;
	public int colNumber;
	public Vector2 frameSize;
	public int totalCells;
	public int fps;
	public Vector2 offset;
	public bool loop;
	public bool play;
	public bool random;

	protected float animInterval;
	protected float timeSinceLastAnimFrame;
	protected int curAnimIndex;
	protected int oldAnimIndex;

	public TextureAnimation()
	{
		colCount = 4;
		rowCount = 4;
		totalCells = 4;
		fps = 10;
		loop = true;
		play = true;
	}

	public virtual void Start()
	{
		animInterval = 1f / fps;
		timeSinceLastAnimFrame = 0;
		curAnimIndex = 0;
		if (random)
		{
			var randomValue = (int) (UnityEngine.Random.value * 100);
			curAnimIndex = randomValue % totalCells;
		}
		UpdateTextureCoord();
	}

	public virtual void Pause(bool pause)
	{
		play = !pause;
	}

	public virtual void Update()
	{
		if (play)
		{
			UpdateAnim(Time.deltaTime);
		}
	}

	public virtual void UpdateAnim(float timeDelta)
	{
		timeSinceLastAnimFrame += timeDelta;
		if (timeSinceLastAnimFrame >= animInterval)
		{
			oldAnimIndex = curAnimIndex;
			if (random)
			{
				var randomValue = (int) (UnityEngine.Random.value * 100);
				// A jump of 1 to totalCells-1 cells means that, with loop set, the wrap never
				// lands on the current cell again.
				curAnimIndex = curAnimIndex + (randomValue % (totalCells - 1) + 1);
				timeSinceLastAnimFrame = 0;
			}
			else
			{
				// Whole cells only, so the part of a cell's time already passed carries over.
				var cells = (int) (timeSinceLastAnimFrame / animInterval);
				// At 10 fps, 0.25 s elapsed advances 2 cells and keeps 0.05 s.
				curAnimIndex = curAnimIndex + cells;
				timeSinceLastAnimFrame -= cells * animInterval;
			}
			if (curAnimIndex >= totalCells)
			{
				if (loop)
				{
					curAnimIndex = curAnimIndex % totalCells;
				}
				else
				{
					curAnimIndex = totalCells - 1;
				}
			}
			if (oldAnimIndex != curAnimIndex)
			{
				UpdateTextureCoord();
			}
		}
	}

	public virtual void UpdateTextureCoord()
	{
		int currColumn = curAnimIndex % colCount;
		int currRow = curAnimIndex / colCount;
		// Rows count down from the top while V runs up, so row r starts at 1 - (r+1)*frameSize.y.
		offset = new Vector2((currColumn + colNumber) * frameSize.x, 1.0f - frameSize.y - (currRow + rowNumber) * frameSize.y);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
