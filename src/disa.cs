/*
 * Waits for the intro text to finish, then after 2.5 seconds enables all bells and deactivates its
 * own object, much like GameManager's intro wait but hiding this object instead.
 */
using UnityEngine;
using System.Collections;

public class disa : MonoBehaviour {

    public GameObject Intro;

	// Use this for initialization
	void Start () {
        var ST = Intro.GetComponent<ScrollingText>();
        ST.OnTextComplede += new TextComplete(St_OnTextComplede);
    }

    void St_OnTextComplede()
    {
        StartCoroutine(WaitAfterIntro());
        
    }

    IEnumerator WaitAfterIntro()
    {
        yield return new WaitForSeconds(2.5f);
        Singleton<BellManager>.Instance.ToggleAllBells(true);
        gameObject.SetActive(false);
    }
}
