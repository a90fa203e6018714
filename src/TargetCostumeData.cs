/*
 * When a costume icon enters this trigger, stores its costume and forwards it to setCos.
 */
using UnityEngine;

public class TargetCostumeData : MonoBehaviour {
	
	public SetCostumeData setCos;
	
	public CostumeEntity selectCostume;
	
	void OnTriggerEnter ( Collider other ) {
		selectCostume = other.GetComponent<CosIconView>().getCostume();
		setCos.setCosData(selectCostume);
	}
	
}
