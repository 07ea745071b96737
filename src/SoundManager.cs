/*
 * Plays game sounds through MasterAudio, and every event method returns early when soundIsEnabled
 * is false; Start loads that flag from the saved option. InitScore picks a random comma-separated
 * entry of scores and fills listTones with its tones. PlayRandomToneFromScale plays one tone at
 * random and removes it, then picks a new score once the list is empty. InitScore must therefore
 * run before the first tone is requested.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance {
        get {
            if(_instance == null) _instance = FindObjectOfType<SoundManager>();
            return _instance;
        }
    }
    private static SoundManager _instance = null;

    public string[] scores;
    private string[] tonesScale;
    
    public bool soundIsEnabled = true;

    void Start () {
		soundIsEnabled = ProfileManager.Options.SoundEnabled;
    }

    void Update () {
    }

    public void InitScore() {
        tonesScale = scores[Random.Range(0, scores.Length)].Split(','); 
        listTones.Clear();
        PopulateTonesList();
    }

    ArrayList listTones = new ArrayList();
    void PopulateTonesList() {
        foreach(string tone in tonesScale) {
            listTones.Add(tone);
        }
    }

    public void PlayRandomToneFromScale() {
        if(!soundIsEnabled) return;

        // The list keeps the untrimmed strings so that Remove matches the stored entry; only the
        // copy sent to MasterAudio is trimmed.
        string tone = (string) listTones[Random.Range(0, listTones.Count)];
        string trimmedTone = tone.Trim();
        MasterAudio.PlaySound("Scale", 1f, null, 0F, trimmedTone);
        listTones.Remove(tone);
        if(listTones.Count<=0) InitScore();
    }

    public void OnNewFrameConnectorAppears() {
        if(!soundIsEnabled) return;
        
        MasterAudio.PlaySound("BassBump", 1f);
    }

    public void OnCardPlaced() {
        if(!soundIsEnabled) return;
        
        MasterAudio.PlaySound("Drop", 1f);
    }

    public void OnCardSetBack() {
        if(!soundIsEnabled) return;
        
        MasterAudio.PlaySound("SetBackCard", 1f);
    }

    public void OnBombUsed() {
        if(!soundIsEnabled) return;
        
        MasterAudio.PlaySound("Bomb", 1f);
    }

    public void OnPickUpCard() {
        if(!soundIsEnabled) return;
        MasterAudio.PlaySound("PickUp", 1f);
    }

    public void OnUndo() {
        if(!soundIsEnabled) return;
        
        MasterAudio.PlaySound("SetBackCard", 1f);
    }

    public void OnPlayLineFinishedJingle(int lineNumber) {
        if(!soundIsEnabled) return;

        // Line numbers above 3 are capped, so a fifth line plays Jingle3.
        if(lineNumber>3) lineNumber = 3;
        string tone = "Jingle" + lineNumber;
        MasterAudio.PlaySound("LineFinished", 1f, null, 0F, tone);
    }
}
