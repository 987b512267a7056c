/*
 * Maps number keys 1 to 4 onto bell indices 0 to 3 and asks BellManager to ring them; an inactive
 * bell ignores the press.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    void Update () {
   
        int x = 0;

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log(x = x + 1);
            // GetKeyDown is true only on the frame of the press, so holding a key rings once.
            Singleton<BellManager>.Instance.RingBell(0, 1);
        } 
                
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Singleton<BellManager>.Instance.RingBell(1, 1);
        } 
        

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Singleton<BellManager>.Instance.RingBell(2, 1);
        } 

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Singleton<BellManager>.Instance.RingBell(3, 1);
        }
        }
}
