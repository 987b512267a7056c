/*
 * Component that BellManager attaches to each bell object to link it to its Bell data; Active
 * decides whether RingBell lets that bell sound.
 */
using UnityEngine;
using System.Collections;

public class BellCotroller : MonoBehaviour {
    [SerializeField]
    public AudioClip Sound { get; set; }

    public Bell bell { get; set; }

    /// <summary>
    /// ToggleAllBells sets this flag on every bell at once.
    /// </summary>
    public bool Active = false;
    // Use this for initialization
    void Start () {
        
    }

    private IEnumerator TintBell(float waitTime)
    {
        var rend = GetComponent<Renderer>();
        var col = rend.material.color;
        rend.material.color = new Color(200, 40, 30);

        yield return new WaitForSeconds(waitTime);

        rend.material.color = col;
    }
}
