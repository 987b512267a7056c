/*
 * Checks one rung bell against the expected sequence. On a hit it advances the shared position,
 * and it resets that position to 0 once the last bell is hit. The reverse variant does the same
 * against the sequence read backwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Modus
{
    public static void NormalMode(List<int> BellOrder,ref int CurrBellToCheck, int ID, out bool rightBell, out bool allBellsRight)
    {
        rightBell = false;
        allBellsRight = false;
        // A position past the end of the list leaves both results false, which the caller treats
        // as a wrong bell.
        if (BellOrder.Count >= (CurrBellToCheck + 1))
        {
            // A miss leaves CurrBellToCheck unchanged, so the player retries the same position.
            if (ID == BellOrder[CurrBellToCheck])
            {   //Rightbell but not all Bells have been hit                                
                if (CurrBellToCheck < BellOrder.Count - 1)
                {
                    allBellsRight = false;
                    rightBell = true;
                    CurrBellToCheck += 1;
                }//Rightbell and all the bells are hit
                else if (CurrBellToCheck == BellOrder.Count - 1)
                {
                    allBellsRight = true;
                    rightBell = true;
                    CurrBellToCheck = 0;
                }
            }
            else //wrong bell
            {
                rightBell = false;
                allBellsRight = false;
            }
        }
    }

    public static void ReverselMode(List<int> BellOrder,ref int CurrBellToCheck, int ID, out bool rightBell, out bool allBellsRight)
    {
        // Reversing in place lets the same index walk from the newest bell back to the first; e.g.
        // the order [2,0,3] is checked as 3, then 0, then 2.
        BellOrder.Reverse();
        rightBell = false;
        allBellsRight = false;
        if (BellOrder.Count >= (CurrBellToCheck + 1))
        {
            Debug.Log("ID; " + ID + "bell "+ BellOrder[CurrBellToCheck]);
            if (ID == BellOrder[CurrBellToCheck])
            {   //Rightbell but not all Bells have been hit                                
                if (CurrBellToCheck < BellOrder.Count - 1)
                {
                    allBellsRight = false;
                    rightBell = true;
                    CurrBellToCheck += 1;
                }//Rightbell and all the bells are hit
                else if (CurrBellToCheck == BellOrder.Count - 1)
                {
                    allBellsRight = true;
                    rightBell = true;
                    CurrBellToCheck = 0;
                }
            }
            else //wrong bell
            {
                rightBell = false;
                allBellsRight = false;
            }
        }
        // Reversing again restores the stored order before returning, so BellOrder stays in play
        // order for everything else that reads it.
        BellOrder.Reverse();
    }
}
