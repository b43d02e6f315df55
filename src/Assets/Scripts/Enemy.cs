/*
 * Drives one enemy model through a fight round. On each enable it picks an animation clip set from
 * the game controller's enemy index. It then walks the model in from the right and hands control
 * back once the model is close enough. Walk moves the object left each frame until it passes a
 * stopping distance for that enemy, then switches to idle and calls GC.PlayerState(1). Animation
 * maps a numeric flag to a clip, and FinishEnemy plays one of the two finishing clips. The round
 * then ends either through GC.AfterClear() or by starting the next game and disabling this object.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

    
    /// <summary>
    /// Movement phase: 0 while Walk is moving the enemy in, 1 once it has passed its stopping
    /// distance; only OnEnable resets it to 0.
    /// </summary>
    private int iEnemyState;
    /// <summary>
    /// Set from GC.GetEnemy() in OnEnable after Walk has already started; FinishAnimation uses it
    /// to choose how to wait and how to end the round.
    /// </summary>
    private int iEnemy;
    private GameController GC;
    private Animation A_Enemy;
    /// <summary>
    /// World units moved per frame in Walk, doubled while GC.GetMuscle() is true.
    /// </summary>
    private float fWalkSpeed = 0.025f;

    /// <summary>
    /// Clip names start as the e1 set; OnEnable overwrites all nine for indexes 0 to 9, and any
    /// other index keeps whatever set was last assigned.
    /// </summary>
    private string sWalk = "e1_walk";
    private string sIdle = "e1_idle";
    private string sFinish1 = "e1_f1";
    private string sFinish2 = "e1_f2";
    private string sTaunt = "e1_taunt";
    private string sAttack = "e1_attack1";
    private string sStrongAttack = "e1_attack2";
    private string sDamaged1 = "e1_damaged1";
    private string sDamaged2 = "e1_damaged2";

    /// <summary>
    /// On the first enable this runs after OnEnable, so A_Enemy is still unset during Walk's first
    /// step; that step plays no clip.
    /// </summary>
    private void Start()
    {
        A_Enemy = gameObject.GetComponent<Animation>();
    }
    private void OnEnable ()
    {
        iEnemyState = 0;
        // Looked up by object name on every enable, so an object named GameController carrying
        // that component must exist.
        GC = GameObject.Find("GameController").GetComponent<GameController>();
        // StartCoroutine runs Walk up to its first yield right here, before iEnemy and the clip
        // names below are set, so Walk reads GC.GetEnemy() itself.
        StartCoroutine("Walk");

        iEnemy = GC.GetEnemy();
        // Index order does not follow the clip prefix number: for example 1 selects the e3 clips,
        // 5 selects e7 and 9 selects e8.
        switch (iEnemy)
        {
            case 0:
                sWalk = "e1_walk";
                sIdle = "e1_idle";
                sFinish1 = "e1_f1";
                sFinish2 = "e1_f2";
                sTaunt = "e1_taunt";
                sAttack = "e1_attack1";
                sStrongAttack = "e1_attack2";
                sDamaged1 = "e1_damaged1";
                sDamaged2 = "e1_damaged2";
                break;
            case 1:
                sWalk = "e3_walk";
                sIdle = "e3_idle";
                sFinish1 = "e3_f1";
                sFinish2 = "e3_f2";
                sTaunt = "e3_taunt";
                sAttack = "e3_attack1";
                sStrongAttack = "e3_attack2";
                sDamaged1 = "e3_damaged1";
                sDamaged2 = "e3_damaged2";
                break;
            case 2:
                sWalk = "e2_walk";
                sIdle = "e2_idle";
                sFinish1 = "e2_f1";
                sFinish2 = "e2_f2";
                sTaunt = "e2_taunt";
                sAttack = "e2_attack1";
                sStrongAttack = "e2_attack2";
                sDamaged1 = "e2_damaged1";
                sDamaged2 = "e2_damaged2";
                break;
            case 3:
                sWalk = "e4_walk";
                sIdle = "e4_idle";
                sFinish1 = "e4_f1";
                sFinish2 = "e4_f2";
                sTaunt = "e4_taunt";
                sAttack = "e4_attack1";
                sStrongAttack = "e4_attack2";
                sDamaged1 = "e4_damaged1";
                sDamaged2 = "e4_damaged2";
                break;
            case 4:
                sWalk = "e5_walk";
                sIdle = "e5_idle";
                sFinish1 = "e5_f1";
                sFinish2 = "e5_f2";
                sTaunt = "e5_taunt";
                sAttack = "e5_attack1";
                sStrongAttack = "e5_attack2";
                sDamaged1 = "e5_damaged1";
                sDamaged2 = "e5_damaged2";
                break;
            case 5:
                sWalk = "e7_walk";
                sIdle = "e7_idle";
                sFinish1 = "e7_f1";
                sFinish2 = "e7_f2";
                sTaunt = "e7_taunt";
                sAttack = "e7_attack1";
                sStrongAttack = "e7_attack2";
                sDamaged1 = "e7_damaged1";
                sDamaged2 = "e7_damaged2";
                break;
            case 6:
                sWalk = "e9_walk";
                sIdle = "e9_idle";
                sFinish1 = "e9_f1";
                sFinish2 = "e9_f2";
                sTaunt = "e9_taunt";
                sAttack = "e9_attack1";
                sStrongAttack = "e9_attack2";
                sDamaged1 = "e9_damaged1";
                sDamaged2 = "e9_damaged2";
                break;
            case 7:
                sWalk = "e6_walk";
                sIdle = "e6_idle";
                sFinish1 = "e6_f1";
                sFinish2 = "e6_f2";
                sTaunt = "e6_taunt";
                sAttack = "e6_attack1";
                sStrongAttack = "e6_attack2";
                sDamaged1 = "e6_damaged1";
                sDamaged2 = "e6_damaged2";
                break;
            case 8:
                sWalk = "e10_walk";
                sIdle = "e10_idle";
                sFinish1 = "e10_f1";
                sFinish2 = "e10_f2";
                sTaunt = "e10_taunt";
                sAttack = "e10_attack1";
                sStrongAttack = "e10_attack2";
                sDamaged1 = "e10_damaged1";
                sDamaged2 = "e10_damaged2";
                break;
            case 9:
                sWalk = "e8_walk";
                sIdle = "e8_idle";
                sFinish1 = "e8_f1";
                sFinish2 = "e8_f2";
                sTaunt = "e8_taunt";
                sAttack = "e8_attack1";
                sStrongAttack = "e8_attack2";
                sDamaged1 = "e8_damaged1";
                sDamaged2 = "e8_damaged2";
                break;
        }
	}
	/// <summary>
	/// Starts the model at x 4.0 and steps it left once per frame; at 0.025 per step it takes about
	/// 145 frames to drop below the default 0.4, or about 73 with GC.GetMuscle() true.
	/// </summary>
	private IEnumerator Walk()
    {
        Vector3 V_Position = new Vector3(4.0f, -0.9f, 1.24f);
        transform.position = V_Position;

        int iEnemy = GC.GetEnemy();
        float fEnemyDistance = 0.4f;

        // Stopping distance is 0.5 for indexes 5 and 9, 0.35 for 6 and 8, otherwise 0.4; a larger
        // value stops the model sooner, at a larger x.
        if (iEnemy == 5 || iEnemy == 9)
            fEnemyDistance = 0.5f;
        if (iEnemy == 6 || iEnemy == 8)
            fEnemyDistance = 0.35f;

        bool bReady = true;

        while (iEnemyState == 0)
        {
            // Only index 4 starts its walk clip from here, once, after passing x 2.20; bReady
            // keeps it from restarting every frame.
            if (iEnemy == 4 && bReady && V_Position.x < 2.20)
            {
                bReady = false;
                Animation(0);
            }
            // The position is applied before stepping, so the model stops at the last x still at
            // or above the stopping distance.
            transform.localPosition = V_Position;
            if (GC.GetMuscle())
                V_Position.x = V_Position.x - (fWalkSpeed * 2.0f);
            else
                V_Position.x = V_Position.x - fWalkSpeed;

            if (V_Position.x < fEnemyDistance)
                iEnemyState = 1;

            yield return new WaitForEndOfFrame();
        }

        // Arrival: switch to idle and hand control to the controller with PlayerState(1); Walk
        // does not run again until the next enable.
        A_Enemy.CrossFade(sIdle);
        GC.PlayerState(1);
    }
    /// <summary>
    /// Flag 0 walk, 1 idle, 2 taunt, 3 attack, 4 strong attack, 5 and 6 the damage clips; other
    /// values do nothing. Flags 1 and 3 to 6 are ignored while sFinish1 plays so it is not cut off;
    /// only sFinish1 is checked.
    /// </summary>
    public void Animation(int iFlag)
    {
        switch (iFlag)
        {
            case 0:
                A_Enemy.CrossFade(sWalk);
                break;
            case 1:
                if (!A_Enemy.IsPlaying(sFinish1))
                    A_Enemy.CrossFade(sIdle);
                break;
            case 2:
                // Play starts the clip at once without the blend that CrossFade uses.
                A_Enemy.Play(sTaunt);
                break;
            case 3:
                if (!A_Enemy.IsPlaying(sFinish1))
                    A_Enemy.Play(sAttack);
                break;
            case 4:
                if (!A_Enemy.IsPlaying(sFinish1))
                    A_Enemy.Play(sStrongAttack);
                break;
            case 5:
                if (!A_Enemy.IsPlaying(sFinish1))
                    A_Enemy.Play(sDamaged1);
                break;
            case 6:
                if (!A_Enemy.IsPlaying(sFinish1))
                    A_Enemy.Play(sDamaged2);
                break;
        }
    }
    /// <summary>
    /// iFlag 0 plays sFinish1 and any other value plays sFinish2; the rest of the ending runs over
    /// several frames in FinishAnimation.
    /// </summary>
    public void FinishEnemy(int iFlag)
    {
        StartCoroutine("FinishAnimation", iFlag);
    }
    private IEnumerator FinishAnimation(int iFlag)
    {
        if(iFlag == 0)
        {
            A_Enemy.Play(sFinish1);
            // Indexes 3 and 7 wait a fixed 2 seconds instead of polling IsPlaying; all others wait
            // until sFinish1 stops.
            if (iEnemy == 3 || iEnemy == 7)
                yield return new WaitForSeconds(2.0f);
            else
            {
                while (A_Enemy.IsPlaying(sFinish1))
                    yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            A_Enemy.Play(sFinish2);
            while (A_Enemy.IsPlaying(sFinish2))
                yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1.0f);
        // Index 9 calls GC.AfterClear() and leaves this object active; any other index starts the
        // next game and disables this object.
        if (iEnemy == 9)
        {
            GC.AfterClear();
        }
        else
        {
            GC.StartGame();
            // Deactivating stops this object's coroutines only at their next yield, so OffShadowE
            // below still runs; a later enable restarts Walk.
            gameObject.SetActive(false);
            GC.OffShadowE();
        }
    }
}
