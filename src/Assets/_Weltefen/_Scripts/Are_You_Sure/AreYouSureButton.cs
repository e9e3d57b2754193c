/*
 * Fades a child button's label in and out and turns its clickability on or off with each
 * ToggleButtonVisibility call. The toggle changes the button at once, while Update moves a
 * progress value toward the new state every frame, at the rate of the button's own colour fade
 * duration, and eases the text alpha from it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AreYouSureButton : MonoBehaviour
{
    public float duration;
    public GameObject buttonObject;

    /// <summary>
    /// Fade progress between 0 (hidden) and 1 (fully shown).
    /// </summary>
    float percentToEnd;

    bool visible;

    Button button;
    TextMeshProUGUI buttonText;

    float alphaTarget;

    // Start is called before the first frame update
    void Start()
    {
        button = buttonObject.GetComponent<Button>();
        buttonText = buttonObject.GetComponentInChildren<TextMeshProUGUI>();

        percentToEnd = 0;
        visible = false;
        buttonText.color = Color.clear;
        button.enabled = false;
        button.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (visible)
        {
            percentToEnd += (1 / button.colors.fadeDuration) * Time.deltaTime;
        }

        else
        {
            percentToEnd -= (1 / button.colors.fadeDuration) * Time.deltaTime;
        }

        // Clamping stops overshoot, so a toggle in the middle of a fade reverses from the current
        // alpha instead of jumping.
        percentToEnd = Mathf.Clamp01(percentToEnd);

        buttonText.color = new Color(255, 255, 255, Mathf.SmoothStep(0, 1, percentToEnd));
    }

    public void ToggleButtonVisibility()
    {
        visible = !visible;
        

        if (visible)
        {
            button.enabled = true;
            button.interactable = true;
        }

        else
        {
            button.enabled = false;
            button.interactable = false;
        }
    }
}
