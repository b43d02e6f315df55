/*
 * Plays the sounds, particle bursts and camera effects for a set of finishing-move steps, each a
 * private method named after the finish and hit it belongs to. Start must run first: it binds six
 * AudioSources by component order, swaps the particle prefab references for scene clones, and
 * finds both cameras by object name. Most step methods check the global sound setting before
 * playing audio, move a shared particle clone to a fixed position, play it and start Shake by
 * name, so steps that reuse one clone overwrite its position. ZoomOut and ZoomBase step both
 * cameras' field of view each frame between a wide and a base setting.
 */
using System.Collections;
using UnityEngine;

public class Finish : MonoBehaviour
{
    /// <summary>
    /// AudioSources are bound in Start by their position in GetComponents, so the component order
    /// on the object decides which clip each field plays.
    /// </summary>
    private AudioSource AS_Punch;
    private AudioSource AS_Kick;
    private AudioSource AS_Bomb;
    private AudioSource AS_Lightning;
    private AudioSource AS_Swing;
    private AudioSource AS_Land;

    public ParticleSystem PS_Hit;
    public ParticleSystem PS_F1;
    public ParticleSystem PS_F2;
    public ParticleSystem PS_F3;
    /// <summary>
    /// Unlike the other effects, this one is not set in the Inspector but taken from the object's
    /// own hierarchy in Start.
    /// </summary>
    private ParticleSystem PS_F4;
    public ParticleSystem PS_F5;
    public ParticleSystem PS_F6;

    /// <summary>
    /// GameObject.Find returns null when no object has the given name, so Start throws if either
    /// camera object is absent.
    /// </summary>
    private Camera C_Character;
    private Camera C_Background;

