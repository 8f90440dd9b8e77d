/*
 * Each Operate call toggles a gate between open and closed. It drives the animator's "open" and
 * "close" bools and turns the NavMeshObstacle off while the gate is open, so agents can path
 * through it.
 */
using UnityEngine;
using UnityEngine.AI;
public class WallGateScript : MonoBehaviour
{
    public bool doorOpen;

    public Animator anim;
    public NavMeshObstacle obstacle;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Operate()
    {
        Debug.Log("doorOpeation");
        if (this.doorOpen == false)
        {
            // Both bools are set on each call, so only one of them is true at a time.
            this.anim.SetBool("open", true);
            this.anim.SetBool("close", false);
            this.obstacle.enabled = false;
            this.doorOpen = true;

        }
        else 
        {
            this.anim.SetBool("open", false);
            this.anim.SetBool("close", true);
            this.obstacle.enabled = true;
            this.doorOpen = false;
        }
    }
}
