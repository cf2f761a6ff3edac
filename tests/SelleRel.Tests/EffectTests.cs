/*
 * Builds objects and components by hand, with no scene, and advances the engine: Engine.Step runs
 * one frame and Engine.Run runs a span of seconds. The tests then check positions, active flags,
 * audio state and how many clones exist. The constructor gives each test a fresh data folder,
 * resets the engine and initialises MotionTweener before any tween runs. Sounds and Bundle set up
 * the parts shared by the sound and sequence tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;

// The game's tweens, effects, sounds and sequence bundles that the start's scenes don't hold, each on a
// GameObject while frames run.
public class EffectTests
{
	public EffectTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-effect-" + System.Guid.NewGuid().ToString("N"));
		Engine.Reset();
		MotionTweener.Init();
	}

	static int Clones(string name)
	{
		// Counts only the instantiated copies, by their "(Clone)" suffix, so the prefab object
		// itself is never counted.
		return Engine.Objects.Count(g => g.name == name + "(Clone)");
	}

	[Fact]
	public void GameObjAnimatorPlaysItsEndAnimationOnce()
	{
		GameObject go = new GameObject("sign");
		GameObjAnimator anim = go.AddComponent<GameObjAnimator>();
		anim._startAnim = new AnimParam { _duration = 0.1f };
		anim._endAnim = new AnimParam { _duration = 0.1f, _deltaValue1 = new Vector3(0f, 2f, 0f) };
		anim._endAnimStartTime = 0.2f;
		anim._gameObjDestroyTime = -1f;
		Engine.Run(1f);
		// The end animation moves the object by (0, 2, 0), starting at 0.2 s and lasting 0.1 s; by
		// 1 s it rests there.
		Assert.Equal(new Vector3(0f, 2f, 0f), go.transform.localPosition);
	}

	[Fact]
	public void AutoHideHidesItsObjectOnAnUnlistedPlatform()
	{
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		GameObject go = new GameObject("android only");
		go.AddComponent<AutoHide>().uses = new[] { RuntimePlatform.Android };
		Engine.Step();
		// The iPhone platform is not in the list, so one frame is enough to hide the object.
		Assert.False(go.active);
	}

	[Fact]
	public void TrailEffectMakesItsParticlesAgainWhenShownAgain()
	{
		GameObject go = new GameObject("trail");
		TrailEffect trail = go.AddComponent<TrailEffect>();
		trail._particleCount = 3;
		trail._particlePrefab = new GameObject("spark");
		Engine.Step();
		Assert.Equal(3, Clones("spark"));
		go.active = false;
		Engine.Step();
		// Hiding the trail removes all of its particles; showing it again makes a fresh set of 3.
		Assert.Equal(0, Clones("spark"));
		go.active = true;
		Engine.Step();
		Assert.Equal(3, Clones("spark"));
	}

	// A SoundManager with three clips and one audio source, and a BGM set "Menu".
	static AudioSource Sounds()
	{
		new GameObject("Option").AddComponent<Option>();
		GameObject go = new GameObject("SoundManager");
		// The object stays inactive while the fields are filled, so the manager sees them all once
		// it is activated; one Step runs that frame.
		go.active = false;
		SoundManager manager = go.AddComponent<SoundManager>();
		manager._bgmAudioObj = go.AddComponent<AudioSource>();
		AudioSource source = new GameObject("Source").AddComponent<AudioSource>();
		manager._audioObjs = new[] { source };
		manager._soundArray = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		manager._bgm = new[] { new BgmSet { _Name = "Menu", _Sounds = new[] { new AudioClip() } } };
		manager._soundSet = new SoundSet[0];
		go.active = true;
		Engine.Step();
		return source;
	}

	[Fact]
	public void SoundsPlayAgainAfterAStopAndLoopAsTheirPositionSays()
	{
		AudioSource source = Sounds();
		SoundManager.instance.PlayBgm("Menu");
		SoundManager.instance.StopBgm();
		// The same BGM played after a stop must play again.
		SoundManager.instance.PlayBgm("Menu");
		Assert.True(SoundManager.instance._bgmAudioObj.isPlaying);

		SeqUnitPlaySound unit = new GameObject("unit").AddComponent<SeqUnitPlaySound>();
		unit._SoundIndex = new[] { 2 };
		unit._Loop = new[] { true };
		unit.BeginSeq();
		Engine.Run(0.5f);
		// Clip 2 is set to loop, so the single source is still playing after 0.5 s.
		Assert.True(source.isPlaying);
	}

	// A bundle with the units given, in order, each linked to the next.
	static SeqBundle Bundle(params SeqUnit[] units)
	{
		// The bundle sits on the first unit's object, and each unit points to the next; Init runs
		// before Begin.
		SeqBundle bundle = units[0].gameObject.AddComponent<SeqBundle>();
		for (int i = 0; i + 1 < units.Length; i++) { units[i]._nextSeqUnit = units[i + 1]; }
		bundle._startSeqUnit = units[0];
		bundle.Init();
		bundle.Begin();
		return bundle;
	}

	static SeqUnitCreateGameObject Create(GameObject go, GameObject prefab, float duration)
	{
		SeqUnitCreateGameObject unit = go.AddComponent<SeqUnitCreateGameObject>();
		unit._prefab = prefab;
		unit._duration = duration;
		return unit;
	}

	[Fact]
	public void BundleUnitsTweenAndFollowOnlyATargetAndTheObjectsTheyMakeGoWithTheUnitOrTheBundle()
	{
		GameObject prop = new GameObject("prop");
		prop.active = false;
		GameObject go = new GameObject("bundle");
		SeqUnitMotionTween tween = go.AddComponent<SeqUnitMotionTween>();
		tween._animParam = new AnimParam();
		SeqBundle followed = new GameObject("followed").AddComponent<SeqBundle>();
		followed.SetTarget(new GameObject("ring"), false);
		SeqUnitMoveFollowTarget move = go.AddComponent<SeqUnitMoveFollowTarget>();
		move._target = followed;
		SeqUnitRotateFollowTarget turn = go.AddComponent<SeqUnitRotateFollowTarget>();
		turn._target = followed;
		SeqUnitCreateGameObject keep = Create(go, prop, 0f);
		keep._setBundleTarget = true;
		SeqUnitCreateGameObject attach = Create(go, prop, 0.5f);
		attach._attachToBundleTarget = true;
		attach._destroyOnUnitEnd = true;
		SeqBundle bundle = Bundle(tween, move, turn, keep, attach);
		Engine.Step();
		GameObject target = bundle.target;
		// The 0.5 s unit has put one copy under the bundle target; it is gone once 0.6 s have
		// passed, since the unit destroys it when it ends.
		Assert.Equal(1, target.transform.childCount);
		Engine.Run(0.6f);
		Assert.Equal(0, target.transform.childCount);
		bundle.End();
		Engine.Step();
		// Ending the bundle destroys the target kept by the 0 s unit, so the destroyed object
		// tests false.
		Assert.False(target);

		// Ended while its unit has time left, a bundle begins none of the later units.
		GameObject other = new GameObject("bundle 2");
		SeqUnit wait = other.AddComponent<SeqUnit>();
		wait._duration = 1f;
		// The one-second wait is ended at once, so the create unit after it never runs and no copy
		// is made.
		Bundle(wait, Create(other, prop, 0f)).End();
		Engine.Run(1.1f);
		Assert.Equal(0, Clones("prop"));
	}
}
