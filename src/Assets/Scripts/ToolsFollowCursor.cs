/*
 * Every frame, scales and places this object relative to the object named "Cursor". Its scale is
 * the reciprocal of the cursor's local scale, and its position is the cursor's world position plus
 * fixed offsets.
 */
using UnityEngine;

public class ToolsFollowCursor : MonoBehaviour
{
    public GameObject cursor;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any cursor reference set in the Inspector with the result of a name lookup,
        // done once.
        cursor = GameObject.Find("Cursor");
    }

    // Update is called once per frame
    void Update()
    {
        // The reciprocal means a cursor with local scale 2 gives a tool scale of 0.5.
        float toolScaleX = 1f / cursor.transform.localScale.x;
        float toolScaleY = 1f / cursor.transform.localScale.y;
        float toolScaleZ = 1f / cursor.transform.localScale.z;
        Debug.Log("toolScaleX: " + toolScaleX.ToString() + ";toolScaleZ: " + toolScaleZ);

        gameObject.transform.localScale = new Vector3(toolScaleX, toolScaleY, toolScaleZ);


        Debug.Log("tool localPosition: " + gameObject.transform.localPosition.ToString() +
            ";tool position: " + gameObject.transform.position.ToString() +
            ";cursor position: " + cursor.transform.position.ToString());

        float offsetX = -1.3f;
        float offsetY = -0.5f;
        float offsetZ = 1.7f;
        // Worked example: cursor x = 10 with localScale.x = 4 gives 10 - 1.3 - (2 - 1) = 7.7. At
        // scale 2 the correction term is zero, and y gets no scale correction.
        var x = cursor.transform.position.x + offsetX - (cursor.transform.localScale.x / 2f - 1f);
        var y = cursor.transform.position.y + offsetY;
        var z = cursor.transform.position.z + offsetZ - (cursor.transform.localScale.z / 2f - 1f);

        gameObject.transform.position = new Vector3(x, y, z);

        Debug.Log("cursor localScale: " + cursor.transform.localScale.ToString() +
            ";cursor lossyScale: " + cursor.transform.lossyScale.ToString());
    }
}
