// Stands in for the phone's photo library behind the Android image picker plugin (com.bridedex.util.ImagePicker): Pick hands
// back the image file named at the start (Play's --photo PATH), a frame later, to the method and object the game named.
using UnityEngine;
using UnityEngine.Stub;

public static class PhotoLibrary
{
	static string s_photo;
	static bool s_installed;

	/// <summary>The image file a pick hands back; null, and the picker closes with nothing picked.</summary>
	public static string Photo
	{
		get { return s_photo; }
		set { s_photo = value; Install(); }
	}

	/// <summary>Answers the picker's Java call; any other call goes on to the Java side set before.</summary>
	static void Install()
	{
		if (s_installed) return;
		s_installed = true;
		System.Func<string, string, object[], object> next = Engine.Java;
		Engine.Java = (cls, method, args) =>
		{
			if (cls != "com.bridedex.util.ImagePicker" || method != "Pick") return next != null ? next(cls, method, args) : null;
			string objName = (string)args[1], receiver = (string)args[2], path = s_photo;
			if (path != null)
			{
				NativeCallbacks.Post(() =>
				{
					GameObject go = GameObject.Find(objName);
					if (go != null) go.transform.SendMessage(receiver, path);
				});
			}
			return null;
		};
	}
}
