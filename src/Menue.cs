/*
 * Button handlers for the main menu: they swap between the menu and credits panels, load the game
 * scene, clear the persistent score, or quit.
 */
using UnityEngine;

public class Menue : MonoBehaviour {

    public GameObject Credits, MainMenue;


    public void ToCredits()
    {
        MainMenue.SetActive(false);
        Credits.SetActive(true);
    }

    public void BackToMenue()
    {
        Credits.SetActive(false);
        MainMenue.SetActive(true);
    }

    public void Play()
    {
        Application.LoadLevel("Scene/Game");
    }

    public void RresetPoints()
    {
        Singleton<ScoreController>.Instance.ResetScore();
    }

    public void ExitGAme()
    {
        Application.Quit();
    }
}
