using UnityEngine;
using System.Collections;

public class Pm : MonoBehaviour
{
	// 애니메이션의 상태를 제어하기 위한 선언
	Animation A_PM;
	// Game Controller 접근
	GameController GC;
	// Sound
	AudioSource AS_Change;

	// Animation Clip의 이름 선언
	string sRun = "run";
	string sIdle = "idle";
	string sChange = "change";

	void Start()
	{
		// 자신과 같이 초기화를 시켜주기 위해 Animation의 인식을 시켜준다
		A_PM = gameObject.GetComponent<Animation>();

		// Game Controller의 접근을 위해
		GC = GameObject.Find("GameController").GetComponent<GameController>();

		// Sound
		AS_Change = GetComponents<AudioSource>()[0];
	}

	/// <summary>
	/// 애니메이션을 제어해 준다.
	/// </summary>
	/// <param name="iFlag"> 선언 번호에 해당하는 번호를 입력 </param>
	public void Animation(int iFlag)
	{
		// Flags outside 0 to 4 match no case and do nothing.
		switch(iFlag)
		{
			case 0 :
				A_PM.CrossFade(sRun);
				break;
			
			case 1 :
				A_PM.CrossFade(sIdle);
				break;
				
			case 2 :
				A_PM.CrossFade(sChange);
				break;

			case 3 :
				// Passing 0 means no hit effect is shown; only FinishAnimation passes 1, for the
				// last blow.
				StartCoroutine("AttackPunch",0);
				break;

			case 4 :
				StartCoroutine("AttackKick",0);
				break;
		}
    }

	IEnumerator AttackPunch(int iFlag)
	{
		// Integer Random.Range excludes the maximum, so iIndex is 0, 1 or 2 and sAttack is always
		// set.
		int iIndex =  Random.Range(0,3);
		string sAttack = string.Empty;

		switch(iIndex)
		{
			case 0 :
			sAttack = "attack01"; // 왼손 잽
			break;

			case 1 :
			sAttack = "attack03"; // 오른손 어퍼컷
			break;

			case 2 :
			sAttack = "attack04"; // 왼손 어퍼컷
			break;
		};

		A_PM.CrossFade(sAttack);

		// The attack flag in GC is cleared only after the chosen clip stops playing.
		while(A_PM.IsPlaying(sAttack))
		{
			yield return new WaitForEndOfFrame();
		}
		GC.SetPMAttack(false);

		if(iFlag == 1)
			GC.ShowPMEffect();
	}

	IEnumerator AttackKick(int iFlag)
	{
		int iIndex =  Random.Range(0,3);
		string sAttack = string.Empty;

		switch(iIndex)
		{
			case 0 :
			sAttack = "attack02"; // 왼발 돌려차기
			break;

			case 1 :
			sAttack = "attack05";  // 오른발 왼발 돌려차기
			break;

			case 2 :
			sAttack = "attack06"; // 오른발 돌려차기
			break;
		}

		A_PM.CrossFade(sAttack);

		while(A_PM.IsPlaying(sAttack))
		{
			yield return new WaitForEndOfFrame();
		}
		GC.SetPMAttack(false);

		if(iFlag == 1)
			GC.ShowPMEffect();
	}

	public void FinishPM(int iFlag)
	{
	    // Coroutines are started by name, so renaming these methods breaks the call without a
	    // compile error.
	    StartCoroutine("FinishAnimation",iFlag);
	}

	IEnumerator FinishAnimation(int iFlag)
	{
		// 몬스터에게 하는 마지막 공격이라는 구분선
		if(iFlag == 0)
		{
		    StartCoroutine("AttackPunch",1);
		}
		else
		{
		    StartCoroutine("AttackKick",1);
		}

		// Idle 상태로 돌아감
		yield return new WaitForSeconds(1.0f);
		// This runs one second after the attack starts, whether or not the attack clip has ended.
		GetComponent<Animation>().CrossFade(sIdle);

		yield return new WaitForSeconds(1.0f);
	}
}
