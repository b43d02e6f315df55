/*
 * Slides an enemy attack sprite left each frame from x 120 until x passes -110, then calls
 * GC.EnemyAttack and deactivates the object. The step is 0.8 plus 0.1 times GC.GetEnemy(), held at
 * 1.7 when the stage is cleared or the sum exceeds it. At four x bands it swaps sprite and scale
 * and reports a stage to GC.SetEnemyAttack, so SetAttackState must run before x drops below 5.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttack : MonoBehaviour
{

    private int iAttack;
    private int iAttackIndex;
    private GameController GC;
    private Sprite[] Spr_Images;
    private float fAttackSpeed = 0.8f;

    private void OnEnable()
    {
        Spr_Images = Resources.LoadAll<Sprite>("Images/UI/UI");

        GC = GameObject.Find("GameController").GetComponent<GameController>();
        // Example: GetEnemy() of 3 gives 1.1 per frame, so the 230-unit path takes about 210
        // frames.
        fAttackSpeed = 0.8f + GC.GetEnemy() * 0.1f;

        if (Singleton.instance.GetStageClear() || fAttackSpeed > 1.7f)
            fAttackSpeed = 1.7f;
        StartCoroutine("Attack");
    }
    public void SetAttackState(int iFlag, int iIndex)
    {
        iAttack = iFlag;
        iAttackIndex = iIndex;
        gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[iAttack == 0 ? 42 : iAttack == 1 ? 24 : 2];
    }
    private IEnumerator Attack()
    {
        Vector3 V_Position = new Vector3(120.0f, 1000.0f, 90.0f);
        transform.localScale = new Vector3(15.0f, 15.0f, 0.0f);

        int iStatus = 0;

        while (V_Position.x > -110.0f)
        {
            transform.localPosition = V_Position;
            V_Position.x = V_Position.x - fAttackSpeed;

            // iStatus lets each band fire once and in order; a step of at most 1.7 is narrower
            // than any band, so none is skipped.
            if (V_Position.x >= 0.0f && V_Position.x < 5.0f && iStatus == 0)
                SetStatus(ref iStatus, 0, 20.0f, 1);
            else if (V_Position.x >= -5.0f && V_Position.x < 0.0f && iStatus == 1)
                SetStatus(ref iStatus, 1, 20.0f, 2);
            else if (V_Position.x >= -15.0f && V_Position.x < -5.0f && iStatus == 2)
                SetStatus(ref iStatus, 0, 20.0f, 1);
            else if (V_Position.x < -15.0f && iStatus == 3)
                SetStatus(ref iStatus, 2, 15.0f, 0);
            yield return new WaitForEndOfFrame();
        }
        GC.EnemyAttack();
        gameObject.SetActive(false);
    }
    private void SetStatus(ref int iStatus, int iSprite, float fScale, int iCheck)
    {
        // An iAttack other than 0 or 1 keeps its sprite here but is still rescaled and reported.
        if (iAttack == 0)
            gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[42 + iSprite];
        else if (iAttack == 1)
            gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[24 + iSprite];
        gameObject.transform.localScale = new Vector3(fScale, fScale, 0.0f);
        GC.SetEnemyAttack(iAttackIndex, iCheck);
        iStatus++;
    }
}
