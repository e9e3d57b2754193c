using UnityEngine;

public class EnableBasedOnSetting : MonoBehaviour
{
    public string pref;

    public Component enableBasedOnSetting;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<EnableBasedOnSetting>().enabled = PlayerPrefs.GetInt(pref) == 1 ? true : false;
    }
}
