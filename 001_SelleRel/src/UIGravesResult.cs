/*
 * Counts a result score up from 0 after startDelay, at scorePerSec and capped at maxDuration, and
 * shows the higher of the counted score and the previous best. The static score and prevBest are
 * read at Start, so they must be set before it runs. Passing the previous best shows the
 * new-record object and plays its sound once; reaching the end stops the looping sound, invokes
 * OnResultScoreAnimEnd on GUIEventHandler and disables the component.
 */
using UnityEngine;

public class UIGravesResult : MonoBehaviour
{
	public SpriteText scoreText;
	public SpriteText bestScoreText;
	public GameObject newRecord;
	public float startDelay=0.0f;
	public float maxDuration=3.0f;
	public float scorePerSec=10.0f;
	
	public string soundScoring;
	public string soundNewRecord;

	protected bool playingSound=false;
	protected int curScore=0;
	protected bool isShowNew=false;

	protected float startTime=float.MaxValue;
	protected float duration=float.MaxValue;
	
	public static int prevBest=0;
	public static int score=0;
	
	public bool isNewRecord {
		get { return (SaveData.GetGravesBestScore()>prevBest); }
	}
	
	void Start() {
		startTime=Time.time+startDelay;
		// With the default rates, a score of 25 runs 2.5s, while a score of 50 is cut to 3s.
		duration=Mathf.Min(score/scorePerSec, maxDuration);
	}
	void Awake() {
		UIButton[] btns=GetComponentsInChildren<UIButton>();
		foreach(UIButton btn in btns) {
			if(string.IsNullOrEmpty(btn.methodToInvoke)) { continue; }
			// Buttons that name a method get this component as their target, so their methods are
			// looked up here.
			btn.scriptWithMethodToInvoke=this;
		}
	}
	
	void Update() {
		UpdateScoreText();
		UpdateBestScoreText();
	}
	void UpdateScoreText()
	{
		if(null==scoreText) { return; }
		
		// A zero score gives a zero duration, done as soon as the start time comes; before it the
		// division yields negative infinity, clamped to 0.
		float t=(duration<=Time.time-startTime)? 1.0f : Mathf.Clamp01((Time.time-startTime)/duration);
		curScore=Mathf.FloorToInt(Mathf.Lerp(0.0f, score, t));
		scoreText.Text=curScore.ToString();
		if(0.0f<t && false==playingSound && false==string.IsNullOrEmpty(soundScoring)) { 
			SoundManager.instance.PlaySound(soundScoring, true);
			playingSound=true;
		}
		if(1.0f<=t) {
			Finish();
		}
	}
	void Finish(){
		if(playingSound) { SoundManager.instance.StopSound(soundScoring); }
		GUIEventHandler.instance.Invoke("OnResultScoreAnimEnd", 0);
		// Disabling stops Update, so Finish runs once.
		this.enabled=false;
	}
	void UpdateBestScoreText() {
		if(null==bestScoreText) { return; }
		int best=Mathf.Max(curScore, prevBest);
		if(!isShowNew && prevBest < curScore) {
			ShowNewRecord(true);
			if(!string.IsNullOrEmpty(soundNewRecord)) {
				SoundManager.instance.PlaySound(soundNewRecord);
			}
			isShowNew=true;
		}
		bestScoreText.Text=best.ToString();
	}
	void ShowNewRecord(bool show)
	{
		if(null==newRecord) { return; }
		newRecord.SetActiveRecursively(show);
	}
	void OnEnable(){
		ShowNewRecord(false);
	}
	
	public void OnGameCenterButton() {
	}
}
