/*
 * Maps a world X/Z point on the ground to a pixel of a colour map image and names the surface by
 * that pixel's colour. Start caches the ground's geometry and finds the object tagged Ground, so
 * checkTerrain works only after Start.
 */
using UnityEngine;

public class RayCastMaterialColor : MonoBehaviour
{
    public float rayDistance;

    public Color[] colors;
    public string[] texts;

    public Texture2D imageMap;

    private float xGroundPosition;
    private float zGroundPosition;
    private float xGroundLength;
    private float zGroundLength;
    private float xGardenNull;
    private float zGardenNull;

    GameObject ground;

    int FindIndexFromColor(Color color)
    {
        for (int i = 0; i < colors.Length; ++i)
        {
            if (colors[i] == color)
            {
                return i;
            }
        }
        return -1;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cached once from this object's transform and MeshCollider bounds. Later moves or scaling
        // are not picked up.
        xGroundPosition = gameObject.GetComponent<Transform>().transform.position.x;
        zGroundPosition = gameObject.GetComponent<Transform>().transform.position.z;
        xGroundLength = gameObject.GetComponent<MeshCollider>().bounds.size.x;
        zGroundLength = gameObject.GetComponent<MeshCollider>().bounds.size.z;
        xGardenNull = xGroundPosition - (xGroundLength/2);
        zGardenNull = zGroundPosition - (zGroundLength/2);
        ground = GameObject.FindGameObjectWithTag("Ground");
    }

    public string checkTerrain(float xPositionCursor, float yPositionCursor){
        Debug.Log("RayCastMatrialColor");
        Debug.Log(gameObject.GetComponent<MeshRenderer>().sharedMaterial.mainTexture.isReadable);
        MeshRenderer renderer = ground.GetComponent<MeshRenderer>();
        Texture2D tcolorMap = renderer.material.mainTexture as Texture2D;
        Debug.Log("realScale: " + xGroundLength);
        // Converts the point to a fraction measured from the far edge. With centre 0 and length
        // 10, x 2 gives -((2-5-0)/10) = 0.3. Scaled by 1024 that is 307.2, and with tiling 1 it
        // floors to pixel 307.
        float xPosition = -((xPositionCursor - (xGroundLength/2) - xGroundPosition)/xGroundLength);
        float zPosition = -((yPositionCursor - (zGroundLength/2) - zGroundPosition)/zGroundLength);
        xPosition *= 1024;
        zPosition *= 1024;
        Vector2 tilling = renderer.material.mainTextureScale;
        Color detectMaterial = imageMap.GetPixel(Mathf.FloorToInt (xPosition * tilling.x),(Mathf.FloorToInt (zPosition * tilling.y)));
        Debug.Log(detectMaterial);
        int index = FindIndexFromColor(detectMaterial);
        if(detectMaterial == new Color(0f,0f,0f,1f)){
            Debug.Log("detect: dry ground");
            return "dryGround";
        }else if(detectMaterial.ToString() == "RGBA(0.482, 0.318, 0.173, 1.000)"){
            Debug.Log("detect: ground");
            return "ground";
        }else if(detectMaterial.ToString() == "RGBA(0.000, 0.757, 0.157, 1.000)"){
            Debug.Log("detect: grass");
            return "grass";
        }
        return "";
    }
}
