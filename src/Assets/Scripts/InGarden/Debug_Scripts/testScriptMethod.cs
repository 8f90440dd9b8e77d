/*
 * Writes a fixed message to the Unity console each time test is called.
 */
using UnityEngine;

public class testScriptMethod : MonoBehaviour
{
    public void test()
    {
        Debug.Log("kj,");
    }
}
