/*
 * Turns the cursor into a shovel that locks onto objects tagged Object, Item, Seed, Flower, Plant,
 * Tree, Animal or Garbage and damages them. The trigger callbacks set cursorFollowObject once
 * movement input has stopped, either through a coroutine on entry or after half a second of idle
 * input while staying inside. While locked, Update snaps the cursor's x and z to the object,
 * widens it to the object's larger horizontal scale, shows a life bar and sends damage on the A
 * button. Holding a direction for half a second or pressing Q unlocks, and the cursor shrinks back
 * to its standard size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shovel : MonoBehaviour
{
	private Cursor CursorScript;
	
	/// <summary>
	/// Taken from the Cursor component in Start; the x and z scale return to it whenever nothing is
	/// followed.
	/// </summary>
	private float standartCursorSize;

	Vector3 CursorSize;
	
	RayCastMaterialColor groundColor;


	/// <summary>
	/// Only x and z are copied from the followed object; y keeps the cursor's own height from the
	/// previous frame.
	/// </summary>
	Vector3 CursorPosition;

	public int liveOfCollidingObject;

	public bool isDamageAble;

	public Image liveBar;

	public Sprite liveBar0;
	public Sprite liveBar1;
	public Sprite liveBar2;
	public Sprite liveBar3;
	public Sprite liveBar4;

	public GameObject collideObject;
	
	public GameObject detectedObject;

	/// <summary>
	/// Locked target; a non-null value drives the following, life bar and damage logic in Update.
	/// </summary>
	public GameObject cursorFollowObject;

	/// <summary>
	/// Start of a continuous movement-input hold while following; 0 means no hold is being timed.
	/// </summary>
	float startTime;
	bool alreadyPressed = false;

	/// <summary>
	/// Start of an idle period inside a tagged trigger; 0 means none is running.
	/// </summary>
	float followAgainStartTime;
	bool alreadyExecute;

	public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
		CursorSize = transform.localScale;
		CursorScript = gameObject.GetComponent<Cursor>();
		standartCursorSize = CursorScript.standartCursorSize;
		groundColor = GameObject.FindGameObjectWithTag("Ground").GetComponent<RayCastMaterialColor>();
		
		liveBar.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
		if(cursorFollowObject != null){

			liveBar.enabled = true;
			
			cursorFollowObject.SendMessage("getLiveOfCollidingObject", SendMessageOptions.DontRequireReceiver);
			liveBar.enabled = true;
			// Sprites 1 to 4 mirror the life values as they stand right after the synchronous
			// SendMessage; a value outside 1 to 4 on a damageable object leaves the previous
			// sprite in place.
			if(liveOfCollidingObject == 1 && isDamageAble){
				liveBar.sprite = liveBar1;
			}
			if(liveOfCollidingObject == 2 && isDamageAble){
				liveBar.sprite = liveBar2;
			}
			if(liveOfCollidingObject == 3 && isDamageAble){
				liveBar.sprite = liveBar3;
			}
			if(liveOfCollidingObject == 4 && isDamageAble){
				liveBar.sprite = liveBar4;
			}
			if(!isDamageAble){
				liveBar.sprite = liveBar0;
			}

			Debug.Log("ABC" + transform.localScale);
			// Larger of x and z, so a 2 by 3 object gives the cursor a 3 by 3 footprint.
			var greaterScale = cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z? cursorFollowObject.transform.localScale.x:cursorFollowObject.transform.localScale.z;
			
			CursorSize.x = greaterScale;
			CursorSize.z = greaterScale;
			transform.localScale = CursorSize;

		
			CursorPosition.x = cursorFollowObject.transform.position.x;
			CursorPosition.z = cursorFollowObject.transform.position.z;
			transform.position = CursorPosition;
		
			var timeToWait = 0.5f;
			if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
			{
				if(!alreadyPressed){

					alreadyPressed = true;
					startTime =  Time.time;
				}
			}
			// Releases only after an unbroken hold: pressing at Time.time 10.0 and still holding
			// at 10.5 unlocks, but letting go before then resets the timer below.
			if(Time.time-startTime >= timeToWait && startTime != 0) {
							
				alreadyPressed = false;
				startTime = 0f;
				cursorFollowObject = null;
			}
			if(Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
			{
				startTime = 0f;
				alreadyPressed = false;
			}
			if(Input.GetKeyDown(KeyCode.Q))
			{
				cursorFollowObject = null;
			}
		}
		else{
			liveBar.enabled = false;
		}

		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		liveBar.transform.position = screenPos;

		CursorPosition = transform.position;

		if(Input.GetButtonDown("AButton")){
			if(cursorFollowObject != null){
				cursorFollowObject.SendMessage("damage", SendMessageOptions.DontRequireReceiver);

				anim.SetTrigger("shovelDestroy");
			}
		}

		if(cursorFollowObject == null){
			if(cursorFollowObject == null){
			
				liveBar.enabled = false;
				
			}
			CursorSize.x = standartCursorSize;
			CursorSize.z = standartCursorSize;
			transform.localScale = CursorSize;
		}
    }

	/// <summary>
	/// Re-reads the Cursor component's detectedObject and adopts it as the target if it carries one
	/// of the followable tags and nothing is followed yet; otherwise the life bar is hidden.
	/// </summary>
	public void ScriptRestarted(){
		GameObject newDetectedObject = gameObject.GetComponent<Cursor>().detectedObject;
		
		CursorPosition = transform.position;
		
		if(cursorFollowObject == null){
			if(newDetectedObject != null){
				if(newDetectedObject.tag == "Object" || newDetectedObject.tag == "Item" || newDetectedObject.tag == "Seed" || newDetectedObject.tag == "Flower" || newDetectedObject.tag == "Plant" || newDetectedObject.tag == "Tree" || newDetectedObject.tag == "Animal" || newDetectedObject.tag == "Garbage"){
					
					detectedObject = newDetectedObject.gameObject;
					
					cursorFollowObject = newDetectedObject.gameObject;
					
					
				}
				else{
					
					liveBar.enabled = false;
				}
			} 
			else{
				
				liveBar.enabled = false;
			}
		}
	}

	void OnTriggerEnter(Collider other){

		// Unity sends trigger messages to disabled scripts too, so this check keeps the shovel
		// inactive while the component is off.
		if(gameObject.GetComponent<Shovel>().enabled){

			if(other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree" || other.tag == "Animal" || other.tag == "Garbage"){

		
				StartCoroutine(littleDelayBeforeFollowObject(other.gameObject));
			}
			else
			{
				liveBar.enabled = false;
			}
		}
	}

	void OnTriggerStay(Collider other){

		if(gameObject.GetComponent<Shovel>().enabled){

			if(other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree" || other.tag == "Animal" || other.tag == "Garbage"){
				collideObject = other.gameObject;
			}
			
			detectedObject = other.gameObject;

			if(other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree" || other.tag == "Animal" || other.tag == "Garbage"){

				float timeToWait = 0.5f;
				if(Input.GetAxisRaw("Horizontal") ==0 && Input.GetAxisRaw("Vertical") == 0 && !alreadyExecute)
				{
					followAgainStartTime =  Time.time;
					alreadyExecute = true;
				}
				
				// Locks on after half a second without movement input while inside; any movement
				// below resets the idle timer.
				if(Time.time-followAgainStartTime >= timeToWait && followAgainStartTime != 0) {
							
					alreadyExecute = false;
					followAgainStartTime = 0f;
					
					if(cursorFollowObject == null){
						cursorFollowObject = other.gameObject;
					}
				}
				
				if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
				{
					followAgainStartTime = 0f;
					alreadyExecute = false;
				}

				var greaterScale = other.transform.localScale.x > other.transform.localScale.z? other.transform.localScale.x:other.transform.localScale.z;


				CursorSize.x = greaterScale;
				CursorSize.z = greaterScale;
			}
		}
	}

	void OnTriggerExit(Collider other){


		// Cleared before the enabled check so the coroutine's comparison sees that the object has
		// left even while the component is off.
		if(other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree" || other.tag == "Animal" || other.tag == "Garbage"){
			collideObject = null;
		}

		if(!gameObject.GetComponent<Shovel>().enabled){
			liveBar.enabled = false;
			return;
		}
		

		if(other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree" || other.tag == "Animal" || other.tag == "Garbage"){

			CursorSize.x = standartCursorSize;
			CursorSize.z = standartCursorSize;
			transform.localScale = CursorSize;

			liveBar.enabled = false;
			detectedObject = null;
		}
	}

	/// <summary>
	/// Waits one frame at a time until movement input stops, then locks on only if the entered
	/// object is still the one last seen in OnTriggerStay and nothing else is followed.
	/// </summary>
	IEnumerator littleDelayBeforeFollowObject(GameObject preDetectedObject){

		while(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
		{
			yield return null;
		}

		if(preDetectedObject == collideObject && cursorFollowObject == null){

			cursorFollowObject = collideObject;
			
		}
	}
}
