/*
 * On each enable, copies chosenBallPrefab.currentPrefabName into the BeChosenDisplay that Awake
 * fetched from the same GameObject.
 */
using UnityEngine;
using TMPro;

public class ChosenSkillPrefabs : MonoBehaviour
{
    public ChosenBallPrefab chosenBallPrefab;
    private BeChosenDisplay beChosenDisplay;

    private void Awake()
    {
        beChosenDisplay = GetComponent<BeChosenDisplay>();
    }

    private void OnEnable()
    {
        beChosenDisplay.SetText(chosenBallPrefab.currentPrefabName);
    }

}
