/*
 * Runs a NavMesh character from the game clock and the speech bubble. Each frame it reads the time
 * from the TimeScript on the main camera and works out from sleepHour and standUpHour whether the
 * character is tired. When tired or otherReasonGoHome is set, it walks home. It also picks one
 * animator state from the speak flag and the agent's speed. On each minute event it may wander to
 * a spot from the position generator. Speak stops the agent and shows the bubble, and the AButton
 * closes it again. The shared speak flag holds off both the walk home and wandering while the
 * bubble is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CharacterScript : MonoBehaviour
{
    /// <summary>
    /// Checked against LevelManager.level in onMinuteChanged, so the timed wandering only starts
    /// once the level reaches this value.
    /// </summary>
    public int neededLevelToAppear;

    /// <summary>
    /// Hours of the TimeScript clock. The sleep window may wrap past midnight, and if the two hours
    /// are equal neither branch in Update runs, so isTired keeps its last value.
    /// </summary>
    public int sleepHour;
    public int standUpHour;

    public bool isTired;
    public bool otherReasonGoHome;

    public UnityEngine.AI.NavMeshAgent agent;
    public GenerateRandomPosWithDistToOtherLives generateRandomPosScript;

    public GameObject mainCamera;
    private int timeDay;
    private int timeHour;
    private float timeMinute;

    public Animator anim;

    /// <summary>
    /// Minute of the hour at which the next wander starts. Start picks 10 to 19, because the
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    public int nextNaturalWalkMinute;
    public Vector3 homePosition;
    public GameObject speakBubble;

    public bool speak;
    public GameObject cursor;

    // Start is called before the first frame update
    void Start()
    {
        anim = this.gameObject.GetComponentInChildren<Animator>();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        generateRandomPosScript = GameObject.Find("NavMesh").GetComponent<GenerateRandomPosWithDistToOtherLives>();
        nextNaturalWalkMinute = UnityEngine.Random.Range(10, 20);
    }

    void Update()
    {
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        // For sleepHour 1 and standUpHour 7 this branch marks hours 1 to 6 tired. For sleepHour 22
        // and standUpHour 6 the next branch applies instead, so hours 23 and 3 are tired and hour
        // 6 is not.
        if (standUpHour > sleepHour)
        {
            if (timeHour >= sleepHour && timeHour < standUpHour)
            {
                isTired = true;
            }
            else
            {
                isTired = false;
            }
        }
        if (standUpHour < sleepHour)
        {
            if ((timeHour >= sleepHour && timeHour <= 24) || (timeHour >= 0 && timeHour < standUpHour))
            {
                isTired = true;
            }
            else
            {
                isTired = false;
            }
        }

        // Repeats every frame while the condition holds. It is skipped while speaking because
        // SetDestination clears isStopped, which would walk the character away from the open
        // bubble.
        if (isTired == true || otherReasonGoHome == true)
        {
            if (speak == false)
            {
                SetDestination(homePosition);
                generateRandomPosScript.registPositionOfAnimal(this.gameObject, homePosition);
            }
        }

        if (Input.GetButtonDown("AButton") && speakBubble.activeSelf == true)
        {
            StartCoroutine(closeSpeechBubble());
        }

        // Sets exactly one animator bool true, in this priority: speak, then idle below 0.15
        // speed, run above 4, walk otherwise. A speed of 2 therefore gives walk.
        if (speak == true)
        {
            anim.SetBool("speak", true);

            anim.SetBool("idle", false);
            anim.SetBool("walk", false);
            anim.SetBool("run", false);
        }
        else if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.magnitude < 0.15f)
        {
            anim.SetBool("speak", false);

            anim.SetBool("idle", true);
            anim.SetBool("walk", false);
            anim.SetBool("run", false);
        }
        else if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.magnitude > 4f)
        {
            anim.SetBool("speak", false);

            anim.SetBool("idle", false);
            anim.SetBool("walk", false);
            anim.SetBool("run", true);

        }
        else
        {
            anim.SetBool("speak", false);

            anim.SetBool("idle", false);
            anim.SetBool("walk", true);
            anim.SetBool("run", false);
        }
    }

    private void OnEnable()
    {
        // subscribe to the event(register yourself to event publisher)  
        TimeScript.OnMinuteChanged += onMinuteChanged;
    }

    private void OnDisable()
    {
        // unsbsribe or unregister yourself to event publish  
        TimeScript.OnMinuteChanged -= onMinuteChanged;
    }

    private void onMinuteChanged()
    {
        // timeMinute is the value cached by the last Update, not read fresh from the clock here.
        if (isTired == false && otherReasonGoHome == false && speak == false && timeMinute == nextNaturalWalkMinute && mainCamera.GetComponent<LevelManager>().level >= neededLevelToAppear)
        {
            Vector3 desPos = generateRandomPosScript.getRandomPositionWithDistToOtherAnimals();
            // The position is registered with the generator even when the agent is disabled and
            // does not move.
            if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled == true)
            {
                SetDestination(desPos);
            }
            generateRandomPosScript.registPositionOfAnimal(this.gameObject, desPos);
            // Adds 55 to 59 and wraps once at 60, so 50 plus 57 gives 107 and then 47. The largest
            // sum, 59 plus 59, still lands at 58.
            nextNaturalWalkMinute = nextNaturalWalkMinute + UnityEngine.Random.Range(55, 60); ;
            if (nextNaturalWalkMinute >= 60)
            {
                nextNaturalWalkMinute = nextNaturalWalkMinute - 60;
            }
        }
    }

    /// <summary>
    /// Clearing isStopped is needed because Speak sets it; otherwise the agent would keep its new
    /// path without moving.
    /// </summary>
    public void SetDestination(Vector3 destPos)
    {
        agent.isStopped = false;
        agent.SetDestination(destPos);
    }

    /// <summary>
    /// Does nothing while the bubble is already visible. If both personality components exist, the
    /// seed text wins because it is written last.
    /// </summary>
    public void Speak()
    {
        Debug.Log("Hello");

        if (speakBubble.activeSelf == false)
        {
            agent.isStopped = true;
            agent.ResetPath();

            if (this.gameObject.GetComponent<TutorialCharacterPersonality>() != null)
            {
                speakBubble.GetComponentInChildren<Text>().text = this.gameObject.GetComponent<TutorialCharacterPersonality>().GetMonolog();
            }
            if (this.gameObject.GetComponent<SeedCharacterPersonality>() != null)
            {
                speakBubble.GetComponentInChildren<Text>().text = this.gameObject.GetComponent<SeedCharacterPersonality>().GetMonolog();
            }
            speakBubble.SetActive(true);
            speak = true;
            cursor.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;

            anim.Play("speak");

            preGoalRotation();
        }
    }

    /// <summary>
    /// Turns the character about Y to face the camera. Atan of x over z only covers minus 90 to 90,
    /// so a vector with z at or below zero is shifted by 180. For example (1, 0, -1) gives -45,
    /// then -225, which faces +x and -z.
    /// </summary>
    private void preGoalRotation()
    {
        Quaternion rotationPlayer = this.gameObject.transform.rotation;
        Vector3 positionPlayer = this.gameObject.transform.position;
        Vector3 positionPlayerCamera = mainCamera.transform.position;
        Vector3 neededRotationVector = positionPlayerCamera - positionPlayer;

        float rotationYAxis = (Mathf.Atan(neededRotationVector.x / neededRotationVector.z)) * Mathf.Rad2Deg;
        if ((neededRotationVector.x <= 0 && neededRotationVector.z <= 0) || (neededRotationVector.x >= 0 && neededRotationVector.z <= 0))
        {
            rotationYAxis -= 180;
        }

        Debug.Log("neededRotationVector" + positionPlayer + positionPlayerCamera + neededRotationVector + rotationYAxis);
        this.transform.eulerAngles = new Vector3(this.gameObject.transform.eulerAngles.x, rotationYAxis, this.gameObject.transform.eulerAngles.z);
    }

    /// <summary>
    /// After a 0.1 second wait it hides the bubble and gives back the cursor's menu. A seed
    /// character that was speaking drops a seed and wanders off. Clearing speak last lets Update
    /// resume the walk home and the normal animations. A second coroutine started before this one
    /// ends finds speak false and drops no extra seed.
    /// </summary>
    IEnumerator closeSpeechBubble()
    {
        yield return new WaitForSeconds(0.1f);
        speakBubble.SetActive(false);
        cursor.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;
        if (this.gameObject.GetComponent<SeedCharacterPersonality>() != null && speak == true)
        {
            this.gameObject.GetComponent<SeedCharacterPersonality>().DropSeed();

            Vector3 desPos = generateRandomPosScript.getRandomPositionWithDistToOtherAnimals();
            if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled == true)
            {
                SetDestination(desPos);
            }
            generateRandomPosScript.registPositionOfAnimal(this.gameObject, desPos);
        }
        speak = false;
    }
}
