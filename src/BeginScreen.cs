/*
 * Hides Controls and TextObjects at start and shows GameConstants.currentObjectiveText on the
 * objective label.
 */
using UnityEngine;

public class BeginScreen : MonoBehaviour
{
    public TextMesh objective;

    public DialogButton StartMissionButton;

    public GameObject Controls;
    public GameObject TextObjects;

    void Start()
    {
        Controls.SetActive(false);
        TextObjects.SetActive(false);

        objective.text = GameConstants.currentObjectiveText + "";
    }
}
