/*
 * Holds one bell's fixed data; Ring plays its clip at its position and then reports its ID through
 * OnBellRing, which BellManager wires to its sequence check.
 */
using UnityEngine;

public class Bell
{
    public int ID
    {       get;
            private set;
    }

    public Vector3 Position
    {
        get;
        private set;
    }

    public AudioClip Sound
    {
        get;
        private set;
    }

    public Material OrginalMaterial
    {
        get;
        private set;
    }

    public BellRing OnBellRing;
    private Animation anim;
    
    
    public Bell(int id, Vector3 pos, AudioClip sound, Material orginalMat, Animation anim)
    {
        this.ID = id;
        this.anim = anim;
        this.Position = pos;
        this.Sound = sound;
        this.OrginalMaterial = orginalMat;
    }

    public void Ring()
    {
        // PlayClipAtPoint creates its own temporary audio source, so the bell object needs no
        // AudioSource.
        AudioSource.PlayClipAtPoint(Sound, Position);
        if (OnBellRing != null)
        {
            OnBellRing(ID);
        }
    }
}
