/*
 * Static helpers for a Unity game that instantiate prefabs, optionally parented under a camera,
 * and destroy objects after broadcasting OnDestroy. They also format times, produce seeded random
 * numbers, play sounds, vibrate and toggle renderers. Each prefab-creating method except
 * CreateGameObjectAutoAttach ends in CheckSequencePrefab, and together with ClearCurrentSequences
 * they share the static _sequences list. An instance holding a Sequence flagged _ClearBeforeBegin
 * destroys earlier tracked instances. Random values can be driven by a cycling seed array set
 * through SetRandomSeed, and BackUpGlobalValues should run before RestoreGlobalValues, or the
 * camera's field of view is restored to 45.
 */
using UnityEngine;
using System.Diagnostics;
using System.Globalization;

public class CommonAction{
	
    /// <summary>
    /// Holds instantiated objects that contained at least one Sequence; filled only by
    /// CheckSequencePrefab and emptied only by ClearCurrentSequences.
    /// </summary>
    static System.Collections.ArrayList _sequences = new System.Collections.ArrayList();

    private static float _globalFOV = 45.0f;

    public static void BackUpGlobalValues(){
        if(null != Camera.mainCamera){
            _globalFOV = Camera.mainCamera.fieldOfView;
        }
    }

    public static void RestoreGlobalValues(){
        if(null != Camera.mainCamera){
            Camera.mainCamera.fieldOfView = _globalFOV;
        }

        // The time scale is reset to 1 unconditionally; it is not part of the backup.
        if(null != TimeScaleManager.instance){
            TimeScaleManager.instance.SetTimeScale(1.0f);
        }
    }

    /// <summary>
    /// 清除现在片段
    /// </summary>
    public static void ClearCurrentSequences(){
        foreach(GameObject seq in _sequences){
            SafeDestroy(seq);
        }
		
        // Entries are removed only after every object has gone through SafeDestroy.
        _sequences.Clear();
    }
    
    /// <summary>
    /// Objects with no Sequence in their children are never tracked. The clear runs before the new
    /// object is added, so a clearing sequence removes only earlier instances and survives itself.
    /// </summary>
    protected static void CheckSequencePrefab(GameObject obj){
        bool isClearSequence = false;
        
        Component[] sequences = obj.GetComponentsInChildren(typeof(Sequence));
        if(sequences.Length == 0) return;
        
        foreach(Sequence sequence in sequences){
            if(sequence._ClearBeforeBegin){
                isClearSequence = true;
                break;
            }
        }
        
        if(isClearSequence){
            ClearCurrentSequences();
        }
        
        _sequences.Add(obj);
    }
    
    /// <summary>
    /// safes the destroy.
    /// </summary>
    /// <param name='obj'>
    /// Object.
    /// </param>
    public static void SafeDestroy(GameObject obj){
        // Unity's bool conversion is false for both null and already destroyed objects, so
        // repeated calls do nothing.
        if( obj ){
            // DontRequireReceiver keeps the broadcast from logging an error when no script in the
            // hierarchy has an OnDestroy method.
            obj.BroadcastMessage("OnDestroy", null, SendMessageOptions.DontRequireReceiver); //触发OnDestroy
            GameObject.Destroy(obj);
        }
    }
    
    /// <summary>
    /// safes the destroy with tag.
    /// </summary>
    /// <param name='tag'>
    /// Tag.
    /// </param>
    public static void SafeDestroyWithTag(string tag){
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
        foreach(GameObject o in objs){
            SafeDestroy(o);
        }
    }
    
    /// <summary>
    /// vibrate
    /// </summary>
    public static void Vibrate(){
        if(Option.instance.vibrationON){
            iPhoneUtils.Vibrate();
        }
    }
    
	/// <summary>
	/// time string
	/// </summary>
	public static string GetTimeString(int timeSecond){
		
		// Example: 3725 gives min 62 and sec 5, then hour 1 and min 2, returning "01 : 02 : 05";
		// 125 gives "02 : 05" because hour is 0.
		int min = timeSecond / 60;
		int sec = timeSecond % 60;
		
		int hour = min / 60;
		min = min - hour * 60;
		
		
		string minStr = min.ToString();
        string secStr = sec.ToString();

        if (min < 10) {
			minStr = "0" + minStr;
		}
		
		if (sec < 10) {
			secStr = "0" + secStr;
		}
		
		
		if(hour > 0){
			string hourStr = hour.ToString();
			if(hour < 10){
				hourStr = "0" + hourStr;
			}
			return hourStr + " : " + minStr + " : " + secStr;
		} else {
			return minStr + " : " + secStr;
		}
	}
	
	
	/// <summary>
	/// When set and non-empty, every RandomValue call reseeds Unity's generator from the next
	/// entry, wrapping to index 0 after the last.
	/// </summary>
	static int[] randomSeeds;
	static int curSeedIndex;
	
