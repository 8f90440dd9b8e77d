/*
 * While the X button is held, logs the on-screen colour under the mouse by capturing the frame
 * into a texture and sampling one pixel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaycastPixelcolor : MonoBehaviour
{
    private Vector3 mpos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        mpos = Input.mousePosition;
        if(Input.GetButton("XButton")){
            StartCoroutine(ScreenShotAndSpoid());
        }
    }

    private IEnumerator ScreenShotAndSpoid(){
        Texture2D tex = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24, false);
        // Reading pixels before the frame finishes rendering would capture an incomplete image.
        yield return new WaitForEndOfFrame();
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        Color color = tex.GetPixel((int)mpos.x,(int)mpos.y);
        Destroy(tex);

        Debug.Log("Color: " + color);
    }
}
