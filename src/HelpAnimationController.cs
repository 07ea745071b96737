/*
 * Reveals a row of tiles one at a time, then shows a score line, then restarts or stops. Enabling
 * the object writes the score text and restarts the sequence. Disabling it cancels the sequence,
 * and a non-looping run that was cut short is shown complete and is not replayed. StartAnimation
 * relies on Reset having set curIndex to zero first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpAnimationController : MonoBehaviour
{
    public GameObject[] tiles;
    public Text textScore;

    public int numberOfColors = 3;
    public int lineLength = 1;

    public float durationTiles = 1.0f;
    public float durationScore = 2.0f;

    public bool isLooping = true;

    private int curIndex;

    public bool useSound = false;

    /// <summary>
    /// Set when a non-looping run ends or is interrupted. started turns true once the first tile
    /// has appeared.
    /// </summary>
    private bool finished;
    private bool started;

    // Use this for initialization
    void Awake()
    {
        Reset();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        if (textScore != null)
        {
            float multiplier = 1;
            // Only one or two colours scale the points; three or more keep a multiplier of 1.
            if (numberOfColors < 3)
            {
                multiplier = numberOfColors == 1 ? ResourceManager.Instance.multiplierOneColor : ResourceManager.Instance.multiplierTwoColors;
            }
            textScore.text = "+ " + SWHelper.GetScoreFormat((long)(ResourceManager.GetPoints(lineLength) * multiplier));
        }
        // This condition is the same as isLooping || !finished.
        if (isLooping || (!isLooping && !finished))
        {
            Reset();
            StartAnimation();
        }


    }
    private void OnDisable()
    {
        StopAllCoroutines();
        // Because of started, an interruption before any tile appeared leaves everything hidden.
        if (!isLooping && !finished && started)
        {
            ShowAll();
            finished = true;
        }
    }

    public void StartAnimation()
    {
        if (useSound)
        {
            SoundManager.Instance.InitScore();
        }

        StartCoroutine(showNext());
    }

    IEnumerator showNext()
    {
        yield return new WaitForSeconds(durationTiles);
        started = true;
        // With an empty tiles array, this line throws on the first step.
        tiles[curIndex].SetActive(true);
        curIndex++;

        if (useSound)
        {
            SoundManager.Instance.PlayRandomToneFromScale();
        }


        // Each step schedules the next one as a new coroutine, so the delays run one after
        // another.
        if (curIndex >= tiles.Length)
        {
            StartCoroutine(showScore());
        }
        else
        {
            StartCoroutine(showNext());
        }
    }

    IEnumerator showScore()
    {
        // The score waits one more tile interval after the last tile appears.
        yield return new WaitForSeconds(durationTiles);
        if (textScore != null)
        {
            textScore.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(durationScore);

        if (isLooping)
        {
            Reset();
            StartAnimation();
        }
        else
        {
            finished = true;
        }
    }

    private void ShowAll()
    {
        foreach (GameObject g in tiles)
        {
            g.SetActive(true);
        }
        if (textScore != null)
        {
            textScore.gameObject.SetActive(true);
        }
    }

    private void Reset()
    {
        curIndex = 0;
        foreach (GameObject g in tiles)
        {
            g.SetActive(false);
        }
        if (textScore != null)
        {
            textScore.gameObject.SetActive(false);
        }
    }
}