	/// <summary>
	/// Resets the index so the seed cycle starts at the first entry; passing null or an empty array
	/// turns reseeding off.
	/// </summary>
	public static void SetRandomSeed(int[] seeds)
	{
		randomSeeds = seeds;

		curSeedIndex = 0;
	}
	
	/// <summary>
	/// 随机值
	/// </summary>
	/// <param name='from'>
	/// From.
	/// </param>
	/// <param name='to'>
	/// To.
	/// </param>
	public static int RandomValue(int from, int to){
		if(randomSeeds != null && 0 < randomSeeds.Length)
		{
			UnityEngine.Random.seed = randomSeeds[curSeedIndex++];
			
			if(curSeedIndex >= randomSeeds.Length){
				curSeedIndex = 0;
			}
		}
		
		// Random.value lies in 0..1, so truncating value * (to - from + 0.99) gives 0..(to - from)
		// and the result covers from..to inclusive; for from 1, to 3 the product is at most 2.99,
		// giving 1, 2 or 3.
		int randomValue = (int)(UnityEngine.Random.value * (to - from + 0.99f));
		
		return randomValue + from;
	}
	
	/// <summary>
	/// 随机值
	/// </summary>
	/// <param name='from'>
	/// From.
	/// </param>
	/// <param name='to'>
	/// To.
	/// </param>
	public static float RandomValue(float from, float to){
		if(randomSeeds != null && 0 < randomSeeds.Length)
		{
			UnityEngine.Random.seed = randomSeeds[curSeedIndex++];
			
			if(curSeedIndex >= randomSeeds.Length){
				curSeedIndex = 0;
			}
		}
		
		// Same seed cycling as the int overload, then Unity's float Range does the sampling.
		return UnityEngine.Random.Range(from, to);
	}
	
	
	/// <summary>
	/// function of get variations
	/// </summary>
	/// <param name="basePos"></param>
	/// <param name="variation"></param>
    public static Vector3 GetVariedPos(Vector3 basePos, Vector3 variation){
        Vector3 result = basePos;
        
        // Each axis moves by up to half its variation either way; variation.x of 4 puts x within 2
        // of basePos.x.
        result.x += (UnityEngine.Random.value - 0.5f) * variation.x;
        result.y += (UnityEngine.Random.value - 0.5f) * variation.y;
        result.z += (UnityEngine.Random.value - 0.5f) * variation.z;
        
        return result;
    }
    
    /// <summary>
    /// 转向方向
    /// </summary>
    /// <param name="basePos"></param>
    /// <param name="destPos"></param>
    /// <param name="tm"></param>
    public static void SetRotationByPos(Vector3 basePos, Vector3 destPos, Transform tm){
		Vector3 vVelocity = destPos - basePos;
        // Zeroing y keeps the rotation horizontal, so only yaw is taken from the direction while
        // tm keeps its x and z angles.
        vVelocity.y = 0;

        Quaternion quat = Quaternion.FromToRotation(new Vector3(0,0,1), vVelocity);
        Vector3 oldAngles = tm.rotation.eulerAngles;
        tm.rotation = Quaternion.Euler(oldAngles.x, quat.eulerAngles.y, oldAngles.z);
    }
    
    public static void RotateOnVelocity(Transform tm, Vector3 vVelocity){
        // 计算和x轴的夹角
        float ang = Vector3.Angle(vVelocity, new Vector3(1, 0, 0));
        // Vector3.Angle is unsigned (0 to 180), so the sign of y restores the lower half; velocity
        // (0,-1,0) yields -90.
        if(vVelocity.y < 0) {
            ang = - ang;
        }
        
        tm.localEulerAngles = new Vector3(0, 0, ang);
    }
	
	/// <summary>
	/// Creates an instance of the prefab in specified camera
	/// </summary>
    public static GameObject CreateGameObjectAutoAttach(GameObject prefab){
        if(null == prefab){
            return null;
        }
        
        GameObject parent = null;
        // Only prefabs on layer 8 get a parent; any other layer falls through to the unparented
        // CreateGameObject(prefab).
        if(prefab.layer == 8){
            parent = Constants.instance.guiCamera;
        } 
        
        return CreateGameObjectAndAttach(prefab, parent);
    }
    
	/// <summary>
	/// Creates an instance of the prefab in specified camera
	/// </summary>
    public static GameObject CreateGameObjectAndAttach(GameObject prefab, GameObject parent){
        if(null == prefab) return null;
        
        GameObject obj = null;
        if(null == parent){
            obj = CreateGameObject(prefab);
        } else {
            obj = (GameObject)GameObject.Instantiate(prefab);
            
            Transform tm = obj.transform;
            tm.parent = parent.transform;
            Transform prefabTM = prefab.transform;
            
            // Copying the prefab's local values places the instance relative to its new parent as
            // the prefab was authored.
            tm.localPosition = prefabTM.localPosition;
            tm.localRotation = prefabTM.localRotation;
            tm.localScale = prefabTM.localScale;
            
            CheckSequencePrefab(obj);
        }

        return obj;
    }

