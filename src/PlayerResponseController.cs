/*
 * Drives the player feedback UI from BellManager and ScoreController events. It flashes a right or
 * wrong color and shows the score total. When a bell is added, it announces the bell and picks the
 * next round's rules by sequence length. Bells are disabled while the announcement shows and
 * re-enabled 3.5 seconds later, after which the text fades.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PlayerResponseController : MonoBehaviour {

    public Image colorImage;
    public Color rightColor, wrongColor, NextBellColor;
    public Text ScoreText, NextBell;

    public float FadeOutSpeed = 1.5f;
    public float FadeOutSpeedNextClock = .9f;

    private bool lerp = false;

    /// <summary>
    /// Possible target gaps, in seconds, for rounds with 3 or 4 bells.
    /// </summary>
    private int[] times = new int[] { 6, 4,3 };

    // Use this for initialization
    void Start () {
        Singleton<BellManager>.Instance.OnAllBellsRight +=new AllBellsRight(OnAllBellsRight);
        Singleton<BellManager>.Instance.OnRightBellRing +=new RightBellRing(OnRightBellRing);
        Singleton<BellManager>.Instance.OnWrongBellRing += new WrongBellRing(OnWrongBellRing);
        Singleton<ScoreController>.Instance.OnScorePoints +=new ScorePoints(OnScorePoints);
        Singleton<BellManager>.Instance.OnNewBell += new NewBell(OnNewBell);
    }

    void OnNewBell(int ID)
    {
        // Each announcement first restores normal mode, so reverse and speed rules last one round
        // each.
        Singleton<BellManager>.Instance.mode = RoundMode.NORMAL;
        // A one-bell sequence gets no announcement and keeps the bells as they are.
        if (Singleton<BellManager>.Instance.BellOrder.Count <= 1) { return; }
        Singleton<BellManager>.Instance.ToggleAllBells(false);
        var s = "Next Bell: " + (ID +1) + "\n";

        if(Singleton<BellManager>.Instance.BellOrder.Count == 3 || Singleton<BellManager>.Instance.BellOrder.Count == 4)
        {
            // Example: picking 4 sets the gap to 4 seconds, and BellManager then rates a 5-second
            // gap as 0.25 off target.
            var rdtime = times[new System.Random().Next(times.Length)];
            s += "\n In this round wait <b>" + rdtime + "</b> seconds between the bells";
            Singleton<BellManager>.Instance.targetTimeBetweenRingsInSeconds = rdtime;
        }
        else
        {
            Singleton<BellManager>.Instance.targetTimeBetweenRingsInSeconds = 5;
        }

        // A sequence of 6 bells gives a reverse round and one of 8 a speed round; neither count
        // matches the timing case above, so both use the 5-second default.
        if(Singleton<BellManager>.Instance.BellOrder.Count == 6 )
        {
            Singleton<BellManager>.Instance.mode = RoundMode.REVERSE;
            s += "\n  Special Round: Reverse \n In this round hit the bells in reverse order, starting with the new one";
        }

        if (Singleton<BellManager>.Instance.BellOrder.Count == 8)
        {
            
            Singleton<BellManager>.Instance.mode = RoundMode.SPEED;
            s += "\n Special Round: Speed \n In this round hit all the bells in 5 seconds to get the bonus";
        }

        NextBell.text = s;
        NextBell.color = NextBellColor;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3.5f);
        lerp = true;
        Singleton<BellManager>.Instance.ToggleAllBells(true);
    }

    void OnScorePoints(double amount, double totalScore, bool last)
    {
        ScoreText.text = totalScore + string.Empty;        
    }

    void OnWrongBellRing(int ID)
    {
        colorImage.color = wrongColor;
    }

    void OnRightBellRing(int ID)
    {
        colorImage.color = rightColor;
    }

    void OnAllBellsRight()
    {
        colorImage.color = rightColor;
    }

	void Update () {
        // The flash moves a fraction of the way toward transparent each frame, so it fades out
        // gradually.
        if (colorImage.color != Color.clear)
        {
            colorImage.color = Color.Lerp(colorImage.color, Color.clear, FadeOutSpeed * Time.deltaTime);
        }

        if (NextBell.color != Color.clear && lerp)
        {
            NextBell.color = Color.Lerp(NextBell.color, Color.clear, FadeOutSpeedNextClock * (Time.deltaTime + NextBell.color.a <= 150 ? 0.1f : 0));
            // Below an alpha of 5/255 the text is snapped to clear and fading stops until the next
            // announcement.
            if(NextBell.color.a <= 5 / 255f)
            {
                NextBell.color = Color.clear;
                lerp = false;
            }
        }
    }
}
