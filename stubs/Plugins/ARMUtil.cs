// Stands in for the T store ARM (application rights) check on Android: no licence server can be reached, so every check is refused.
using System;

public class ARMUtil
{
	public enum StateEnum { NONE, CHECKING, SUCCESS, FAILED, COMMERR }

	/// <summary>One store's inspector entry: the application ID the T store issued for this build.</summary>
	[Serializable]
	public class ARMParam
	{
		public string name = "";
		public string appID = "";
	}

	static StateEnum s_state = StateEnum.NONE;
	static string s_appID = "";

	/// <summary>Asks for the licence of the application; the answer is a refusal.</summary>
	public static void StartARM(ARMParam param)
	{
		s_appID = param != null ? param.appID : "";
		s_state = StateEnum.FAILED;
	}

	public static StateEnum GetARMState() { return s_state; }

	public static string GetARMResult()
	{
		return s_state == StateEnum.FAILED ? "The T store did not confirm a licence for this application (" + s_appID + ")." : "";
	}

	public static string GetARMResultKR()
	{
		return s_state == StateEnum.FAILED ? "T store에서 이 애플리케이션(" + s_appID + ")의 구매를 확인하지 못했습니다." : "";
	}

	public static void Finish() { s_state = StateEnum.NONE; }

	/// <summary>The phone vibrates: counted by the engine.</summary>
	public static void Vibrate(int ms) { UnityEngine.Stub.Engine.Vibrations++; }
}
