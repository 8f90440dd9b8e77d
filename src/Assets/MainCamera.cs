using UnityEngine;

public class MainCamera : MonoBehaviour
{
	public Vector3 distanceToCursor = new Vector3(0, 6, -8f);
	public GameObject cursor;
	public float cameraXRotation = 18.892f;
	public float cameraYRotation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //Choose how much the camera will rotate on the horizontal axis
        if (Input.GetAxisRaw("R_Horizontal") != 0)
        {
            //turns the cursor so that the player can steer the cursor independently of the camera
            cursor.GetComponent<CursorMove>().cameraRotation += 500 * Input.GetAxisRaw("R_Horizontal") * Time.deltaTime;

            cameraYRotation += 500 * Input.GetAxisRaw("R_Horizontal") * Time.deltaTime;
            distanceToCursor = Quaternion.AngleAxis(500 * Input.GetAxisRaw("R_Horizontal") * Time.deltaTime, Vector3.up) * distanceToCursor;
            Debug.Log("distanceToCursor" + distanceToCursor);
        }

        gameObject.transform.position = cursor.transform.position + distanceToCursor;
		gameObject.transform.rotation = Quaternion.Euler(new Vector3(cameraXRotation,cameraYRotation,0f));
    }
}