	/// <summary>
	/// Creates an instance of the prefab in the main camera
	/// </summary>
	public static GameObject CreateGameObjectToCamera(GameObject prefab){
	    // Camera.main must exist, or dereferencing it fails before CreateGameObjectAndAttach runs.
	    return CreateGameObjectAndAttach(prefab, Camera.main.gameObject);
	}
	
	/// <summary>
	/// Creates an instance of the prefab in specified place
	/// </summary>
	public static GameObject CreateGameObject(GameObject prefab, Vector3 destPos){
        if(null == prefab) return null;
		
		GameObject obj = (GameObject)GameObject.Instantiate(prefab, destPos, Quaternion.identity);
        CheckSequencePrefab(obj);
	    
	    return obj;
	}
    
	/// <summary>
	/// Creates an instance of the prefab in specified place
	/// </summary>
	public static GameObject CreateGameObject(GameObject prefab, Vector3 destPos, float size){
        if(null == prefab) return null;
		GameObject obj = CreateGameObject(prefab, destPos);
		
		Vector3 scale = obj.transform.localScale;
	    // Multiplies the instance's existing scale rather than replacing it.
	    obj.transform.localScale = scale * size;
	    
	    return obj;
	}
    
	/// <summary>
	/// Creates an instance of the prefab in specified place
	/// </summary>
	public static GameObject CreateGameObject1(GameObject prefab, Transform parentTM, float size){
        if(null == prefab) return null;
		
        GameObject obj = (GameObject)GameObject.Instantiate(prefab);
        Transform objTM = obj.transform;
        objTM.parent = parentTM;
        
        // The prefab's world position is reused as a local offset under parentTM.
        objTM.localPosition = prefab.transform.position;
		// Unlike the size overload of CreateGameObject, this replaces the prefab's scale with a
		// uniform one.
		objTM.localScale = new Vector3(size, size, size);
		
        CheckSequencePrefab(obj);

	    return obj;
	}
    
	public static GameObject CreateGameObject(GameObject prefab){
        if(null == prefab) return null;
        
	    GameObject obj = (GameObject)GameObject.Instantiate(prefab);
	    
        Transform objTM = obj.transform;
        Transform prefabTM = prefab.transform;
        objTM.position = prefabTM.position;
        objTM.rotation = prefabTM.rotation;
		objTM.localScale = prefabTM.localScale;
        
        CheckSequencePrefab(obj);
        
        return obj;
	}
    
	public static void PlaySound(AudioSource audioObj, AudioClip sound){
		// Nothing plays when sound is off or no clip is given; audioObj must be non-null
		// otherwise.
		if(sound != null && Option.instance.soundON){
        	audioObj.clip = sound;
        	audioObj.loop = false;
        	audioObj.Play();
		}		
	}
	
	public static void PlaySound(AudioSource audioObj, AudioClip sound, bool bLoop){
		if(sound != null && Option.instance.soundON){
	        audioObj.clip = sound;
	        audioObj.loop = bLoop;
	        audioObj.Play();
		}
	}
    
    public static void Show(GameObject obj, bool show){
        // Only Renderer components are toggled, so scripts and colliders on the hierarchy keep
        // running.
        Component[] coms = obj.GetComponentsInChildren<Renderer>();
        foreach(Component com in coms){
            ((Renderer)com).enabled = show;
        }
    }
    
    public static void Quit(){
        // Kills the process at once; no Unity quit callbacks are reached through this path.
        Process.GetCurrentProcess().Kill();
    }
    
    public static Color ParseColorString(string value){
        Color ret = new Color();
        
        // Expects text like "RGBA(1,0.5,0,1)"; Substring drops the first five characters and the
        // last one, leaving "1,0.5,0,1" for components r, g, b, a in order.
        if(value.IndexOf("RGBA") != -1){
            value = value.Substring(5,value.Length - 6);
            string[] parts = value.Split(new char[]{','});
            for(int i = 0; i < parts.Length; i++){
                // Missing parts leave later components at zero, and input without "RGBA" returns a
                // colour with every component zero.
                ret[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
        }
        
        return ret;
    }
    
    /// <summary>
    /// Reports true regardless of device or settings.
    /// </summary>
    public static bool isVibratable{
        get{
            return true;
        }
    }
}

/// <summary>
/// Adds no members; callers reach every CommonAction static through this name, and subclasses can
/// use the protected CheckSequencePrefab.
/// </summary>
public class Action : CommonAction{

}
