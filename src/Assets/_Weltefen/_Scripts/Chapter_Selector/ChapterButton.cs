/*
 * Every frame, greys out and disables a chapter button until the saved currentChapter reaches
 * chapterNumber. A continue button also writes the saved level name into the object named CHAPTER
 * TEXT, colours that text the same way, and stays locked while no level has been saved.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChapterButton : MonoBehaviour
{
    public int chapterNumber;

    public Color textColor = new Color(255, 255, 255, 100);

    public bool continueButton;

    Button button;
    TextMeshProUGUI buttonText;

    private void Update()
    {
        // The components are fetched on every frame inside Update, because no Start method caches
        // them.
        button = GetComponent<Button>();
        buttonText = button.GetComponentInChildren<TextMeshProUGUI>();

        if (continueButton)
        {
            GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().text = PlayerPrefs.GetString("currentLevel");

            // Example: with currentChapter 2, the button for chapter 3 is locked. GetInt returns 0
            // when the key is absent, so with no save only chapter numbers of 0 or less unlock.
            if (PlayerPrefs.GetInt("currentChapter") < chapterNumber || !PlayerPrefs.HasKey("currentLevel"))
            {
                button.enabled = false;
                button.interactable = false;
                buttonText.color = textColor;
                GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().color = textColor;
            }

            else
            {
                button.enabled = true;
                button.interactable = true;
                buttonText.color = Color.white;
                GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().color = Color.white;
            }
        }

        else
        {
            if (PlayerPrefs.GetInt("currentChapter") < chapterNumber)
            {
                button.enabled = false;
                button.interactable = false;
                buttonText.color = textColor;
            }

            else
            {
                button.enabled = true;
                button.interactable = true;
                buttonText.color = Color.white;
            }
        }
    }
}
