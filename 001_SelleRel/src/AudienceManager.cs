/*
 * Builds and runs the crowd around the ring and the photo flashes shown over it. Start creates a
 * parent object, deploys spectators from a shuffled list of seat slots, hangs a flash root under
 * the GUI camera and sets every spectator bobbing. Update then advances each spectator and spawns
 * flashes whose queued times have come. PhotoFlashes fills that time queue, StopFlashes empties
 * it, and Hide switches the crowd and this component's Update together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudienceManager : MonoBehaviour
{
    // Singleton
    public static AudienceManager instance;

    // Awake is called when the script instance is being loaded.
    public void Awake()
    {
        instance = this;

        // Awake runs before Start, so the tweener is ready before Start calls StartRandomAnim.
        MotionTweener.Init();
    }

    // Use this for initialization
    public void Start()
    {
        // Make parent
        _parent = new GameObject("Audiences");

        // Make audience
        DeployAudiences(_defaultAudienceCount);

        // Make flash object
        _flashRoot = new GameObject("PhotoFlashes");
        // Parenting under the GUI camera makes flashes follow it, with _FlashOffset and each flash
        // position given in the camera's local space.
        _flashRoot.transform.parent = Constants.instance.guiCamera.transform;
        _flashRoot.transform.localPosition = _FlashOffset;

        // Tween types 13 and 3, a rise of 0.06 above seat height, a top height of 0.1 to 0.13
        // above it and a cycle of 0.3 to 0.5 seconds.
        StartRandomAnim(13, 3, 0.06f, 0.1f, 0.13f, 0.3f, 0.5f);
    }

    public void Hide(bool hide)
    {
        // Disabling the component also stops Update, so hidden spectators are not tweened and no
        // flashes spawn; queued times stay, so on unhide every overdue entry is handled in the
        // first frame.
        _parent.SetActiveRecursively(!hide);
        enabled = !hide;
    }

    protected void UpdatePhotoFlash()
    {
        bool isFlash = false;
        Rect flashArea = Constants.instance._FlashArea;
        float flashDepth = Constants.instance._FlashDepth;

        // Entries are in non-decreasing time order, so the loop stops at the first future time.
        // Every due entry is dequeued even when the cap blocks a spawn, so surplus flashes are
        // dropped, not delayed.
        while (0 < _flashes.Count)
        {
            float notifyTime = _flashes.Peek();
            if (notifyTime > Time.time)
            {
                break;
            }

            if (_flashRoot.transform.childCount < _MaxFlashCount)
            {
                GameObject res = (GameObject)ResourceManager.instance.GetRandomResourceWithTag("photoflash");
                GameObject flash = CommonAction.CreateGameObjectAndAttach(res, _flashRoot);
                // x and y are drawn uniformly inside the configured rectangle at a fixed depth, in
                // the root's local space.
                Vector3 pos = new Vector3(0, 0, flashDepth);
                pos.x = Random.Range(flashArea.xMin, flashArea.xMax);
                pos.y = Random.Range(flashArea.yMin, flashArea.yMax);
                flash.transform.localPosition = pos;
                isFlash = true;
            }
            _flashes.Dequeue();
        }

        // SE
        if (null != SoundManager.instance && isFlash)
        {
            SoundManager.instance.PlaySound("PhotoFlash");
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Update anim
        foreach (Audience audience in _audienceList)
        {
            audience.Update();
        }

        // Update flash
        UpdatePhotoFlash();
    }

    protected void UpdateVisibleList()
    {
        // Time.time doesn't change within a frame, so later calls in the same frame reuse the list
        // built by the first.
        if (_visibleUpdated >= Time.time)
        {
            // Updated at this frame
            return;
        }

        _visibleList.Clear();
        foreach (Audience audience in _audienceList)
        {
            if (null == audience.gameObj || null == audience.gameObj.renderer)
            {
                continue;
            }

            if (false == audience.gameObj.renderer.isVisible)
            {
                continue;
            }

            _visibleList.Add(audience);
        }

        _visibleUpdated = Time.time;
    }

    public void StartRandomAnim(int upTweenType, int downTweenType, float minYOffset, float maxY1, float maxY2, float animDurationMin, float animDurationMax)
    {
        foreach (Audience audience in _audienceList)
        {
            // Top height is drawn uniformly between maxY1 and maxY2 for each member; it and
            // minYOffset are added to its seat height.
            float maxY = maxY1 + Random.value * (maxY2 - maxY1);
            float animDuration = animDurationMin + Random.value * (animDurationMax - animDurationMin);

            // Example: duration bounds 0.3 and 0.5 with Random.value 0.5 give a 0.4 s leg; top
            // bounds 0.1 and 0.13 give 0.115, so a seat at y 0.05 bobs between 0.11 and 0.165.
            audience.SetAnim(audience.orgY + minYOffset, audience.orgY + maxY, upTweenType, downTweenType, animDuration);
        }
    }

    /// <summary>
    /// Lays out four stands of four rows with 12, 14, 16 and 18 seats front to back, 60 per stand
    /// and 240 in all, then shuffles the slots and fills the first audienceCount.
    /// </summary>
    public void DeployAudiences(int audienceCount)
    {
        ArrayList deployInfoList = new ArrayList();

        float initX     = -0.672f;
        float initZ     = 1.014422f;
        float incrementX = 0.125f;
        float incrementZ = 0.2f;
        float incrementY = 0.05f;

        // Each row further back starts one seat spacing further out, 0.2 deeper and 0.05 higher;
        // the front row spans x -0.672 to 0.703 and the next -0.797 to 0.828.
        AddDeployInfoRow(deployInfoList, 12, initX, incrementX, initZ, 0.0f, 0, 180.0f);
        AddDeployInfoRow(deployInfoList, 14, initX - incrementX, incrementX, initZ + incrementZ, 0.0f, incrementY, 180.0f);
        AddDeployInfoRow(deployInfoList, 16, initX - incrementX * 2, incrementX, initZ + incrementZ * 2, 0.0f, incrementY * 2, 180.0f);
        AddDeployInfoRow(deployInfoList, 18, initX - incrementX * 3, incrementX, initZ + incrementZ * 3, 0.0f, incrementY * 3, 180.0f);

        float oppositeZ = -initZ;
        AddDeployInfoRow(deployInfoList, 12, initX, incrementX, oppositeZ, 0.0f, 0, 0.0f);
        AddDeployInfoRow(deployInfoList, 14, initX - incrementX, incrementX, oppositeZ - incrementZ, 0.0f, incrementY, 0.0f);
        AddDeployInfoRow(deployInfoList, 16, initX - incrementX * 2, incrementX, oppositeZ - incrementZ * 2, 0.0f, incrementY * 2, 0.0f);
        AddDeployInfoRow(deployInfoList, 18, initX - incrementX * 3, incrementX, oppositeZ - incrementZ * 3, 0.0f, incrementY * 3, 0.0f);

        // Side rows swap the x and z roles, so the 0.125 seat spacing runs along z.
        float tempInitX = initZ;
        float tempInitZ = initX;
        float tempIncrementX = incrementZ;
        float tempIncrementZ = incrementX;
        float tempIncrementY = incrementY;

        AddDeployInfoRow(deployInfoList, 12, tempInitX, 0.0f, tempInitZ, tempIncrementZ, 0.0f, 90.0f);
        AddDeployInfoRow(deployInfoList, 14, tempInitX + tempIncrementX, 0.0f, tempInitZ - tempIncrementZ, tempIncrementZ, tempIncrementY, 90.0f);
        AddDeployInfoRow(deployInfoList, 16, tempInitX + tempIncrementX * 2, 0.0f, tempInitZ - tempIncrementZ * 2, tempIncrementZ, tempIncrementY * 2, 90.0f);
        AddDeployInfoRow(deployInfoList, 18, tempInitX + tempIncrementX * 3, 0.0f, tempInitZ - tempIncrementZ * 3, tempIncrementZ, tempIncrementY * 3, 90.0f);

        tempInitX = -tempInitX;
        AddDeployInfoRow(deployInfoList, 12, tempInitX, 0.0f, tempInitZ, tempIncrementZ, 0.0f, -90.0f);
        AddDeployInfoRow(deployInfoList, 14, tempInitX - tempIncrementX, 0.0f, tempInitZ - tempIncrementZ, tempIncrementZ, tempIncrementY, -90.0f);
        AddDeployInfoRow(deployInfoList, 16, tempInitX - tempIncrementX * 2, 0.0f, tempInitZ - tempIncrementZ * 2, tempIncrementZ, tempIncrementY * 2, -90.0f);
        AddDeployInfoRow(deployInfoList, 18, tempInitX - tempIncrementX * 3, 0.0f, tempInitZ - tempIncrementZ * 3, tempIncrementZ, tempIncrementY * 3, -90.0f);

        // Twice as many random swaps as slots, 480 for 240, so the filled slots spread over all
        // four stands.
        MixDeployInfos(deployInfoList, deployInfoList.Count * 2);
        DeployAudiences(deployInfoList, audienceCount);
    }

    public void PhotoFlashes(int count, float gap)
    {
        // Zero or negative counts queue nothing.
        if (count < 1)
        {
            return;
        }

        float notifyTime = Time.time;

        for (int i = 0; i < count; i++)
        {
            _flashes.Enqueue(notifyTime);
            if (gap > 0.0f)
            {
                // Each later flash waits a random extra time between 0 and gap, so times never
                // decrease; a gap of zero or less queues every flash at the same moment.
                notifyTime += Random.Range(0.0f, gap);
            }
        }
    }

    public void StopFlashes()
    {
        _flashes.Clear();
    }

    protected void AddDeployInfoRow(ArrayList deployInfoList, int count, float startX, float incrementX, float startZ, float incrementZ, float yPos, float yAngle)
    {
        float x = startX;
        float z = startZ;
        for (int i = 0; i < count; i++)
        {
            DeployInfo info = new DeployInfo();
            deployInfoList.Add(info);

            // The int overload of Random.Range excludes the upper bound, so the index is valid
            // while prefabs exist; with no prefabs it is 0, which DeployAudiences skips.
            info._prefabIndex = Random.Range(0, _audiencePrefabs.Length);
            info._vPos = new Vector3(x, yPos, z);
            info._angles = new Vector3(0, yAngle, 0.0f);

            x += incrementX;
            z += incrementZ;
        }
    }

    protected void MixDeployInfos(ArrayList deployInfoList, int mixCount)
    {
        for (int i = 0; i < mixCount; i++)
        {
            int position1 = Random.Range(0, deployInfoList.Count);
            int position2 = Random.Range(0, deployInfoList.Count);
            // Picking the same slot twice becomes a swap with the next slot, wrapping at the end,
            // so with two or more slots each pass exchanges two distinct entries.
            if (position1 == position2)
            {
                position2 = (position1 + 1) % deployInfoList.Count;
            }

            DeployInfo temp = (DeployInfo)deployInfoList[position1];
            deployInfoList[position1] = deployInfoList[position2];
            deployInfoList[position2] = temp;
        }
    }

    protected void DeployAudiences(ArrayList deployInfoList, int audienceCount)
    {
        // Asking for more spectators than slots places one per slot; the default 100 fills 100 of
        // the 240.
        audienceCount = Mathf.Min(audienceCount, deployInfoList.Count);

        for (int i = 0; i < audienceCount; i++)
        {
            DeployInfo info = (DeployInfo)deployInfoList[i];

            // Guards the prefab index from AddDeployInfoRow, which is 0 even when no prefabs are
            // assigned.
            if (info._prefabIndex >= _audiencePrefabs.Length)
            {
                continue;
            }
            GameObject prefab = _audiencePrefabs[info._prefabIndex];
            GameObject audienceObj = Object.Instantiate(prefab) as GameObject;
            if (audienceObj != null)
            {
                Audience audience = new Audience(audienceObj);
                _audienceList.Add(audience);

                Transform tr = audience.TM;
                tr.parent = _parent.transform;
                tr.position = info._vPos;
                tr.localEulerAngles = info._angles;
                // The seat height becomes the base that StartRandomAnim offsets both bounce limits
                // from.
                audience.orgY = info._vPos.y;
            }
        }
    }

    public void ClearAll()
    {
        foreach (Audience audience in _audienceList)
        {
            CommonAction.SafeDestroy(audience.gameObj);
        }
        _audienceList.Clear();
    }

    public class DeployInfo
    {
        public int      _prefabIndex;
        public Vector3  _vPos;
        public Vector3  _angles;
    };

    public GameObject[]                     _audiencePrefabs;
    public int                              _defaultAudienceCount = 100;
    protected ArrayList                     _audienceList = new ArrayList();
    protected float                         _visibleUpdated;
    protected List<Audience>                _visibleList = new List<Audience>();
    protected GameObject                    _parent;

    protected Queue<float>                  _flashes = new Queue<float>();
    protected GameObject                    _flashRoot;
    /// <summary>
    /// Upper bound on flashes parented under the flash root at once.
    /// </summary>
    public int                              _MaxFlashCount = 5;
    public Vector3                          _FlashOffset;
}
