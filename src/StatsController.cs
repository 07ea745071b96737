/*
 * Fills a scroll view with one row per player statistic by cloning a template row. Each time the
 * object is enabled, rows cloned earlier are removed and new rows are laid out downward from the
 * template's y position, one fixed step apart. Extra steps leave gaps between the three groups.
 * The template is hidden afterwards, and the content height is set to the total distance moved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatsController : MonoBehaviour {
    ScrollRect scrollView;
    public RectTransform rtBaseLine;

    /// <summary>
    /// Y position for the next row. It starts at the template's y and drops by yAdvance for each
    /// row or gap.
    /// </summary>
    float curYPos;
    float yAdvance = 34f;

    void Awake() {
        scrollView = GetComponent<ScrollRect>();
    }

	void Start () {

	}
	
	void Update () {
	
	}

    void OnEnable() {
        InitContent();
    }

    public void InitContent() {
        // Instantiate copies the active state, so the template is shown here to make its clones
        // visible.
        rtBaseLine.gameObject.SetActive(true);
        curYPos = rtBaseLine.localPosition.y;

        //Important! -> In order to be localized, use key - not literal text
        foreach(RectTransform rt in scrollView.content.GetComponentsInChildren<RectTransform>()) {
            // Clones keep the template's name plus a suffix, so the name check finds earlier rows
            // while keeping the template itself.
            if(rt!=rtBaseLine && rt.name.Contains("Line")) {
                Destroy(rt.gameObject);
            }
        }
        AddDescAndValueLine("Highscore", SWHelper.GetScoreFormat(ProfileManager.Stats.Highscore));
        AddDescAndValueLine("Highest score with one line", SWHelper.GetScoreFormat(ProfileManager.Stats.HighscoreSingleLine));
        // An empty step that leaves a gap between groups.
        curYPos -= yAdvance;

        AddDescAndValueLine("Longest red line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestRedLine));
        AddDescAndValueLine("Longest green line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestGreenLine));
        AddDescAndValueLine("Longest blue line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestBlueLine));
        AddDescAndValueLine("Longest red-green line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestRedGreenLine));
        AddDescAndValueLine("Longest red-blue line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestRedBlueLine));
        AddDescAndValueLine("Longest green-blue line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestGreenBlueLine));
        AddDescAndValueLine("Longest multicolored line", SWHelper.GetScoreFormat(ProfileManager.Stats.LongestMulticoloredLine));
        curYPos -= yAdvance;

        AddDescAndValueLine("Total lines played", SWHelper.GetScoreFormat(ProfileManager.Stats.TotalLines));
        AddDescAndValueLine("Total finished lines", SWHelper.GetScoreFormat(ProfileManager.Stats.TotalFinishedConnections));
        AddDescAndValueLine("Total bombs used", SWHelper.GetScoreFormat(ProfileManager.Stats.TotalBombsUsed));
        AddDescAndValueLine("Total Undo usage", SWHelper.GetScoreFormat(ProfileManager.Stats.TotalUndosUsed));
        AddDescAndValueLine("Total games played", SWHelper.GetScoreFormat(ProfileManager.Stats.TotalGamesPlayed));

        rtBaseLine.gameObject.SetActive(false);
        // With the template at y 0, there are 14 rows and 2 gaps: 16 × 34 gives curYPos -544, so
        // the height is 544.
        scrollView.content.sizeDelta = new Vector2(scrollView.content.sizeDelta.x,Mathf.Abs(curYPos));
        SWDebug.Log("Size:" + scrollView.content.sizeDelta);
    }

    /// <summary>
    /// The child Text named "Text" gets the localized description, and any other Text gets the
    /// value.
    /// </summary>
    void AddDescAndValueLine(string description, string value) {
        RectTransform newLine = Instantiate(rtBaseLine);
        Text newDescription=null;
        Text newValue=null;
        foreach(Text txt in newLine.GetComponentsInChildren<Text>()) {
            if(txt.name=="Text") {
                newDescription=txt;
            } else {
                newValue=txt;
            }
        }

        newDescription.text=SWHelper.GetLocalizedString(description);
        newValue.text=value;

        newLine.SetParent(scrollView.content);
        // SetParent keeps the world position by default, which can change scale and position, so
        // these are copied from the template again.
        newLine.localScale = rtBaseLine.localScale;
        newLine.localPosition = new Vector3(rtBaseLine.localPosition.x, curYPos, 0f);
        newLine.sizeDelta=rtBaseLine.sizeDelta;
        curYPos-=yAdvance;
    }
}
