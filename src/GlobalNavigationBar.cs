/*
 * Opens the bag when the bag button is clicked. A use reported by that bag is passed on to
 * on_bag_item_use.
 */
using UnityEngine;

public class GlobalNavigationBar : MonoBehaviour {
	public delegate void OnBagItemUse();
	public OnBagItemUse on_bag_item_use;
	public tk2dUIItem bag_button;
	public Bag bag_prefab;

	void OnEnable () {
		// Subscribing on enable and unsubscribing on disable keeps one handler attached while the
		// bar is active.
		bag_button.OnClickUIItem += OnButtonClick;
	}

	void OnDisable () {
		bag_button.OnClickUIItem -= OnButtonClick;
	}

	void OnButtonClick (tk2dUIItem item) {
		Bag bag = Instantiate(bag_prefab.gameObject).GetComponent<Bag>();
		// A bag copy is made from the prefab for each click. An object tagged GIB must exist,
		// since its info bar is handed to the bag.
		bag.global_info_bar = GameObject.FindWithTag("GIB").GetComponent<GlobalInformationBar>();
		bag.on_item_use = OnItemUse;
	}

	void OnItemUse (Item item) {
		// The used item is dropped, and listeners only learn that a use happened.
		if(on_bag_item_use != null) on_bag_item_use();
	}
}
