/*
 * Shows one saved PlayerPrefs value as text on the same object and refreshes it every frame. The
 * inspector picks the key and whether it is read as an int, float or string. Floats can instead be
 * shown as a minutes:seconds.hundredths time. Choosing the time option with the other types only
 * prints a console message and leaves the text unchanged.
 */
using UnityEngine;
using TMPro;

public class CollectibleDisplay : MonoBehaviour
{
    public enum TypeOfPref { integer, floatingPoint, stringOfText};

    public TypeOfPref typeOfPlayerPref;

    public string playerPref;

    public bool formatAsTime;

    TextMeshProUGUI textOutputted;

    UsefulMethods usefulMethods;

    // Start is called before the first frame update
    void Start()
    {
        textOutputted = GetComponent<TextMeshProUGUI>();
        usefulMethods = new UsefulMethods();
    }

    // Update is called once per frame
    void Update()
    {
        if (formatAsTime)
        {
            if (typeOfPlayerPref == TypeOfPref.integer)
            {
                print("Can't format integer to time!");
            }

            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                // A stored value of exactly 3600 is shown as a blank time placeholder instead of a
                // formatted time.
                if(PlayerPrefs.GetFloat(playerPref) == 3600)
                {
                    textOutputted.text = "--:--.--";
                }

                else
                {
                    textOutputted.text = FormatAsTime(PlayerPrefs.GetFloat(playerPref));
                }
            }

            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                print("Can't format string to time!");
            }
        }

        else
        {
            if (typeOfPlayerPref == TypeOfPref.integer)
            {
                textOutputted.text = PlayerPrefs.GetInt(playerPref).ToString();
            }

            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                textOutputted.text = PlayerPrefs.GetFloat(playerPref).ToString();
            }

            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                textOutputted.text = PlayerPrefs.GetString(playerPref);
            }
        }
    }

    /// <summary>
    /// Splits seconds into whole minutes, whole seconds and hundredths. Example: 75.456 gives
    /// minutes 1, seconds 15 and a remainder of 0.456, which rounds to 46, so the result is
    /// 1:15.46.
    /// </summary>
    public string FormatAsTime(float timeInSeconds)
    {
        int minutes = (int)Mathf.Floor(timeInSeconds/ 60);
        int seconds = (int)Mathf.Floor(timeInSeconds - (minutes * 60));
        string secondsString = seconds.ToString();

        // Single-digit seconds get a leading zero, so 5 becomes 05.
        if (secondsString.Length != 2)
        {
            secondsString = "0" + seconds.ToString();
        }

        // The cap at 99 stops a remainder such as 0.996, which rounds to 100, from producing a
        // third digit.
        int miliseconds = Mathf.Min(Mathf.RoundToInt((timeInSeconds - (minutes * 60) - seconds) * 100), 99);
        string milisecondsString = miliseconds.ToString();

        if(milisecondsString.Length != 2)
        {
            milisecondsString = "0" + milisecondsString;
        }

        return minutes.ToString() + ":" + secondsString + "." + milisecondsString;
    }
}
