/*
 * Tracks play time, earned money and experience in static fields stored with PlayerPrefs, and
 * draws them as an on-screen label. Awake loads all three values. AddMoney and AddExp save on
 * every call, while play time grows in FixedUpdate and is saved only in OnDestroy.
 */
using UnityEngine;

public class PlayAnalytics : MonoBehaviour {
	protected static string text = "";
	public static int earnedMoney = 0;
	public static int earnedExp = 0;
	public static float playTime = 0;
	
	public void OnGUI() {
		// The transform's x and y, clamped to 0..1, are screen fractions: x 0.5 on a 1024-wide
		// screen puts the label at 512. Play time shows as whole minutes, so 150 s displays as 2.
		float left = Screen.width * Mathf.Clamp01(transform.position.x);
		float top = Screen.height * Mathf.Clamp01(transform.position.y);
		string text = string.Format("PlayTime : {0} min\tMoney : {1}\tExp : {2}",
			Mathf.FloorToInt(PlayAnalytics.playTime / 60.0f),
			PlayAnalytics.earnedMoney,
			PlayAnalytics.earnedExp);
		GUI.Label(new Rect(left, top, Screen.currentResolution.width - left, 20), text);
	}
	
	void OnDrawGizmosSelected() {
	}
	
	public void FixedUpdate() {
		PlayAnalytics.playTime += Time.fixedDeltaTime;
	}
	
	void Awake() {
		PlayAnalytics.earnedMoney = PlayerPrefs.GetInt("Analytics/Money");
		PlayAnalytics.earnedExp = PlayerPrefs.GetInt("Analytics/Exp");
		PlayAnalytics.playTime = PlayerPrefs.GetFloat("Analytics/PlayTime");
	}
	
	void OnDestroy() {
		PlayerPrefs.SetFloat("Analytics/PlayTime", PlayAnalytics.playTime);
	}
	
	public static void AddMoney(int money) {
		earnedMoney += money;
		PlayerPrefs.SetInt("Analytics/Money", earnedMoney);
	}

	public static void AddExp(int xp) {
		earnedExp += xp;
		PlayerPrefs.SetInt("Analytics/Exp", earnedExp);
	}
}
