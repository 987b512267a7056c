/*
 * Types TextToDisplay into the UI text one character every delay seconds, then raises
 * OnTextComplede.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public delegate void TextComplete();

public class ScrollingText : MonoBehaviour {

    public Text text;
    [Multiline]
    public string TextToDisplay;
    public float delay;
    public event TextComplete OnTextComplede;

    /// <summary>
    /// Kept as a field, so a second StartDisplaying resumes after the last character shown instead
    /// of starting over.
    /// </summary>
    int index;

	void Start () {

    }

    public void StartDisplaying()
    {
        StartCoroutine(DisplayText(delay));
    } 

    IEnumerator DisplayText(float delay)
    {
        while(index < TextToDisplay.Length)
        {
            text.text += TextToDisplay[index++];
            yield return new WaitForSeconds(delay);
        }

        if (OnTextComplede != null) { OnTextComplede(); }
    }
}
