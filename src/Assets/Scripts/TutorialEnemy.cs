/*
 * Plays the tutorial enemy's legacy Animation clips, chosen by an integer code. Walk and taunt
 * always start. Every other code is skipped while the sFinish1 clip is playing, so that clip runs
 * to its end.
 */
using UnityEngine;

public class TutorialEnemy : MonoBehaviour
{
	private TutorialController	TC;
	private Animation			A_Enemy;
	
	private float				fWalkSpeed			= 0.025f;
	
	private string				sWalk				= "e1_walk";
	private string				sIdle				= "e1_idle";
	private string				sFinish1			= "e1_f1";
	private string				sFinish2			= "e1_f2";
	private string				sTaunt				= "e1_taunt";
	private string				sAttack				= "e1_attack1";
	private string				sStrongAttack		= "e1_attack2";
	private string				sDamaged1			= "e1_damaged1";
	private string				sDamaged2			= "e1_damaged2";
	
	void Start()
	{
		A_Enemy = this.gameObject.GetComponent<Animation>();
		TC = GameObject.Find("TutorialController").GetComponent<TutorialController>();
	}
	
	/// <summary>
	/// Codes: 0 walk, 1 idle, 2 taunt, 3 attack, 4 strong attack, 5 and 6 damaged; any other value
	/// does nothing.
	/// </summary>
	public void Animation(int iFlag)
	{
		switch(iFlag)
		{
		case 0:
			A_Enemy.CrossFade(sWalk);
			break;
		case 1:
			// CrossFade blends into idle, while the action codes below use Play, which switches
			// immediately.
			if(A_Enemy.IsPlaying(sFinish1)==false)
				A_Enemy.CrossFade(sIdle);
			break;
		case 2:
			// Taunt has no guard, so it can cut off the finishing clip.
			A_Enemy.Play(sTaunt);
			break;
		case 3:
			if(A_Enemy.IsPlaying(sFinish1)==false)
				A_Enemy.Play(sAttack);
			break;
		case 4:
			if(A_Enemy.IsPlaying(sFinish1)==false)
				A_Enemy.Play(sStrongAttack);
			break;
		case 5:
			if(A_Enemy.IsPlaying(sFinish1)==false)
				A_Enemy.Play(sDamaged1);
			break;
		case 6:
			if(A_Enemy.IsPlaying(sFinish1)==false)
				A_Enemy.Play(sDamaged2);
			break;
		}
	}
}
