/*
 * Dresses a character in a random item set and shows the sign for the current round. Start caches
 * the FSM, dresses the character and hides every sign. Each later enable dresses the character
 * again and shows the sign that matches GameManager's round.
 */
using UnityEngine;

public class RoundGirl : MonoBehaviour {

    [System.Serializable]
    public class RandomItemSet
    {
        public string _name;
        public int [] _items;
    }
	public RandomItemSet[]	_ransomItems;
	public GameObject []	_signs;
	
	protected PlayMakerFSM	_fsm;
	protected bool			_started = false;
	protected int			_prevItems = -1;
	
	// Use this for initialization
	void Start () {
		_fsm = gameObject.GetComponent<PlayMakerFSM>();
		_started = true;
		DressUp();
		SelectSign(-1);
	}
	
	void OnEnable() {
		// Skipped until Start has run, because Unity calls OnEnable before Start on the first
		// activation.
		if(!_started) {
			return;
		}
		DressUp();
		int round = GameManager.instance.curRound + 1;
		SelectSign(round);
	}
	
	void DressUp() {
		int select = Random.Range(0, _ransomItems.Length);
		// Drawing the same set as last time keeps the current outfit without dressing again.
		if(select == _prevItems) {
			return;
		}
		DressUp(_ransomItems[select]._items);
		_prevItems = select;
	}

	public void DressUp(int index) {
		if(index < 0 || index >= _ransomItems.Length) {
			Debug.Log("Wrong Range");
			return;
		}
		DressUp(_ransomItems[index]._items);
	}
	
	void DressUp(int[] items) {
		if(null == ShopData.instance) {
			return;	
		}
		ShopData.instance.DressUp(gameObject, items);
	}
	
	void SelectSign(int round) {
		int index = 1;
		foreach(var go in _signs) {
			// Signs are matched from 1, so curRound 0 shows the first sign and -1 shows none.
			bool show = (index == round);
			go.SetActiveRecursively(show);
			++ index;
		}
	}
}
