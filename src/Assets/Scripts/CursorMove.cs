/*
 * Moves the cursor object across the garden from axis input, rotated by cameraRotation so that
 * input directions follow the camera view. When the builder tool carries an object with
 * gridPlacement, the cursor jumps in whole footprint steps, one per press, and the Y button shifts
 * it by half a footprint. Otherwise it glides continuously and is held inside the garden rectangle
 * read from timeScript. If it is pushed past a border while following a character or animal that
 * is leaving, Update drops that follow target and snaps the cursor to the nearest garden edge.
 */
using UnityEngine;

public class CursorMove : MonoBehaviour
{
    /// <summary>
    /// Distance moved per frame at full input in free mode. It is not scaled by frame time, so the
    /// speed of movement depends on frame rate.
    /// </summary>
    public float speed = 0.5f;
    /// <summary>
    /// Angle in degrees around the world up axis that is applied to the raw input vector.
    /// </summary>
    public float cameraRotation;
    /// <summary>
    /// Latches after a grid step so that holding the stick gives only one step. It clears only when
    /// both rotated input components are exactly zero.
    /// </summary>
    public bool AxisInUse;
    /// <summary>
    /// Records which way the last Y-button half-footprint shift went, so the next press undoes it.
    /// </summary>
    public bool GridObjectTurned;

    public GameObject speechBubble;

