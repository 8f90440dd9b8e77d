/*
 * Keeps track of one object tagged Plant, Tree or Flower that is touching this object's trigger,
 * and sends it DealWatering on the frame AButton goes down. ScriptRestarted rebuilds the target
 * from the Cursor's detectedObject.
 */
using UnityEngine;

public class wateringDevice : MonoBehaviour
{
	public GameObject plantToWater;

    void Update()
    {
		if(Input.GetButtonDown("AButton") && plantToWater != null){
			// With DontRequireReceiver, a target that has no DealWatering method gives no error.
			plantToWater.SendMessage("DealWatering", SendMessageOptions.DontRequireReceiver);
		}
    }

	public void ScriptRestarted(){
		GameObject newDetectedObject = gameObject.GetComponent<Cursor>().detectedObject;
		// The target is cleared first, so a detected object that is not a plant leaves no old
		// target behind.
		plantToWater = null;
		if(newDetectedObject != null && isPlant(newDetectedObject)){
			plantToWater = newDetectedObject;
		}
	}

	bool isPlant(GameObject other){
		return other.tag == "Plant" || other.tag == "Tree" || other.tag == "Flower";
	}

	void OnTriggerEnter(Collider other){
		// Unity sends trigger messages to disabled scripts too, so the enabled check keeps an
		// inactive device from picking up targets.
		if(gameObject.GetComponent<wateringDevice>().enabled && isPlant(other.gameObject)){
			plantToWater = other.gameObject;
		}
	}

	void OnTriggerStay(Collider other){
		if(gameObject.GetComponent<wateringDevice>().enabled && isPlant(other.gameObject)){
			plantToWater = other.gameObject;
		}
	}

	void OnTriggerExit(Collider other){
		// Only the current target leaving clears it. Another plant leaving does not change the
		// target.
		if(gameObject.GetComponent<wateringDevice>().enabled && other.gameObject == plantToWater){
			plantToWater = null;
		}
	}
}
