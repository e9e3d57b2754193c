using UnityEngine;

/// <summary>
/// The component must be a Behaviour or the cast throws. A missing pref reads as 0, which leaves it
/// disabled.
/// </summary>
public class EnableBasedOnSetting : MonoBehaviour
{
    public string pref;

    public Component enableBasedOnSetting;

    // Start is called before the first frame update
    void Start()
    {
        ((Behaviour)enableBasedOnSetting).enabled = PlayerPrefs.GetInt(pref) == 1 ? true : false;
    }

    // switches the setting between on and off and shows the new state
    public void ToggleSetting()
    {
        // Flips the pref between 0 and 1, then applies it again through Start.
        PlayerPrefs.SetInt(pref, PlayerPrefs.GetInt(pref) == 1 ? 0 : 1);
        Start();
    }
}
