/*
 * A keyboard-driven test cursor. Start sets the local X and Z scale to standartCursorSize and
 * finds RayCastMaterialColor on the Ground-tagged object. Update moves the object while I, K or J
 * is held, or the XButton input for rightward movement.
 */
using UnityEngine;

public class Curor2TestScript : MonoBehaviour
{

    public Tools selectTool;
    private Vector3 CursorSize;
    private BoxCollider boxColliderSize;

    public float standartCursorSize = 1f;
    public float standartCursorColliderSize = 0.25f;
    public float speed = 0.5f;

    public RayCastMaterialColor groundColor;
    public ObjectScript objectPreferences;
    public SeedScript seedPrefences;

    // Start is called before the first frame update
    void Start()
    {
        CursorSize = transform.localScale;
        boxColliderSize = this.gameObject.GetComponent<BoxCollider>();
        CursorSize.x = standartCursorSize;
        CursorSize.z = standartCursorSize;
        transform.localScale = CursorSize;
        groundColor = GameObject.FindGameObjectWithTag("Ground").GetComponent<RayCastMaterialColor>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.I))
        {
            // Translate works in local space by default, and speed is applied per frame without
            // Time.deltaTime, e.g. 0.5 at 60 frames per second moves 30 units a second.
            transform.Translate(Vector3.forward * speed);
        }

        if (Input.GetKey(KeyCode.K))
        {
            transform.Translate(Vector3.back * speed);
        }
        if (Input.GetKey(KeyCode.J))
        {
            transform.Translate(Vector3.left * speed);
        }
        if (Input.GetButton("XButton"))
        {
            transform.Translate(Vector3.right * speed);
        }
    }
}
