/*
 * Plays the sound and particle effects for a running step and an attack step, and shakes the
 * background camera on the attack. Start binds AudioSources at indices 1 and 2, clones both
 * particle prefabs and finds the background camera by name, and both steps rely on those fields.
 */
using System.Collections;
using UnityEngine;

public class FinishPM : MonoBehaviour
{
    private AudioSource AS_Bomb;
    private AudioSource AS_Run;

    public ParticleSystem PS_Explosion;
    public ParticleSystem PS_Foot;

    private Camera C_Background;

    private void Start()
    {
        // Index 0 is not bound here, but the object still needs at least three AudioSources.
        AS_Bomb = GetComponents<AudioSource>()[1];
        AS_Run = GetComponents<AudioSource>()[2];

        PS_Explosion = Instantiate(PS_Explosion, PS_Explosion.transform.position, PS_Explosion.transform.rotation);
        PS_Foot = Instantiate(PS_Foot, PS_Foot.transform.position, PS_Foot.transform.rotation);

        C_Background = GameObject.Find("Camera_Background").GetComponent<Camera>();
    }
    private void PMRun()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Run.Play();
        PS_Foot.Play();
    }
    private void PMAttack()
    {
        if (Singleton.instance.GetSound() == SOUND.ON)
            AS_Bomb.Play();
        PS_Explosion.Play();
        StartCoroutine("Shake", 2);
    }
    /// <summary>
    /// Same 0.3-second jitter as in Finish, ending with the camera at the fixed position (1000, 0,
    /// -2.8).
    /// </summary>
    private IEnumerator Shake(int iStrength)
    {
        float fElapsed = 0.0f;
        float fDuration = 0.3f;
        Vector3 V_Background = new Vector3(1000.0f, 0.0f, -2.8f);

        while (fElapsed < fDuration)
        {
            fElapsed += Time.deltaTime;
            float x = Random.value * iStrength;
            C_Background.transform.position = new Vector3(1000.0f + x, V_Background.y, V_Background.z);
            yield return null;
        }

        C_Background.transform.position = V_Background;
    }
}