    public TimeScript timeScript;
    public Cursor cursor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Movement is suspended entirely while Cursor.cursorFrozen is set or the speech bubble is
        // visible; AxisInUse and the follow targets are left as they are.
        if(!gameObject.GetComponent<Cursor>().cursorFrozen && !speechBubble.activeSelf)
        {
            if (gameObject.GetComponent<Cursor>().selectTool == Tools.builder && gameObject.GetComponent<BuildingCursor>().objectTaken &&
                gameObject.GetComponent<BuildingCursor>().takenObject.GetComponent<ObjectScript>().gridPlacement)
            {
                // Footprint of the carried object in grid cells along x and z. Both are integers,
                // so the halves taken below round down.
                int x = gameObject.GetComponent<BuildingCursor>().takenObject.GetComponent<ObjectScript>().xGridSize;
                int z = gameObject.GetComponent<BuildingCursor>().takenObject.GetComponent<ObjectScript>().zGridSize;
                //Grid buildings move

                //Turn three thigns 90degree origin/mark point in the middle vector (3, 0 , 3) with gridsize
                if (Input.GetButtonDown("YButton"))
                {
                    // This uses integer division: a 3 by 3 footprint gives (1, 0, 1) and a 2 by 4
                    // footprint gives (1, 0, 2). Successive presses alternate between adding and
                    // subtracting this vector.
                    Vector3 turnVector = new Vector3(x / 2, 0, z / 2);
                    //if y rotation is 0 or 180
                    if (!GridObjectTurned)
                    {
                        transform.position += turnVector;
                        GridObjectTurned = true;
                    }
                    else
                    {
                        transform.position -= turnVector;
                        GridObjectTurned = false;
                    }
                }

                //ermitteln der y rotation
                Quaternion myRotation = gameObject.GetComponent<BuildingCursor>().takenObject.transform.rotation;
                // A y rotation near 90 or 270 degrees divides to an odd number, so the footprint
                // lies sideways and its x and z sizes are swapped for stepping and bounds checks.
                // Rotations of 0 and 180 keep the sizes.
                if (Mathf.RoundToInt(myRotation.eulerAngles.y / 90) % 2 == 1)
                {
                    Debug.Log("gerade");
                    //swap tempoarily x and z
                    int temp = x;
                    x = z;
                    z = temp;
                }

                //movment by a whole number of halff gridsize, dont mover half gridsize but move a half of a half
                //a whole grid size fold at a point mark over two cubes
                //no its not half, x times 1. x is the wanted grid number
                Debug.Log("XDirection: " + Input.GetAxisRaw("Horizontal").ToString());
                // This is the same rotation as in free mode, but here only whether a component
                // passes 0.5 matters. With diagonal input, the first axis check below that passes
                // wins.
                Vector3 movementVector = Quaternion.AngleAxis(cameraRotation, Vector3.up) * new Vector3(Input.GetAxisRaw("Horizontal"),
                    0, Input.GetAxisRaw("Vertical"));

                //move direction value, to the cameraposition, normal cursor movement
                //actual logic

                if (movementVector.x < -0.5 && !AxisInUse && gameObject.transform.position.x - x - x / 2 >= timeScript.GardenSizeX1)
                {
                    Vector3 moveVector = new Vector3(x, 0, 0);
                    transform.position -= moveVector;
                    AxisInUse = true;
                }

                if (movementVector.x > 0.5 && !AxisInUse && gameObject.transform.position.x + x + x / 2 <= timeScript.GardenSizeX2)
                {
                    Vector3 moveVector = new Vector3(x, 0, 0);
                    transform.position += moveVector;
                    AxisInUse = true;
                }

                if (movementVector.z < -0.5 && !AxisInUse && gameObject.transform.position.z - z - z / 2 >= timeScript.GardenSizeZ1)
                {
                    Vector3 moveVector = new Vector3(0, 0, z);
                    transform.position -= moveVector;
                    AxisInUse = true;
                }

                if (movementVector.z > 0.5 && !AxisInUse && gameObject.transform.position.z + z + z / 2 <= timeScript.GardenSizeZ2)
                {
                    Vector3 moveVector = new Vector3(0, 0, z);
                    transform.position += moveVector;
                    AxisInUse = true;
                }

                if (movementVector.x == 0 && movementVector.z == 0)
                {
                    AxisInUse = false;
                }
                Debug.Log("gridPlacement");
            }
            else
            {
                //rotted move direction value
                Vector3 movementVector = Quaternion.AngleAxis(cameraRotation, Vector3.up) * new Vector3(Input.GetAxisRaw("Horizontal"),
                    0, Input.GetAxisRaw("Vertical"));


                // Records that some part of the cursor already lies beyond a border this frame,
                // checked before the move is applied.
                bool limitRotation = false;
                //rotted positon + scale
                //left over
                if (gameObject.transform.position.x - gameObject.transform.localScale.x / 2 < timeScript.GardenSizeX1)
                {
                    limitRotation = true;
                    if (movementVector.x < 0)
                    {
                        movementVector = new Vector3(0, movementVector.y, movementVector.z);
                    }
                }
                //right over
                if (gameObject.transform.position.x + gameObject.transform.localScale.x / 2 > timeScript.GardenSizeX2)
                {
                    limitRotation = true;
                    if (movementVector.x > 0)
                    {
                        movementVector = new Vector3(0, movementVector.y, movementVector.z);
                    }
                }
                //down over
                if (gameObject.transform.position.z - gameObject.transform.localScale.z / 2 < timeScript.GardenSizeZ1)
                {
                    limitRotation = true;
                    if (movementVector.z < 0)
                    {
                        movementVector = new Vector3(movementVector.x, movementVector.y, 0);
                    }
                }
                //top over
                if (gameObject.transform.position.z + gameObject.transform.localScale.z / 2 > timeScript.GardenSizeZ2)
                {
                    limitRotation = true;
                    if (movementVector.z > 0)
                    {
                        movementVector = new Vector3(movementVector.x, movementVector.y, 0);
                    }
                }
                // The move is applied before the follow checks, so the edge snap below starts from
                // the new position.
                transform.position += movementVector * speed;

                //stop cursor moving screen limits
                //when cursor outside any allowed zone
                if (limitRotation)
                {

                    // A follow target is released only if it is a Character that is tired or has
                    // otherReasonGoHome, or an Animal whose WildAnimalScript is active and has
                    // nextGoalInWildArea. Any other target stays set and no snap happens.
                    bool cursorFollowDecision = false;
                    Debug.Log("cursor dont follow");
                    //a workaround for animals and characters, he is not considered at the works of GardenSize
                    if (gameObject.GetComponent<HandCursor>().enabled && !gameObject.GetComponent<HandCursor>().objectTaken &&
                        gameObject.GetComponent<HandCursor>().cursorFollowObject != null)
                    {
                        if ((gameObject.GetComponent<HandCursor>().cursorFollowObject.tag == "Character" &&
                            (gameObject.GetComponent<HandCursor>().cursorFollowObject.GetComponent<CharacterScript>().isTired ||
                            gameObject.GetComponent<HandCursor>().cursorFollowObject.GetComponent<CharacterScript>().otherReasonGoHome))
                            || (gameObject.GetComponent<HandCursor>().cursorFollowObject.tag == "Animal" &&
                            gameObject.GetComponent<HandCursor>().cursorFollowObject.GetComponent<WildAnimalScript>().isActiveAndEnabled &&
                            gameObject.GetComponent<HandCursor>().cursorFollowObject.GetComponent<WildAnimalScript>().nextGoalInWildArea))
                        {
                            gameObject.GetComponent<HandCursor>().cursorFollowObject = null;
                            cursorFollowDecision = true;
                        }
                    }

                    // The shovel and sell cursor checks release only animals, not characters. The
                    // sell check reads objectTaken from HandCursor rather than from SellCursor.
                    if (gameObject.GetComponent<Shovel>().enabled && gameObject.GetComponent<Shovel>().cursorFollowObject != null &&
                        gameObject.GetComponent<Shovel>().cursorFollowObject.tag == "Animal" &&
                        gameObject.GetComponent<Shovel>().cursorFollowObject.GetComponent<WildAnimalScript>().isActiveAndEnabled &&
                        gameObject.GetComponent<Shovel>().cursorFollowObject.GetComponent<WildAnimalScript>().nextGoalInWildArea)
                    {
                        gameObject.GetComponent<Shovel>().cursorFollowObject = null;
                        cursorFollowDecision = true;
                    }

                    if (gameObject.GetComponent<SellCursor>().enabled && !gameObject.GetComponent<HandCursor>().objectTaken &&
                        gameObject.GetComponent<SellCursor>().cursorFollowObject != null &&
                        gameObject.GetComponent<SellCursor>().cursorFollowObject.tag == "Animal" &&
                        gameObject.GetComponent<SellCursor>().cursorFollowObject.GetComponent<WildAnimalScript>().isActiveAndEnabled &&
                        gameObject.GetComponent<SellCursor>().cursorFollowObject.GetComponent<WildAnimalScript>().nextGoalInWildArea)
                    {
                        gameObject.GetComponent<SellCursor>().cursorFollowObject = null;
                        cursorFollowDecision = true;
                    }

                    if (cursorFollowDecision)
                    {
                        Debug.Log("calculate");
                        //calculation closest position on the garden border lines
                        float a0 = gameObject.transform.position.x;
                        float b0 = gameObject.transform.position.z;

                        //first line
                        float x1 = timeScript.GardenSizeX1;
                        float z1 = timeScript.GardenSizeZ2;
                        float x2 = timeScript.GardenSizeX1;
                        float z2 = timeScript.GardenSizeZ1;
                        float lambda = (x2 * a0 - x1 * a0 + z2 * b0 - z1 * b0 - x2 * x1 + Mathf.Pow(x1, 2) - z2 * z1 + Mathf.Pow(z1, 2)) /
                            (Mathf.Pow(x2, 2) - 2 * x1 * x2 + Mathf.Pow(x1, 2) + Mathf.Pow(z2, 2) - 2 * z2 * z1 + Mathf.Pow(z1, 2));
                        Vector3 result = new Vector3(x1, 0, z1) + lambda * new Vector3(x2 - x1, 0, z2 - z1);
                        // The foot points have y = 0 while the cursor keeps its height. That
                        // offset is the same for all four edges, so it does not change which
                        // distance is smallest.
                        float line1result = Vector3.Distance(result, gameObject.transform.position);

                        //second line
                        x1 = timeScript.GardenSizeX2;
                        z1 = timeScript.GardenSizeZ2;
                        x2 = timeScript.GardenSizeX2;
                        z2 = timeScript.GardenSizeZ1;
                        float lambda2 = (x2 * a0 - x1 * a0 + z2 * b0 - z1 * b0 - x2 * x1 + Mathf.Pow(x1, 2) - z2 * z1 + Mathf.Pow(z1, 2)) /
                            (Mathf.Pow(x2, 2) - 2 * x1 * x2 + Mathf.Pow(x1, 2) + Mathf.Pow(z2, 2) - 2 * z2 * z1 + Mathf.Pow(z1, 2));
                        Vector3 result2 = new Vector3(x1, 0, z1) + lambda2 * new Vector3(x2 - x1, 0, z2 - z1);
                        float line2result = Vector3.Distance(result2, gameObject.transform.position);

                        //third lineS
                        x1 = timeScript.GardenSizeX2;
                        z1 = timeScript.GardenSizeZ1;
                        x2 = timeScript.GardenSizeX1;
                        z2 = timeScript.GardenSizeZ1;
                        float lambda3 = (x2 * a0 - x1 * a0 + z2 * b0 - z1 * b0 - x2 * x1 + Mathf.Pow(x1, 2) - z2 * z1 + Mathf.Pow(z1, 2)) /
                            (Mathf.Pow(x2, 2) - 2 * x1 * x2 + Mathf.Pow(x1, 2) + Mathf.Pow(z2, 2) - 2 * z2 * z1 + Mathf.Pow(z1, 2));
                        Debug.Log("Ergebniss: " + lambda3);
                        Vector3 result3 = new Vector3(x1, 0, z1) + lambda3 * new Vector3(x2 - x1, 0, z2 - z1);
                        float line3result = Vector3.Distance(result3, gameObject.transform.position);

                        //fourth line
                        x1 = timeScript.GardenSizeX2;
                        z1 = timeScript.GardenSizeZ2;
                        x2 = timeScript.GardenSizeX1;
                        z2 = timeScript.GardenSizeZ2;
                        float lambda4 = (x2 * a0 - x1 * a0 + z2 * b0 - z1 * b0 - x2 * x1 + Mathf.Pow(x1, 2) - z2 * z1 + Mathf.Pow(z1, 2)) /
                            (Mathf.Pow(x2, 2) - 2 * x1 * x2 + Mathf.Pow(x1, 2) + Mathf.Pow(z2, 2) - 2 * z2 * z1 + Mathf.Pow(z1, 2));
                        Vector3 result4 = new Vector3(x1, 0, z1) + lambda4 * new Vector3(x2 - x1, 0, z2 - z1);
                        float line4result = Vector3.Distance(result4, gameObject.transform.position);

                        //detect closest line
                        //first
                        if (line1result <= line2result && line1result <= line3result && line1result <= line4result)
                        {
                            gameObject.transform.position = new Vector3(result.x, gameObject.transform.position.y, result.z);
                        }
                        //sec
                        else if (line2result <= line1result && line2result <= line3result && line2result <= line4result)
                        {
                            gameObject.transform.position = new Vector3(result2.x, gameObject.transform.position.y, result2.z);
                        }
                        //third
                        else if (line3result <= line1result && line3result <= line2result && line3result <= line4result)
                        {
                            gameObject.transform.position = new Vector3(result3.x, gameObject.transform.position.y, result3.z);
                        }
                        //fourth
                        else if (line4result <= line1result && line4result <= line2result && line4result <= line3result)
                        {
                            gameObject.transform.position = new Vector3(result4.x, gameObject.transform.position.y, result4.z);
                        }

                        // A foot point on an extended edge can still lie outside the rectangle.
                        // This chain pulls back only the first axis found out of range, so a point
                        // beyond both x and z is corrected on x alone this frame.
                        if (gameObject.transform.position.x < timeScript.GardenSizeX1)
                        {
                            gameObject.transform.position = new Vector3(timeScript.GardenSizeX1, gameObject.transform.position.y, gameObject.transform.position.z);
                        }
                        else if (gameObject.transform.position.x > timeScript.GardenSizeX2)
                        {
                            gameObject.transform.position = new Vector3(timeScript.GardenSizeX2, gameObject.transform.position.y, gameObject.transform.position.z);
                        }
                        else if (gameObject.transform.position.z < timeScript.GardenSizeZ1)
                        {
                            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, timeScript.GardenSizeZ1);
                        }
                        else if (gameObject.transform.position.z > timeScript.GardenSizeZ2)
                        {
                            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, timeScript.GardenSizeZ2);
                        }

                    }
                }
            }
        }
    }
}