    void Start()
    {
        // The object needs at least six AudioSources; with fewer, the indexing throws
        // IndexOutOfRangeException and the rest of Start does not run.
        AS_Punch = GetComponents<AudioSource>()[0];
        AS_Kick = GetComponents<AudioSource>()[1];
        AS_Bomb = GetComponents<AudioSource>()[2];
        AS_Lightning = GetComponents<AudioSource>()[3];
        AS_Swing = GetComponents<AudioSource>()[4];
        AS_Land = GetComponents<AudioSource>()[5];



        // Each Instantiate replaces the public prefab reference with a clone at the prefab's own
        // position and rotation, so later position changes move only the clone.
        PS_Hit = Instantiate(PS_Hit, PS_Hit.transform.position, PS_Hit.transform.rotation);
        PS_F1 = Instantiate(PS_F1, PS_F1.transform.position, PS_F1.transform.rotation);
        PS_F2 = Instantiate(PS_F2, PS_F2.transform.position, PS_F2.transform.rotation);
        PS_F3 = Instantiate(PS_F3, PS_F3.transform.position, PS_F3.transform.rotation);
        // GetComponentInChildren also searches this object itself and returns the first
        // ParticleSystem it finds, so adding another one higher in the hierarchy would change
        // which effect PS_F4 refers to.
        PS_F4 = gameObject.GetComponentInChildren<ParticleSystem>();
        PS_F5 = Instantiate(PS_F5, PS_F5.transform.position, PS_F5.transform.rotation);
        PS_F6 = Instantiate(PS_F6, PS_F6.transform.position, PS_F6.transform.rotation);

        C_Character = GameObject.Find("Main Camera").GetComponent<Camera>();
        C_Background = GameObject.Find("Camera_Background").GetComponent<Camera>();
    }
    private void Finish1_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Punch.Play();
        PS_Hit.transform.position = new Vector3(0.25f, 0.4f, 0.0f);
        PS_Hit.Play();
        // The string form of StartCoroutine passes 1 as iStrength; each call starts a new Shake
        // even while one is already running.
        StartCoroutine("Shake", 1);
    }
    private void Finish1_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F1.transform.position = new Vector3(1.3f, 0.3f, 2.0f);
        PS_F1.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish2_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F2.transform.position = new Vector3(0.4f, 0.0f, 1.6f);
        PS_F2.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish3_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Punch.Play();
        PS_Hit.transform.position = new Vector3(0.15f, 0.35f, 0.0f);
        PS_Hit.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish4_Gi()
    {
        PS_F4.Play();
    }
    private void Finish4_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Bomb.Play();
        // PS_F3 is never moved, so it plays at the position its clone took from the prefab.
        PS_F3.Play();
        // Ends the effect that Finish4_Gi started.
        PS_F4.Stop();
        StartCoroutine("Shake", 2);
    }
    private void Finish5_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F2.transform.position = new Vector3(0.4f, 0.0f, 1.6f);
        PS_F2.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish5_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F1.transform.position = new Vector3(1.0f, 0.5f, 2.0f);
        PS_F1.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish6_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_Hit.transform.position = new Vector3(0.25f, -0.25f, 0.0f);
        PS_Hit.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish6_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_Hit.transform.position = new Vector3(0.35f, 0.6f, 0.0f);
        PS_Hit.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish6_Hit3()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F1.transform.position = new Vector3(2.5f, 1.1f, 2.0f);
        PS_F1.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish7_EnemyAttack()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Lightning.Play();
        PS_F6.Play();
    }
    private void Finish7_Effect1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Swing.Play();
        // Only the position is set here; the rotation stays as the last Effect2 or Effect3 call
        // left it, so the order of the Effect calls changes the direction of this burst.
        PS_F5.transform.position = new Vector3(-2.5f, -0.3f, 0.0f);
        PS_F5.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish7_Effect2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Swing.Play();
        PS_F5.transform.position = new Vector3(2.5f, 0.0f, 0.0f);
        // Turns the burst -90 degrees about Y; Effect3 uses +90 for the mirrored side.
        PS_F5.transform.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
        PS_F5.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish7_Effect3()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Swing.Play();
        PS_F5.transform.position = new Vector3(-2.5f, 0.3f, 0.0f);
        PS_F5.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        PS_F5.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish7_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish9_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Punch.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish9_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_Hit.transform.position = new Vector3(0.55f, -0.48f, 0.0f);
        PS_Hit.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish9_Hit3()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F1.transform.position = new Vector3(0.45f, 0.9f, 2.0f);
        PS_F1.Play();
        StartCoroutine("Shake", 2);
    }
    private void Finish10_Hit1()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Punch.Play();
        PS_Hit.transform.position = new Vector3(0.1f, 0.4f, 0.0f);
        PS_Hit.Play();
        StartCoroutine("Shake", 1);
    }
    private void Finish10_Hit2()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Kick.Play();
        PS_F1.transform.position = new Vector3(0.9f, 0.75f, 2.0f);
        PS_F1.Play();
        StartCoroutine("Shake", 2);
    }
    private void Land()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Land.Play();
    }
    /// <summary>
    /// Each frame widens the character camera by 1 and the background camera by 0.5 until they
    /// reach 56 and 46; from a base of 36 both need 20 frames (20 / 1 and 10 / 0.5), so they arrive
    /// together.
    /// </summary>
    private IEnumerator ZoomOut()
    {
        while (C_Character.fieldOfView < 56.0f || C_Background.fieldOfView < 46.0f)
        {
            
            // Clamps a camera already at or past its target so the loop can keep stepping the
            // other one.
            if (C_Character.fieldOfView >= 56.0f)
                C_Character.fieldOfView = 56.0f;
            else
                C_Character.fieldOfView = C_Character.fieldOfView + 1.0f;

            if (C_Background.fieldOfView >= 46.0f)
                C_Background.fieldOfView = 46.0f;
            else
                C_Background.fieldOfView = C_Background.fieldOfView + 0.5f;

            yield return new WaitForEndOfFrame();
        }
        // Sets the exact targets after the loop, since a start value off the step grid can end one
        // step past its target.
        C_Character.fieldOfView = 56.0f;
        C_Background.fieldOfView = 46.0f;

    }
    /// <summary>
    /// Reverse of ZoomOut, stepping by 1 and 0.5 per frame down to 36; from 56 and 46 this again
    /// takes 20 frames. Running it while ZoomOut is active makes the two fight over the field of
    /// view.
    /// </summary>
    private IEnumerator ZoomBase()
    {
        while (C_Character.fieldOfView > 36.0f || C_Background.fieldOfView > 36.0f)
        {
            if (C_Character.fieldOfView <= 36.0f)
                C_Character.fieldOfView = 36.0f;
            else
                C_Character.fieldOfView = C_Character.fieldOfView - 1.0f;

            if (C_Background.fieldOfView <= 36.0f)
                C_Background.fieldOfView = 36.0f;
            else
                C_Background.fieldOfView = C_Background.fieldOfView - 0.5f;

            yield return new WaitForEndOfFrame();
        }
        C_Character.fieldOfView = 36.0f;
        C_Background.fieldOfView = 36.0f;
    }
    /// <summary>
    /// Jitters the background camera's x by a random 0 to iStrength units each frame for about 0.3
    /// seconds; strength 2 puts x anywhere from 1000 to 1002.
    /// </summary>
    private IEnumerator Shake(int iStrength)
    {
        float fElapsed = 0.0f;
        float fDuration = 0.3f;
        // The rest position is fixed here rather than read from the camera, so the camera ends at
        // (1000, 0, -2.8) wherever it stood before.
        Vector3 V_Background = new Vector3(1000.0f, 0.0f, -2.8f);

        while (fElapsed < fDuration)
        {
            // Time is added before the next check, so the loop runs until the summed frame times
            // reach 0.3 s, about 18 frames at 60 fps.
            fElapsed += Time.deltaTime;
            float x = Random.value * iStrength;
            C_Background.transform.position = new Vector3(1000.0f + x, V_Background.y, V_Background.z);
            yield return null;
        }
        // When shakes overlap, the first to finish snaps the camera back while the later ones keep
        // jittering it until they end.
        C_Background.transform.position = V_Background;
    }
}
