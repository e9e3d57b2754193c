/*
 * Shows a changelog text asset in a TextMeshPro label and slides this object from begin to end as
 * the scrollbar moves from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChangelogInGame : MonoBehaviour
{
    public TextAsset changelogAsset;
    public TextMeshProUGUI changelogObject;
    public Scrollbar scrollbar;
    public Vector2 begin, end;

    // on start
    void Start()
    {
        changelogObject.text = changelogAsset.text;
    }

    // update function
    void Update()
    {
        transform.position = Vector2.Lerp(begin, end, scrollbar.value);
    }
}
