/*
 * Keeps the running score across scene loads and raises OnScorePoints after each change.
 * ScoreInRow collects the same amounts until a call marked LastInRow clears it.
 */
using UnityEngine;

public delegate void ScorePoints(double amount, double total, bool LastInRow);

public class ScoreController : Singleton<ScoreController>
{

    public double Score { get; private set; }
    public double ScoreInRow { get; private set; }

    public event ScorePoints OnScorePoints;

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void ResetScore()
    {
        ResetScoreInRow();
        Score = 0;
    }

    private void ResetScoreInRow()
    {
        ScoreInRow = 0;
    }

    public void ScorePoints(double amount, bool LastInRow)
    {
        Score += amount;
        ScoreInRow += amount;

        // Only the total is clamped at zero; ScoreInRow can still go negative.
        if (Score < 0)
        {
            Score = 0;
        }

        if (OnScorePoints != null)
        {
            OnScorePoints(amount, Score, LastInRow);
        }

        if (LastInRow)
        {
            ResetScoreInRow();
        }
    }
}
