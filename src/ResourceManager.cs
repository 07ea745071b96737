/*
 * Scene singleton that holds confirmation-panel prefabs and scoring tuning values, with static
 * helpers that instantiate the panels and convert a line length to points. The helpers read
 * _instance, which Start or the Instance getter sets, so they need one of those to have run first.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour {
    public static ResourceManager Instance {
        get {
            if(_instance == null) _instance = FindObjectOfType<ResourceManager>();
            return _instance;
        }
    }
    private static ResourceManager _instance = null;

    // prefabs
    public ConfirmationPanel confirmationPanelRestart;
    public ConfirmationPanel confirmationPanelLeaveGame;

    public float multiplierTwoColors = 2;
    public float multiplierOneColor = 5;
    public float exponentLineLength = 1.5f;


    void Start () {
        _instance = this;
    }

    void Update () {
        
    }

	public static ConfirmationPanel InstantiateConfirmationPanelRestart() {
        return Instantiate(_instance.confirmationPanelRestart);
    }

    public static ConfirmationPanel InstantiateConfirmationPanelLeaveGame() {
        return Instantiate(_instance.confirmationPanelLeaveGame);
    }










    /// <summary>
    /// Points are lineLength raised to exponentLineLength; with 1.5, a line of 4 gives 8 points.
    /// </summary>
    public static float GetPoints(int lineLength) {
        return Mathf.Pow(lineLength, _instance.exponentLineLength);
    }
}
