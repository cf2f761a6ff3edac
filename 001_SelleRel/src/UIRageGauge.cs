using UnityEngine;

public class UIRageGauge : MonoBehaviour {
	public PackedSprite animOnRage;
	public SpriteText textOnRage;
	public UIProgressBar gaugeBar;

	public float Value {
		get { return gaugeBar.Value; }
		set { gaugeBar.Value = value; }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(bool show) {
		gameObject.SetActiveRecursively(show);
	}

	/// <summary>
	/// While rage is on, the animation loops and its text is shown.
	/// </summary>
	public void Rage(bool rage) {
		if (rage) {
			animOnRage.PlayAnim(0);/// start loop
            textOnRage.gameObject.SetActiveRecursively(true);
		} else {
			animOnRage.StopAnim();/// stop loop
            textOnRage.gameObject.SetActiveRecursively(false);
		}
	}
}
