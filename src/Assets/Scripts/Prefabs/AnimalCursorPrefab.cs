/*
 * Each frame, this object copies the followed object's x/z position and stretches its x/z scale to
 * that object's larger x or z scale, keeping its own y values. This runs only while the "Cursor"
 * object's HandCursor has animalCursor2 set; otherwise it self-destructs once a target was seen.
 */
using UnityEngine;

public class AnimalCursorPrefab : MonoBehaviour
{
    public GameObject cursorFollowObject;
    private Vector3 CursorSize;
    private Vector3 CursorPosition;
    /// <summary>
    /// Set the first frame a target exists, so a missing target before then just waits instead of
    /// destroying the object.
    /// </summary>
    public bool init = false;

    private void Start()
    {
        // Captures the starting y scale, which the resize never changes.
        CursorSize = transform.localScale;
    }

    private void Update()
    {
        if (!init && cursorFollowObject != null)
        {
            init = true;
        }

        if (cursorFollowObject != null && GameObject.Find("Cursor").GetComponent<HandCursor>().animalCursor2)
        {
            float largerScale;

            if (cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z)
            {
                largerScale = cursorFollowObject.transform.localScale.x;
            }
            else
            {
                largerScale = cursorFollowObject.transform.localScale.z;
            }

            CursorSize.x = largerScale;
            CursorSize.z = largerScale;
            transform.localScale = CursorSize;

            CursorPosition = transform.position;
            CursorPosition.x = cursorFollowObject.transform.position.x;
            CursorPosition.z = cursorFollowObject.transform.position.z;
            transform.position = CursorPosition;

            Debug.Log("Cursor model active0");
            if (!gameObject.transform.Find("default").gameObject.activeSelf)
            {
                Debug.Log("Cursor model active");
                gameObject.transform.Find("default").gameObject.SetActive(true);
            }
        }
        else if (init)
        {
            Destroy(gameObject);
        }
    }
}
