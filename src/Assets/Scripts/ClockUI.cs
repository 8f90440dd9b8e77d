/*
 * Each frame, this formats the hours and minutes from the linked TimeScript as a zero-padded HH:MM
 * string and writes it to the first Text on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockUI : MonoBehaviour
{
    public TimeScript timeScript;

    private int timeMin;
    private int timeHour;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    string minString;
    string hourString;
    // Update is called once per frame
    void Update()
    {
        // The cast truncates any fraction, e.g. 7.9 minutes becomes 7. Values up to 9 get a
        // leading zero, so hour 8 and minute 7 show as 08:07.
        timeMin = (int)timeScript.minutes;
        timeHour = timeScript.hours;
        if(timeMin <= 9)
        {
            minString = "0" + timeMin.ToString();
        }
        else
        {
            minString = timeMin.ToString();
        }
        if (timeHour <= 9)
        {
            hourString = "0" + timeHour.ToString();
        }
        else
        {
            hourString = timeHour.ToString();
        }
        

        this.gameObject.GetComponentInChildren<Text>().text = hourString + ":" + minString;
    }


}
