/*
 * Turns this object, the sun, and the moon light around the world x axis from the clock in
 * timeScript, and fades moonlight and ambient colour with the sun's height. Day and night are each
 * mapped to a 0 to 1 fraction that drives a half turn, with the moon half a turn away from the
 * sun.
 */
using UnityEngine;

public class DayNightCircleScript : MonoBehaviour
{
    public TimeScript timeScript;
    public GameObject moonLight;
    public int maxSunLightIntensity;
    public float maxMoonLightIntensity;
    public AnimationCurve lightChangeCurve;
    public Color nightAmbientLight;
    public Color dayAmbientLight;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        int currentHour = timeScript.hours;
        float currentMinute = timeScript.minutes;
        int morning = timeScript.beginnOfDay;
        int night = timeScript.beginnOfNight;
        if (timeScript.dayTimeCondition == dayTime.isDay)
        {
            // Example: morning 6, night 20 and 13:00 give (13 - 6) / 14 = 0.5, which turns the sun
            // to 270 degrees and the moon to 90.
            float percentageOfDay = ((float)currentHour + currentMinute/60 - morning) / (night - morning);
            Debug.Log("percentageOfDay" + percentageOfDay);
            //Sun rotating to create day light

            gameObject.transform.rotation = Quaternion.AngleAxis(180 * percentageOfDay + 180, Vector3.left);
            moonLight.transform.rotation = Quaternion.AngleAxis(180 * percentageOfDay, Vector3.left);
        }
        else
        {
            float nightHour;
            //from 0h til morning
            if (currentHour >= 0 && currentHour < morning)
            {
                // Hours since night began, wrapping over midnight. Example: night 20, morning 6
                // and 2:30 give 24 - 20 + 2.5 = 6.5 out of a 10-hour night, which is 0.65.
                nightHour = 24 - night + (float)currentHour + currentMinute / 60;
            }
            //from night til rest
            else
            {
                nightHour = (float)currentHour - night + currentMinute / 60;
            }
            float percentageOfNight = (nightHour) / (24 - (night - morning));
            gameObject.transform.rotation = Quaternion.AngleAxis(180 * (percentageOfNight), Vector3.left);
            moonLight.transform.rotation = Quaternion.AngleAxis(180 * (percentageOfNight) + 180, Vector3.left);
            Debug.Log("percentageOfNight" + percentageOfNight);
        }
        // This is 1 when the sun's forward points straight down and -1 when it points up. The
        // curve turns it into the blend weight, so low curve values give full moonlight and night
        // ambient.
        float sunHeight = Vector3.Dot(gameObject.transform.forward, Vector3.down);

        //change moonlight
        moonLight.GetComponent<Light>().intensity = Mathf.Lerp(maxMoonLightIntensity, 0, lightChangeCurve.Evaluate(sunHeight));
        RenderSettings.ambientLight = Color.Lerp(nightAmbientLight, dayAmbientLight, lightChangeCurve.Evaluate(sunHeight));


    }
}
