/*
 * Runs the game scene's intro and background. It appends the first bell's number to the scrolling
 * intro and enables all bells 2.5 seconds after the text finishes. It also keeps the skybox
 * atmosphere thickness swinging between 0 and 5.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

    public GameObject Intro;

    // Use this for initialization
    void Start () {
        ScrollingText ST = Intro.GetComponent<ScrollingText>();        
        targetskybox = 0f;
        StartCoroutine(ChangeSkyBox());
        ST.OnTextComplede += new TextComplete(St_OnTextComplede);
        // BellOrder holds zero-based IDs, so ID 0 is shown as bell 1.
        ST.TextToDisplay += " " + (Singleton<BellManager>.Instance.BellOrder[0] + 1);
        ST.StartDisplaying();       
    }
    public float targetskybox;
    float currentskybox;
    public float speed = 2.11f;

    public void Update()
    {        
        currentskybox = RenderSettings.skybox.GetFloat("_AtmosphereThickness");

        // Lerp covers only a fraction of the gap each frame, so the value approaches the target
        // without quite reaching it, hence the 0.5 and 4.5 switch points below.
        RenderSettings.skybox.SetFloat("_AtmosphereThickness", Mathf.Lerp(currentskybox, targetskybox, speed * Time.deltaTime));
    }

    void St_OnTextComplede()
    {
        StartCoroutine(WaitAfterIntro());   
    }

    IEnumerator WaitAfterIntro()
    {
        yield return new WaitForSeconds(2.5f);
        Singleton<BellManager>.Instance.ToggleAllBells(true);
        Intro.SetActive(false);
    }

    IEnumerator ChangeSkyBox()
    {
        while (true)
        {

            if(currentskybox <= 0.5f)
            {
                targetskybox = 5f;
            }

            if (currentskybox >= 4.5f)
            {
                targetskybox = 0f;
            }
          
            yield return new WaitForEndOfFrame();

        }
    }
}
