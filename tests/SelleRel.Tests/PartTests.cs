/*
 * Checks four effect components one at a time, each added to a new GameObject and driven by the
 * engine stub's frames. The constructor calls Engine.Reset, so objects and time from one test are
 * gone before the next. The assembly attribute runs the assembly's tests one after another, since
 * they all use the static Engine.
 */
using UnityEngine;
using UnityEngine.Stub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The four effect scripts of 002_part, each on a GameObject while frames run.
public class PartTests
{
	public PartTests() { Engine.Reset(); }

	[Fact]
	public void EffectDestroysItsObjectOnceDestroyTimeHasPassed()
	{
		GameObject go = new GameObject("fx");
		go.AddComponent<Effect>().destroyTime = 0.5f;
		Engine.Run(0.45f);
		// A Unity object tests as false once destroyed: it is still there at 0.45 s, and gone at
		// 0.55 s, past the 0.5 s destroyTime.
		Assert.True(go);
		Engine.Run(0.1f);
		Assert.False(go);
	}

	[Fact]
	public void FramesPerSecondWritesTheMeanRateEveryInterval()
	{
		GameObject go = new GameObject("fps");
		GUIText text = go.AddComponent<GUIText>();
		go.AddComponent<FramesPerSecond>();
		Engine.Run(0.55f);
		// The stub's frames give a mean of 30.00. At half timeScale the text still reads 30.00, so
		// the rate does not follow timeScale.
		Assert.Equal("30.00", text.text);
		Time.timeScale = 0.5f;
		Engine.Run(0.6f);
		Assert.Equal("30.00", text.text);

		// Without a GUIText on its object, the component turns itself off after one frame.
		FramesPerSecond alone = new GameObject("no text").AddComponent<FramesPerSecond>();
		Engine.Step();
		Assert.False(alone.enabled);
	}

	[Fact]
	public void TextEffectGrowsSetsTextAndShowsOrHides()
	{
		GameObject go = new GameObject("text");
		TextMesh mesh = go.AddComponent<TextMesh>();
		TextEffect effect = go.AddComponent<TextEffect>();
		effect.scaleAnimTime = 0.5f;
		Engine.Run(0.25f);
		// Halfway through the 0.5 s scale animation the scale lies between 0.4 and 0.6. Once the
		// animation is over it is exactly 1, and StartEffect starts it again from small.
		Assert.InRange(go.transform.localScale.x, 0.4f, 0.6f);
		Engine.Run(0.5f);
		Assert.Equal(1f, go.transform.localScale.x);
		effect.StartEffect();
		Engine.Step();
		Assert.True(go.transform.localScale.x < 0.2f);

		effect.SetText("KO!");
		Assert.Equal("KO!", mesh.text);
		effect.ShowHide(false);
		Assert.False(go.active);
		effect.ShowHide(true);
		Assert.True(go.active);
	}

	static TextureAnimation Sheet(bool loop)
	{
		GameObject go = new GameObject("sheet");
		go.AddComponent<MeshRenderer>().material = new Material();
		TextureAnimation anim = go.AddComponent<TextureAnimation>();
		// 2 columns and 4 cells of 0.5 × 0.5 at 10 fps, so each cell lasts 0.1 s. The offsets run
		// (0,0.5), (0.5,0.5), (0,0), (0.5,0), as traced by the assertions below.
		anim.colCount = 2;
		anim.totalCells = 4;
		anim.fps = 10;
		anim.loop = loop;
		anim.frameSize = new Vector2(0.5f, 0.5f);
		return anim;
	}

	static Vector2 Offset(TextureAnimation anim)
	{
		return anim.renderer.material.mainTextureOffset;
	}

	[Fact]
	public void TextureAnimationStepsThroughTheCellsAtFps()
	{
		TextureAnimation anim = Sheet(true);
		Engine.Step();
		Assert.Equal(new Vector2(0f, 0.5f), Offset(anim));
		Engine.Run(0.1f);
		Assert.Equal(new Vector2(0.5f, 0.5f), Offset(anim));
		Engine.Run(0.1f);
		Assert.Equal(new Vector2(0f, 0f), Offset(anim));
		// Another 0.2 s is two cells: the fourth, then a wrap back to the first.
		Engine.Run(0.2f);
		Assert.Equal(new Vector2(0f, 0.5f), Offset(anim));
		anim.Pause(true);
		Engine.Run(0.3f);
		Assert.Equal(new Vector2(0f, 0.5f), Offset(anim));
	}

	[Fact]
	public void TextureAnimationWithoutLoopHoldsTheLastCell()
	{
		TextureAnimation anim = Sheet(false);
		Engine.Run(1f);
		// Without looping, one second would be ten cells, but the animation holds the fourth, at
		// (0.5,0).
		Assert.Equal(new Vector2(0.5f, 0f), Offset(anim));
	}

	[Fact]
	public void TextureAnimationAtRandomNeverRepeatsACell()
	{
		TextureAnimation anim = Sheet(true);
		anim.random = true;
		Engine.Step();
		Vector2 last = Offset(anim);
		// At random, each of five 0.1 s steps must land on a different cell from the one before.
		for (int i = 0; i < 5; i++)
		{
			Engine.Run(0.1f);
			Assert.NotEqual(last, Offset(anim));
			last = Offset(anim);
		}
	}
}
