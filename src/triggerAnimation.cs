using UnityEngine;

public class triggerAnimation : MonoBehaviour {

    private Animator anim;
    
    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {

        Singleton<BellManager>.Instance.OnRightBellRing +=new RightBellRing(Instance_OnBellRing);
        // Wrong bells use the same handler, so any bell that is rung plays its animation.
        Singleton<BellManager>.Instance.OnWrongBellRing += new WrongBellRing(Instance_OnBellRing);

    }

    /// <summary>
    /// Trigger names are mapped by bell id: 0 left, 1 big, 2 far, 3 small.
    /// </summary>
    private void Instance_OnBellRing(int ID)
    {
        //Big Bell
        if(ID == 1)
        {
            anim.SetTrigger("BigBell");
        }
        //Far Bell
        if (ID == 2)
        {
            anim.SetTrigger("FarBell");
        }
        //Left Bell
        if (ID == 0)
        {
            anim.SetTrigger("LeftBell");
        }
        //small Bell
        if (ID == 3)
        {
            anim.SetTrigger("SmallBell");
        }
    }



    // Update is called once per frame
    void Update () {
	}
}
