/*
 * Lets the player frame a photo on a mesh: a held press pans the material's texture offset, Scale
 * zooms the texture scale within minScale and maxScale, and Rotate turns the object about z while
 * totaling the angle. On Android PickPhoto calls CocoaBinding.SelectImage with this object's name
 * and "onSelectedImage", and LoadTexture then puts the chosen file on the material.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Custom Face")]
public class UICustomFace : UIPanel {
	protected bool _Pressed=false;

	protected Transform _TM=null;
	protected float _rotate=0.0f;
	protected Vector3 _origin;
	protected string _FilePathName=null;

	public float minScale;
	public float maxScale;

	public int borderSize;
	public Color borderColor;
	protected Vector3 _OldMousePos=Vector3.zero;
	protected int maxResolution = 2048;
	
	public bool pressed { 
		get { return _Pressed; }
	}
	
	protected override void Init()
	{
		base.Init();
		// At run time an object without a collider gets a trigger MeshCollider built from its own
		// mesh, giving the pointer input in OnInput something to hit.
		if(Application.isPlaying && null == collider) {
			MeshFilter mf = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
			MeshCollider mc = (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
			mc.sharedMesh = mf ? mf.mesh : null;
			mc.isTrigger = true;
		}
	}
	
	public void Awake() 
	{ 
		_TM=transform; 
		// The starting rotation is kept so OnEnable can rebuild the rotation as origin plus the
		// accumulated angle.
		_origin=transform.localRotation.eulerAngles;
	}
	void Update()
	{ 
		CheckTouches(); 
	}
	void OnEnable()
	{
		if(!m_started) { return; }
		_TM.localRotation=Quaternion.identity;
		// The accumulated angle is applied with the same sign as Rotate, which adds it.
		_TM.Rotate(_origin.x, _origin.y, _origin.z+_rotate);
	}
	public void Rotate(float angle)
	{
		_TM.Rotate(0, 0, angle);
		_rotate+=angle;
	}
	public void ResetRotation()
	{
		_TM.Rotate(0, 0, -_rotate);
		_rotate=0.0f;
	}
	public void Scale(float scale) {
		if(null==renderer || null==renderer.material) { return; }
		// The argument is a change: 0.2 zooms by 1.2, while -3 makes 1+scale equal -2, which is
		// turned into 1/2.
		scale=1+scale;
		if(0>scale) { scale=1/-scale; }
		Vector2 oldScale=renderer.material.mainTextureScale;
		Vector2 newScale=AdjustScaleLimit(scale*oldScale);
		if(oldScale==newScale) { return; }
		
		// Half the change in scale is added to the offset so the view stays centered; shrinking
		// from 1 to 0.8 adds 0.1.
		Vector2 pos=(oldScale-newScale)*0.5f;
		renderer.material.mainTextureOffset+=pos;
		renderer.material.mainTextureScale=newScale;
	}
	Vector2 AdjustScaleLimit(Vector2 scale)
	{
		// One factor scales both axes, keeping their ratio, and only one limit applies per call:
		// with minScale 0.5, (0.25, 0.5) becomes (0.5, 1).
		float min=Mathf.Min(scale.x, scale.y);
		float max=Mathf.Max(scale.x, scale.y);
		
		if(min<minScale) {
			scale/=min;
			scale*=minScale;
		}
		else if(maxScale<max) {
			scale/=max;
			scale*=maxScale;
		}
		return scale;
	}
	protected void Move(Vector2 delta){
		if(null==renderer || null==renderer.material) { return; }
		// The drag is laid on the x-z plane, turned about y by the accumulated angle, and its x
		// and z are added to the offset.
		Quaternion rot=Quaternion.Euler(0.0f, _rotate, 0.0f);
		Vector3 pos=rot*new Vector3(delta.x, 0.0f, delta.y);
		renderer.material.mainTextureOffset+=new Vector2(pos.x, pos.z);
	}
	protected void MouseMove(){
			Vector3 delta=(_OldMousePos-Input.mousePosition);
			delta.x/=Screen.currentResolution.width;
			delta.y/=Screen.currentResolution.height;
			Move(delta);
			_OldMousePos=Input.mousePosition;
	}
	protected void CheckMouseInputs()
	{	
		MouseMove();
	}
	protected void CheckTouches() {
		// Nothing moves unless a press is held, and platforms other than iPhone and Android take
		// the mouse path instead of touches.
		if(!pressed) { return; }
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			break;
		default:
			MouseMove();
			return;
		}
		int numTouches = Input.touchCount;
		switch(numTouches)
		{
		case 1:{
			Touch t=Input.GetTouch(0);
			if(TouchPhase.Moved==t.phase) {
				UpdateOffset();
			}
		}	break;
		}
	}
	
	protected void UpdateOffset()
	{
			Touch t=Input.GetTouch (0);
			// Dividing by the shorter side gives equal steps per pixel on both axes, and negating
			// the touch delta matches the old-minus-new sign of the mouse path.
			float minScreen=Mathf.Min(Screen.currentResolution.width, Screen.currentResolution.height);
    		Vector2 delta = t.deltaPosition/minScreen;
			Move(-delta);
	}
	
	protected void LoadTexture(string filename)
	{
		Texture2D texture = TextureUtil.Load(filename);
		if(null == texture) {
			Debug.Log("LoadTexture Failed : " + filename);
			return;
		}

		// The longer side is the reference, so a 1024 by 512 image gets a texture scale of (1, 2).
		float imageSize=Mathf.Max(texture.width, texture.height);

		ResetRotation();
		if(null == renderer || null == renderer.material) {
			Debug.Log("No Renderer or Material");
		} else {
			// The texture of the photo picked before is released.
			if(null != _FilePathName) { Destroy(renderer.material.mainTexture); }
			renderer.material.mainTexture	=texture;
			renderer.material.mainTextureOffset=new Vector2(0.0f, 0.0f);
			renderer.material.mainTextureScale	=new Vector2(imageSize/texture.width, imageSize/texture.height);
		}
		texture.wrapMode = TextureWrapMode.Repeat;
		_FilePathName=filename;
	}

	public void PickPhoto() {
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			CocoaBinding.SelectImage(this.name, "onSelectedImage", maxResolution);
			break;
			
		case RuntimePlatform.IPhonePlayer:
			break;
			
		default:
			break;
		}
	}

	public override void OnInput(POINTER_INFO ptr) {
		if(!m_controlIsEnabled) return;
		
		switch(ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.PRESS:
			_Pressed=true;
			
			// The drag start is recorded only on a left mouse press; touch drags use the touch
			// deltas instead.
			if(Input.GetMouseButtonDown(0)) {
				_OldMousePos=Input.mousePosition;
			}
			break;

		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
		case POINTER_INFO.INPUT_EVENT.TAP:
			_Pressed=false;
			break;
		}
	}
	
	protected void onSelectedImage(string filename) {
		Debug.Log("Path : " + filename);
		LoadTexture(filename);
	}
	public void didFinishPickingMediaWithInfo(string filename) {
		Debug.Log("Path : " + filename);
		LoadTexture(filename);
	}
	public void didNotPickingImage() {
		UIMessageBox msgbox=UIMessageBox.instance;
		if(null==msgbox) { return; }
		
		msgbox.Begin(string.Empty, "Unavailable File Type\nPlease Select A Image File");
	}
}
