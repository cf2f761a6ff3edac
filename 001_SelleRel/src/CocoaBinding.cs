/*
 * Wraps calls from Unity into Android Java code for picking an image and for in-app purchases.
 * Every public method returns at once on other platforms, giving 0 or an empty string where a
 * value is expected. On Android each call goes through the current activity, which is read once
 * from UnityPlayer's static currentActivity field and then cached.
 */
using UnityEngine;

public class CocoaBinding {
    protected static AndroidJavaObject _currentActivity = null;

    protected static AndroidJavaObject currentActivity {
        get {
            if (_currentActivity == null && Application.platform == RuntimePlatform.Android) {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _currentActivity;
        }
    }

    public static void SelectImage(string gameObjName, string methodName, int maxSize) {
        if (Application.platform != RuntimePlatform.Android) { return; }
        AndroidJavaClass cls_plugin = new AndroidJavaClass("com.bridedex.util.ImagePicker");
        // The target object and method are passed as plain strings, so renaming either in Unity
        // does not update this call.
        cls_plugin.CallStatic("Pick", currentActivity, gameObjName, methodName, maxSize);
    }

    public class SKT {
        public enum ePurchaseResultCode {
            Invalid = -1,
            Success = 0,
        }

        public static void SetPurchaseMessageHandlerName(string name) {
            if (Application.platform != RuntimePlatform.Android) { return; }
            currentActivity.Call("setPurchaseMessageHandler", name);
        }

        public static void Purchase(string productID, string productName) {
            if (Application.platform != RuntimePlatform.Android) { return; }
            currentActivity.Call("Purchase", productID, productName);
        }

        public static int GetPurchaseResultCode() {
            // Off Android this returns 0, the same value as ePurchaseResultCode.Success.
            if (Application.platform != RuntimePlatform.Android) { return 0; }
            return currentActivity.Call<int>("getResultCode");
        }

        public static int GetPurchaseResultSubCode() {
            if (Application.platform != RuntimePlatform.Android) { return 0; }
            return currentActivity.Call<int>("getSubResultCode");
        }

        public static string GetPurchaseResultString() {
            if (Application.platform != RuntimePlatform.Android) { return string.Empty; }
            return currentActivity.Call<string>("getResultString");
        }
    }
}
