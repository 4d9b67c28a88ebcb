/*
 * Holds one item object inside a clickable slot. The static clicked_slot marks the last clicked
 * slot among all KpSlot instances and unmarks the one clicked before it.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
public class KpSlot : MonoBehaviour {
	public delegate void OnClick(GameObject item);
	public OnClick on_click;
	public GameObject item;
	public GameObject container;
	public GameObject clicked_mark;

	static KpSlot clicked_slot;

	void OnEnable () {
		GetComponent<tk2dUIItem>().OnClickUIItem += OnButtonClick;
	}

	void OnDisable () {
		GetComponent<tk2dUIItem>().OnClickUIItem -= OnButtonClick;
	}

	void OnButtonClick (tk2dUIItem button) {
		SetAsClickedSlot();
		if(on_click != null) on_click(item);
	}

	public void Load (GameObject item) {
		// The old item is destroyed only when a different object replaces it, so reloading the
		// same item keeps it.
		if(this.item != null && this.item != item) Destroy(this.item);
		this.item = item;
		KpHelper.SetTransformContanierItem(container != null ? container : gameObject, item, 0.9f);
	}

	public void SetAsClickedSlot () {
		if(clicked_slot != null && clicked_slot.clicked_mark != null) clicked_slot.clicked_mark.SetActive(false);
		clicked_slot = this;
		if(clicked_mark != null) clicked_mark.SetActive(true);
	}
}
