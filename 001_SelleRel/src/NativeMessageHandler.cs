/*
 * Responds to platform events: a memory warning frees cached and unused resources and logs how
 * much the managed heap shrank, the login and request handlers only log, and the review popup
 * handlers record the outcome, paying the review reward and opening the configured page on OK.
 */
using UnityEngine;

public class NativeMessageHandler : MonoBehaviour {
    void Awake()
    {
    }

    public void applicationDidReceiveMemoryWarning()
    {
        // Both readings force a collection so they compare like with like; a drop of 5242880 bytes
        // logs 5MB.
        long total = System.GC.GetTotalMemory(true);
        ResourceManager.UnloadAll();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        total -= System.GC.GetTotalMemory(true);
        Debug.Log(string.Format("Memory Reduced By {0}MB", total / (1024.0f * 1024.0f)));
    }
    
    public void fbDidLogin()
    {
        Debug.Log("Unity - fbDidLogin");
    }

    public void fbDidNotLogin()
    {
        Debug.Log("Unity - fbDidNotLogin");
    }

    public void fbRequestDidLoad(string data)
    {
        Debug.Log("Unity - fbRequestDidLoad" + "\n" + data);
    }

    protected void fbRequestDidLoadMyInfo(string data) {
    }

    protected void fbRequestDidLoadFriendsInfo(string data) {
    }

    protected void didFailWithError(string message)
    {
        Debug.Log(message);
	}

    private void ReviewPopupCancel(string msg)
    {
        SaveData.OnReviewShowed();
    }

    private void ReviewPopupOK(string msg)
    {
        int cash = SaveData.GetCoin();
        cash += Constants.instance._ReviewReward;
        SaveData.SetCoin(cash);
        SaveData.OnReviewDone();
        string url = Setting.instance.GetStringValue("/setting/review/url");
        Application.OpenURL(url);
    }
}
