/*
 * Runs a game clock in which every 1/timeScale real seconds adds one game minute, rolling minutes
 * into hours at 60 and hours into days at 24, raising static minute and hour events, and setting
 * day or night from the hour. Every frame it also writes the money label. On the P key it draws a
 * border around the garden rectangle through TerrainScript, converts the garden corners to
 * alphamap cells and starts a thread that counts layer cells inside them.
 */
using System;
using System.Threading;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{
    public int timeScale;

    public float minutes;
    public int hours;
    public int days;
    public int beginnOfDay;
    public int beginnOfNight;
    public dayTime dayTimeCondition;
    public float GardenSizeX1;
    public float GardenSizeX2;

    public float GardenSizeZ1;

    public float GardenSizeZ2;

    public float CompleteAreaSizeX1;
    public float CompleteAreaSizeX2;
    public float CompleteAreaSizeZ1;
    public float CompleteAreaSizeZ2;

    public int money;

    [ReadOnly]
    object countOfTextureData;

    public Terrain terrain;
    public TerrainScript terrainScript;

    public GameObject moneyUI;

    /// <summary>
    /// Static, so all TimeScript instances and every subscriber share one invocation list.
    /// </summary>
    public static Action OnMinuteChanged;
    public static Action OnHourChanged;

    public float timer;

    void Start()
    {
        terrainScript = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();
        // timeScale must be positive: with 2 the timer is 0.5 seconds, so two game minutes pass
        // per real second.
        timer = 1f / timeScale;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            terrainScript.drawBorderLine(GardenSizeX1, GardenSizeX2, GardenSizeZ1, GardenSizeZ2);

            var _xLength = terrain.terrainData.alphamapWidth;
            var _zLength = terrain.terrainData.alphamapHeight;
            // Read after drawBorderLine, so the counted data already includes the border paint.
            float[,,] helpTerrainData = terrain.terrainData.GetAlphamaps(0, 0, _xLength, _zLength);

            var splashPositionSetterUp = new Vector3(GardenSizeX1, 0, GardenSizeZ1) - this.terrain.transform.position;
            var terrainDataSetterUp = new Vector3(splashPositionSetterUp.x / this.terrain.terrainData.size.x, 0, (splashPositionSetterUp.z) / this.terrain.terrainData.size.z);
            int tPosX = (int)(terrainDataSetterUp.x * this.terrain.terrainData.alphamapWidth);
            int tPosZ = (int)(terrainDataSetterUp.z * this.terrain.terrainData.alphamapHeight);

            var splashPositionHelp = new Vector3(GardenSizeX2, 0, GardenSizeZ2) - this.terrain.transform.position;
            var terrainDataHelp = new Vector3(splashPositionHelp.x / this.terrain.terrainData.size.x, 0, (splashPositionHelp.z) / this.terrain.terrainData.size.z);
            int helpPosX = (int)(terrainDataHelp.x * this.terrain.terrainData.alphamapWidth);
            int helpPosZ = (int)(terrainDataHelp.z * this.terrain.terrainData.alphamapHeight);

            Debug.Log("array x:" + tPosZ.ToString() + "----" + helpPosZ.ToString() + "z:" + helpPosX.ToString() + "----" + tPosX.ToString());
            // The order matters because getCountOfTexturesinGarden reads index 0 as first z, 1 as
            // last z, 2 as last x and 3 as first x. Corner 1 must therefore be the lower-left and
            // corner 2 the upper-right.
            countOfTextureData = new object[] { tPosZ, helpPosZ, helpPosX, tPosX, "grass", helpTerrainData };
            new Thread(terrainScript.getCountOfTexturesinGarden).Start(countOfTextureData);
        }
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            // The timer is reset rather than carried over, so at most one game minute passes per
            // frame, however long the frame took.
            timer = 1f / timeScale;

            minutes += 1f;

            // Raised before the rollover check, so subscribers can see minutes equal to 60 on the
            // minute that ends an hour; likewise, hours can read 24 inside OnHourChanged.
            OnMinuteChanged?.Invoke();
            if (minutes >= 60)
            {
                minutes = 0;
                hours += 1;
                OnHourChanged?.Invoke();
            }

            if (hours >= 24)
            {
                hours = 0;
                days += 1;
            }

        }

        // Day covers hours from beginnOfDay up to, but not including, beginnOfNight. With 6 and
        // 20, hour 19 is day and hour 20 is night; if beginnOfDay is not below beginnOfNight, it
        // is always night.
        if (hours >= beginnOfDay && hours < beginnOfNight)
        {
            dayTimeCondition = dayTime.isDay;
        }
        else
        {
            dayTimeCondition = dayTime.isNight;
        }
        this.moneyUI.GetComponent<Text>().text = "$" + this.money.ToString();

    }

    private void OnEnable()
    {
        OnMinuteChanged = OnMinuteChanged + onMinuteChanged;
    }

    private void OnDisable()
    {
        OnMinuteChanged = OnMinuteChanged - onMinuteChanged;
    }

    private void onMinuteChanged()
    {
        Debug.Log("minute changed");
    }

    /// <summary>
    /// Inclusive on all four edges, in world coordinates.
    /// </summary>
    public bool coordinateInGarden(float x, float z)
    {
        return GardenSizeX1 <= x && x <= GardenSizeX2 && GardenSizeZ1 <= z && z <= GardenSizeZ2;
    }
}
