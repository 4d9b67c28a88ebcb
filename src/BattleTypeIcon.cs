/*
 * Shows the single image that matches a monster's battle type and hides the rest, fitting it into
 * a container at scale_in_container when one is set.
 */
using UnityEngine;

public class BattleTypeIcon : MonoBehaviour 
{
	public GameObject container;
	public GameObject[] images;
	
	tk2dSprite sprite;

	public float scale_in_container = 0.9f;

	//--------------------------------------------
	// PUBLIC METHODS
	//--------------------------------------------

	public void SetIcon(Monster.BattleType battle_type)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < images.Length; ++i)
		{
			// The enum's integer value indexes images, so images must follow the enum's order.
			images[i].SetActive(i == (int)battle_type);
		}
		
		if (container != null)
		{
			KpHelper.SetTransformContanierItem(container, images[(int)battle_type].gameObject, scale_in_container);
		}
	}
}
