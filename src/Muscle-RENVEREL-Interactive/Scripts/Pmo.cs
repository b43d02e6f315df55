/*
 * Drives a character's Animation component through named clips on behalf of the GameController
 * found in the scene. Start caches the Animation, the controller and two AudioSources, then starts
 * the walk clip. Callers choose a clip by number through Animation, and most numbers are ignored
 * while the finish, died or change clip plays, so those are not cut short. SetEnemy picks the
 * finish clip from the controller's enemy index. FinishPMO and Died run coroutines that wait for
 * their clip to end, pause one second, then call back into the controller.
 */
using UnityEngine;
using System.Collections;

public class Pmo : MonoBehaviour
{
	// 애니메이션의 상태를 제어하기 위한 선언
	Animation A_PMO;
	// Game Controller 접근
	GameController GC;
	// Sound
	AudioSource AS_Punch;
	AudioSource AS_Kick;

	// Animation Clip의 이름 선언
	string sWalk = "p_walk";
	string sIdle = "p_idle";
	string sPunch1 = "p_punch1";
	string sPunch2 = "p_punch2";
	string sKick1 = "p_kick1";
	string sKick2 = "p_kick2";
	string sAttackMiss = "p_attackmiss";
	string sDamaged = "p_damaged";
	string sDied = "p_died";
	string sChange = "p_change";
	string sFinish = "p_f1";

	void Start()
	{
		// 자신과 같이 초기화를 시켜주기 위해 Animation의 인식을 시켜준다
		A_PMO = gameObject.GetComponent<Animation>();

		// Game Controller의 접근을 위해
		GC = GameObject.Find("GameController").GetComponent<GameController>();

		// Sound
		AS_Punch = GetComponents<AudioSource>()[0];
		// Needs at least two AudioSource components on this object; the first in component order
		// is taken as the punch sound and the second as the kick sound.
		AS_Kick = GetComponents<AudioSource>()[1];
		
		A_PMO.CrossFade(sWalk);
	}

	public void SetEnemy()
	{
		int iFlag = GC.GetEnemy();

		// Enemy indexes map to finish clips out of numeric order, e.g. 1 gives p_f3 and 2 gives
		// p_f2; any index outside 0 to 9 keeps the previous clip, initially p_f1.
		switch(iFlag)
		{
			case 0 : 
			sFinish = "p_f1";
			break;
		
			case 1 : 
			sFinish = "p_f3";
			break;

			case 2 : 
			sFinish = "p_f2";
			break;

			case 3 : 
			sFinish = "p_f4";
			break;

			case 4 : 
			sFinish = "p_f5";
			break;

			case 5 : 
			sFinish = "p_f7";
			break;

			case 6 : 
			sFinish = "p_f9";
			break;

			case 7 : 
			sFinish = "p_f6";
			break;

			case 8 : 
			sFinish = "p_f10";
			break;

			case 9 : 
			sFinish = "p_f8";
			break;
		}
	}

	/// <summary>
	/// 애니메이션을 제어해 준다.
	/// </summary>
	/// <param name="iFlag"> 선언 번호에 해당하는 번호를 입력 </param>
	public void Animation(int iFlag)
	{
		// Cases 0 and 8 skip the guard, so walk or change can replace a finish or death clip;
		// numbers outside 0 to 10 do nothing.
		switch(iFlag)
		{
			case 0 :
				A_PMO.CrossFade(sWalk);
				break;
			
			case 1 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.CrossFade(sIdle);
				}
				break;
				
			case 2 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sPunch1);
				}
				break;

			case 3 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sPunch2);
				}
				break;

			case 4 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sKick1);
				}
				break;

			case 5 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sKick2);
				}
				break;

			case 6 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sAttackMiss);
				}
				break;

			case 7 :
				if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
				{
					A_PMO.Play(sDamaged);
				}
				break;

			case 8 :
				A_PMO.CrossFade(sChange);
				break;
			
			case 9 :
				// Started by name so one argument can be passed: 9 waits 0.4 seconds and 10 waits
				// 0.2 seconds before returning to idle.
				StartCoroutine("IdleAnimation",0);
				break;
			
			case 10 :
				StartCoroutine("IdleAnimation",1);
				break;
		}
    }

	IEnumerator IdleAnimation(int iFlag)
	{
		// Kick을 지연효과를 주기 위해 사용
		if(iFlag == 0)
		{
			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		// Checked again after the delay because a finish, death or change clip may have started
		// meanwhile.
		if(!(A_PMO.IsPlaying(sFinish) || A_PMO.IsPlaying(sDied)
				|| A_PMO.IsPlaying(sChange)))
		{
			A_PMO.CrossFade(sIdle);
		}
	}

	public void FinishPMO()
	{
		StartCoroutine("FinishAnimation");
	}

	IEnumerator FinishAnimation()
	{
		// Animation
		A_PMO.CrossFade(sFinish);
		while(A_PMO.IsPlaying(sFinish))
		{
			yield return new WaitForEndOfFrame();
		}

		// Idle 상태로 돌아감
		GetComponent<Animation>().CrossFade(sIdle);

		// 돌아서 다시 CHANGE
		yield return new WaitForSeconds(1.0f);
		// Control is only handed back when the controller reports ready; otherwise the character
		// stays idle.
		if(GC.GetMuscleReady())
		{
			GC.ChangeAfterFinish();
		}
	}

	public void Died()
	{
		StartCoroutine("DiedAnimation");
	}

	IEnumerator DiedAnimation()
	{
		// Animation
		A_PMO.CrossFade(sDied);
		while(A_PMO.IsPlaying(sDied))
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(1.0f);
		GC.AfterDied();
	}
}
