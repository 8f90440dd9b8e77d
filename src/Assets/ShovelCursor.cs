/*
 * Resizes and snaps the cursor to any trigger it enters: it becomes a square matching the larger
 * horizontal scale of that object and is centred on it in x and z, keeping its own height. When
 * the component is disabled, trigger events instead reset the footprint to the standard size read
 * from the Cursor component.
 */
using UnityEngine;

public class ShovelCursor : MonoBehaviour
{
	private Cursor CursorScript;
	
	private float standartCursorSize;

	Vector3 CursorSize;
	
	RayCastMaterialColor groundColor;

	Vector3 CursorPosition;

    // Start is called before the first frame update
    void Start()
    {
		CursorSize = transform.localScale;
		CursorScript = gameObject.GetComponent<Cursor>();
		standartCursorSize = CursorScript.standartCursorSize;
    }

    // Update is called once per frame
    void Update()
    {
		CursorPosition = transform.position;
		
    }

	


	void OnTriggerEnter(Collider other)
	{
		
		// Unity still sends trigger messages to disabled components, so this check is what keeps a
		// disabled cursor at the standard size.
		if(!gameObject.GetComponent<ShovelCursor>().enabled){
			CursorSize.x = standartCursorSize;
			CursorSize.z = standartCursorSize;

			transform.localScale = CursorSize;


			return;
		}
		// For example, an object scaled 2 by 3 gives a 3 by 3 cursor.
		if(other.transform.localScale.x >= other.transform.localScale.z){
			CursorSize.x = other.transform.localScale.x;
			CursorSize.z = other.transform.localScale.x;
		}
		else{
			CursorSize.x = other.transform.localScale.z;
			CursorSize.z = other.transform.localScale.z;
		}
		transform.localScale = CursorSize;


		
		CursorPosition.x = other.transform.position.x;
		CursorPosition.z = other.transform.position.z;
		transform.position = CursorPosition;




	}

	void OnTriggerStay(Collider other)
	{
		
		if(!gameObject.GetComponent<ShovelCursor>().enabled){
			CursorSize.x = standartCursorSize;
			CursorSize.z = standartCursorSize;

			transform.localScale = CursorSize;


			return;
		}
	}
    
	void OnTriggerExit(Collider other)
	{
		
		if(!gameObject.GetComponent<ShovelCursor>().enabled){
			return;
		}
	}
}
