using UnityEngine;
using UnityEngine.UI;

public class GetScore : MonoBehaviour {

    public Text text;

	// Use this for initialization
	void Start () {
        // Appends the total carried over from the game scene.
        text.text += Singleton<ScoreController>.Instance.Score;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
