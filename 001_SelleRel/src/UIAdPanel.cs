/*
 * Runs a popup that plays a series of effect objects one after another before showing its buttons.
 * Begin creates one object per prefab under the GUI camera, queues them, brings the panel in,
 * hides the buttons by zero scale and starts the first effect at once. Each later
 * OnTutorialAnimEnd call dequeues the next object, starts its animator and moves it to _garbages;
 * once the queue is empty it starts the button animators instead. Clear destroys both queued and
 * started objects, and OnNextBtn then invokes the stored callback by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAdPanel : UIPanel
{
	public UIButton _BuyBtn=null;
	public UIButton _NextBtn=null;

	protected Object [] _prefabs=null;
	protected GameObjAnimator1 _animBuyBtn=null;
    protected GameObjAnimator1 _animNextBtn=null;
	protected MonoBehaviour scriptWithMethodToInvoke=null;
	protected string methodToInvoke=null;
	
	/// <summary>
	/// Effect objects already started stay here until Clear destroys them together with any still
	/// queued.
	/// </summary>
	protected List<GameObject> _garbages=new List<GameObject>();
	protected Queue<GameObject> _objects=new Queue<GameObject>();
	
	protected override void Init ()
	{
		base.Init ();
		InitPrefabs();
		InitButtons();
	}
	protected virtual string GetEffectTag() { return "ad"; }
	protected virtual void InitPrefabs()
	{
		_prefabs=ResourceManager.instance.FindResourcesWithTag(GetEffectTag());
	}
	protected virtual void InitButtons()
	{
		if(null!=_BuyBtn) { _animBuyBtn=_BuyBtn.GetComponent<GameObjAnimator1>(); }
		if(null!=_NextBtn) { _animNextBtn=_NextBtn.GetComponent<GameObjAnimator1>(); }
	}
	
	protected void CreateEffect(Object[] prefabs)
	{
		GameObject holder=Constants.instance.guiCamera;
		for(int i=0; i<prefabs.Length; i++) {
			_objects.Enqueue(CommonAction.CreateGameObjectAndAttach(prefabs[i] as GameObject, holder));
		}
	}
	protected void Clear()
	{
		if(null==_objects) { return; }
		
		foreach(GameObject obj in _objects) {
			CommonAction.SafeDestroy(obj);
		}
		
		foreach(GameObject obj in _garbages) {
			CommonAction.SafeDestroy(obj);
		}
		_garbages.Clear();
		
		_objects.Clear();
	}

	public virtual void OnNextBtn() 
	{
		Clear();
		// The callback runs only when Begin was given a script and a non-empty method name.
		if(null!=scriptWithMethodToInvoke && null!=methodToInvoke && 0<methodToInvoke.Length) {
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.0f);
		}
	}
	
	// public 
	public void Begin(MonoBehaviour script, string method, Object[] prefabs)
	{
		CreateEffect(prefabs);
		
		scriptWithMethodToInvoke=script;
		methodToInvoke=method;
		
		BringIn();
		ResetButtons();
		
		// 첫 화면인 경우 Anim 함수 호출하지 않으므로...
		OnTutorialAnimEnd();
	}
	public void Begin(MonoBehaviour script, string method)
	{
		// Uses the prefabs found by GetEffectTag during Init.
		Begin(script, method, _prefabs);
	}
	void OnDisable(){
		if(false==m_started) { return; }
		Clear();
	}
	public void End()
	{
		Clear();
		GUIEventHandler.instance.EndPopup();
	}
	
	// protected virtual
	protected virtual void BringIn()
	{
		UIPanelManager.instance.BringIn(this);
	}
	protected virtual void ResetButtons()
	{
		if(null!=_BuyBtn) { _BuyBtn.transform.localScale=Vector3.zero; }
		if(null!=_NextBtn) { _NextBtn.transform.localScale=Vector3.zero; }
	}

    // 튜토리얼 연출 종료시 호출
	public void OnTutorialAnimEnd()
	{	
        // 연출 끝나고 보여줄 페이지가 없으면 버튼을 보여준다.
		if(0==_objects.Count) {
			if(null!=_animNextBtn) {
				_animNextBtn.SetCurAnimator(0);
			}
			if(null!=_animBuyBtn) {
				_animBuyBtn.SetCurAnimator(0);
			}			
			return;
		}
		
        // 연출 대상을 가져온다.
		GameObject obj=_objects.Dequeue();
		GameObjAnimator1 anim=obj.GetComponent<GameObjAnimator1>();
		if(null!=anim) { anim.SetCurAnimator(0); }
		_garbages.Add(obj);
	}
}
