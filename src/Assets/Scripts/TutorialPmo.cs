/*
 * Plays the tutorial player character's legacy Animation clips, chosen by an integer code. Codes 1
 * to 7 are skipped while the finish, died or change clip is playing, so those clips run to their
 * end. Walk and change cross-fade with no guard. Codes 9 and 10 return to idle after a 0.4 s or
 * 0.2 s delay through the IdleAnimation coroutine, which checks the same three clips again once
 * the delay ends. The punch and kick AudioSources are taken by their component order.
 */
using UnityEngine;
using System.Collections;

public class TutorialPmo : MonoBehaviour
{
	private TutorialController	TC;
	private Animation			A_PMO;
	private AudioSource			AS_Punch;
	private AudioSource			AS_Kick;
	
	private string				sWalk			= "p_walk";
	private string				sIdle			= "p_idle";
	private string				sPunch1			= "p_punch1";
	private string				sPunch2			= "p_punch2";
	private string				sKick1			= "p_kick1";
	private string				sKick2			= "p_kick2";
	private string				sAttackMiss		= "p_attackmiss";
	private string				sDamaged		= "p_damaged";
	private string				sDied			= "p_died";
	private string				sChange			= "p_change";
	private string				sFinish			= "p_f1";
	
	void Start()
	{
		A_PMO = this.gameObject.GetComponent<Animation>();
		TC = GameObject.Find("TutorialController").GetComponent<TutorialController>();
		// The first AudioSource on the object is used as punch and the second as kick, so at least
		// two must be attached or the indexing throws.
		AS_Punch = this.GetComponents<AudioSource>()[0];
		AS_Kick = this.GetComponents<AudioSource>()[1];
	}
	
	/// <summary>
	/// Codes: 0 walk, 1 idle, 2 and 3 punches, 4 and 5 kicks, 6 missed attack, 7 damaged, 8 change,
	/// 9 and 10 delayed idle; other values do nothing.
	/// </summary>
	public void Animation(int iFlag)
	{
		switch(iFlag)
		{
		case 0:
			A_PMO.CrossFade(sWalk);
			break;
		case 1:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.CrossFade(sIdle);
			break;
		case 2:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sPunch1);
			break;
		case 3:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sPunch2);
			break;
		case 4:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sKick1);
			break;
		case 5:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sKick2);
			break;
		case 6:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sAttackMiss);
			break;
		case 7:
			if((A_PMO.IsPlaying(sFinish)==false)&&
			   (A_PMO.IsPlaying(sDied)==false)&&
			   (A_PMO.IsPlaying(sChange)==false))
				A_PMO.Play(sDamaged);
			break;
		case 8:
			// Change has no guard, so it can interrupt even the finish or died clip.
			A_PMO.CrossFade(sChange);
			break;
		case 9:
			// Every call starts another coroutine, so repeated calls queue several delayed returns
			// to idle.
			StartCoroutine("IdleAnimation", 0);
			break;
		case 10:
			StartCoroutine("IdleAnimation", 1);
			break;
		}
	}
	
	IEnumerator IdleAnimation(int iFlag)
	{
		// Flag 0 waits 0.4 s; any other value waits 0.2 s.
		if(iFlag==0)
			yield return new WaitForSeconds(0.4f);
		else
			yield return new WaitForSeconds(0.2f);
		// Checked again after the wait, because a finish, died or change clip may have started
		// during the delay.
		if((A_PMO.IsPlaying(sFinish)==false)&&
		   (A_PMO.IsPlaying(sDied)==false)&&
		   (A_PMO.IsPlaying(sChange)==false))
			A_PMO.CrossFade(sIdle);
	}
}
