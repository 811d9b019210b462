/*
 * Wraps the TMP_Text on this GameObject for SetText, and calls chosenBallPrefab.GetBallPrefab
 * every time the object is enabled.
 */
using UnityEngine;
using TMPro;

public class BeChosenDisplay : MonoBehaviour
{
    private TMP_Text displayText;
    public ChosenBallPrefab chosenBallPrefab;

    private void Awake()
    {
        displayText = GetComponent<TMP_Text>();
    }

    public void SetText(string textToShow)
    {
        displayText.text = textToShow;
    }
    private void OnEnable()
    {
        chosenBallPrefab.GetBallPrefab();
    }
}
