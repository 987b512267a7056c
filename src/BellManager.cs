/*
 * Runs the bell memory game. Awake gives each bell object a controller and Bell data, then seeds a
 * one-bell sequence. Each ring passes from Bell.Ring to CheckIfRightBell. That method times the
 * ring against the target gap and asks Modus to match it for the current mode. It then scores the
 * ring through ScoreController and raises events for the UI. Completing a sequence pays a round
 * bonus and appends a random bell, and a finished round longer than ten bells loads the final
 * score scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void AllBellsRight();
public delegate void BellRing(int ID);
public delegate void RightBellRing(int ID);
public delegate void WrongBellRing(int ID);
public delegate void NewBell(int ID);
public delegate void ResetTry();

public enum RoundMode
{
    NORMAL, REVERSE, SPEED
}

[RequireComponent(typeof(AudioClip))]
public class BellManager : Singleton<BellManager> 
{
    public List<AudioClip> BellSounds = new List<AudioClip>();
    public List<GameObject> BellGO = new List<GameObject>();

    /// <summary>
    /// Indexed by bell ID, since Awake assigns IDs in BellGO order.
    /// </summary>
    private List<BellCotroller> Bells;
    public List<int> BellOrder { get; private set; }
    public RoundMode mode = RoundMode.NORMAL;

    /// <summary>
    /// Position in BellOrder of the next expected bell; Modus advances it on a hit and resets it to
    /// 0 after the last one.
    /// </summary>
    private int CurrBellToCheck = 0;

    private System.Random rd = new System.Random();

    /// <summary>
    /// Relative timing error of the last gap, e.g. a 6-second gap against a 5-second target gives
    /// |6-5|/5 = 0.2.
    /// </summary>
    private double procentalDiff = 0;
    
    private DateTime lastBellRingTime = DateTime.MinValue;

    private double MaxPointsPerBell = 10;
    private double MaxPointsPerRound = 30;
    /// <summary>
    /// Cleared by any wrong ring; decides whether the completed round earns its bonus.
    /// </summary>
    private bool NoError = true;
    
    public float targetTimeBetweenRingsInSeconds = 5;
    DateTime speedDate;

    public event RightBellRing OnRightBellRing;
    public event WrongBellRing OnWrongBellRing;
    public event AllBellsRight OnAllBellsRight;
    public event NewBell OnNewBell;
    public event ResetTry OnResetTry;

    //constructor
    protected BellManager()
    {
        Bells = new List<BellCotroller>();
        BellOrder = new List<int>();
        CurrBellToCheck = 0;
    }

    void Awake()
    {
        int id = 0;

        foreach (GameObject g in BellGO)
        {
            g.AddComponent<MeshCollider>();
            var b = g.AddComponent<BellCotroller>();
            var a = g.AddComponent<Animation>();
            // BellSounds needs at least as many clips as BellGO, matched by index.
            var bell = new Bell(id, g.transform.position, BellSounds[id++], g.GetComponent<Renderer>().material, a);
            bell.OnBellRing += new BellRing(CheckIfRightBell);
            b.bell = bell;
            b.Active = false; 
            Bells.Add(b);
        }

        BellOrder.Add(GetRandomBellID());

    }


    public void CheckIfRightBell(int ID)
    {
        Debug.Log("Bell: " + ID);
        // Only the round whose sequence holds 10 bells gets the larger completion bonus; the speed
        // round sets its own below.
        if (BellOrder.Count == 10)
        {
            MaxPointsPerRound = 80;
        }
        else
        {
            MaxPointsPerRound = 30;
        }

        // The first ring after a round ends has no previous time, so procentalDiff keeps its last
        // value.
        if (lastBellRingTime == DateTime.MinValue)
        {
            lastBellRingTime = DateTime.Now;

        }
        else
        {
            
            var diff = DateTime.Now - lastBellRingTime;
            lastBellRingTime = DateTime.Now;

            procentalDiff = Math.Abs((diff.TotalSeconds - targetTimeBetweenRingsInSeconds) / targetTimeBetweenRingsInSeconds);
        }
        //SpecialCaseSpeed
        if (mode == RoundMode.SPEED) { procentalDiff = 0; if (CurrBellToCheck == 0) { speedDate = DateTime.Now; } }

        bool rightBell = false;
        bool allBellsRight = false;

        switch (mode)
        {
            case RoundMode.NORMAL: MaxPointsPerBell = 10; Modus.NormalMode(BellOrder, ref CurrBellToCheck, ID, out rightBell, out allBellsRight); break;
            case RoundMode.REVERSE: MaxPointsPerBell = 20; Modus.ReverselMode(BellOrder, ref CurrBellToCheck, ID, out rightBell, out allBellsRight); break;
            //Special
            case RoundMode.SPEED: MaxPointsPerBell = 10;  Modus.NormalMode(BellOrder, ref CurrBellToCheck, ID, out rightBell, out allBellsRight); break;
        }



        //RightBell or Wrong Bell
        if (rightBell == true && allBellsRight == false)
        {
            if (OnRightBellRing != null) { OnRightBellRing(ID); }
            AddScore(procentalDiff, MaxPointsPerBell, false);
        }
        else if (rightBell == true && allBellsRight == true)
        {
            //Speed Bonus
            if (mode == RoundMode.SPEED)
            {   
                // speedDate was taken on the round's first bell, so this times the whole round: 5
                // seconds or less earns 50, more earns no bonus.
                if ((DateTime.Now - speedDate).TotalSeconds <= 5) {  MaxPointsPerRound = 50; }
                else { MaxPointsPerRound = 0; }
            }
            
            if (OnAllBellsRight != null) { OnAllBellsRight(); }
            // Resetting the clock keeps the next round's first ring from being timed against this
            // round's last.
            lastBellRingTime = DateTime.MinValue;            

            // With no error, the last bell and the round bonus are both scored, the bonus marked
            // LastInRow; after an error only the bell scores, and NoError is restored for the next
            // round.
            if (BellOrder.Count <= 10 && NoError)
            {
                AddScore(procentalDiff, MaxPointsPerBell, false);
                AddScore(0, MaxPointsPerRound, true);                
            }else if (BellOrder.Count <= 10 && !NoError)
            {
                NoError = true;
                AddScore(procentalDiff, MaxPointsPerBell, false);
            } 
            else if (BellOrder.Count > 10)
            {
                // A round finished with more than ten bells ends the game without being scored.
                Application.LoadLevel("Scene/FinalScore");
                return;
            }

            // GetRandomBellID raises OnNewBell before the ID is appended, and the call below
            // raises it again afterwards, so handlers see both sequence lengths.
            var id = GetRandomBellID();
            BellOrder.Add(id);
            if (OnNewBell != null) { OnNewBell(id); }
        }
        else
        {
            if (OnWrongBellRing != null) { OnWrongBellRing(ID); }
            // A wrong bell costs a flat 15 points, because AddScore passes negative factors
            // through unchanged.
            AddScore(1, -15, false);
            NoError = false;
        }
    }

    private void ResetTry()
    {
        CurrBellToCheck = 0;
        BellOrder.Clear();
        BellOrder.Add(GetRandomBellID());
        return;
    }

    private int GetRandomBellID()
    {
        int i = Bells[rd.Next(Bells.Count)].bell.ID;
        Debug.LogError("NextBell: " + (i + 1));
        if (OnNewBell != null) { OnNewBell(i); }
        return i;
    }

    public void AddScore(double diff, double factor, bool last)
    {
        double amount = 0;
        if (factor > 0)
        {
            // Positive factors decay with timing error: error 0 gives the full factor, and error
            // 0.2 at factor 10 gives round(exp(-0.2)*10, 2) = 8.19.
            amount = Math.Round(Math.Exp(-Math.Abs(diff)) * factor,2);
        }
        else
        {
            amount = factor;
        }
        Singleton<ScoreController>.Instance.ScorePoints(amount, last);
    }

    public void ToggleAllBells(bool wert = false)
    {
        foreach (BellCotroller b in Bells)
        {
            b.Active = wert;
        }
    }

    public void RingBell(int bell, int player)
    {
        // An inactive bell ignores the call, so nothing is played, checked or scored.
        if (Bells[bell].Active)
            Bells[bell].bell.Ring();
    }
}
