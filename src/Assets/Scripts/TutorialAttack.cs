/*
 * Animates one incoming tutorial attack marker that slides along local x from 120 to -110. It
 * reports phases to the TutorialController as it crosses x 0. OnEnable loads the UI sprites, sets
 * the speed and starts Attack, while SetAttackState picks the attack kind and the index passed
 * back with each report. Attack calls TC.SetEnemyAttack with 1, 2, 1 and 0 in turn, then calls
 * TC.Tutorial_Attack() and disables the object.
 */
using UnityEngine;
using System.Collections;

public class TutorialAttack : MonoBehaviour
{
  
    private int iAttack;
    private int iAttackIndex;
    private TutorialController TC;
    private Sprite[] Spr_Images;
    /// <summary>
    /// Local units moved per frame; OnEnable sets 1.2, or 1.7 once the stage has been cleared.
    /// </summary>
    private float fAttackSpeed = 0.8f;
    
    private void OnEnable()
    {
        // SetAttackState indexes this array, so it needs the object to have been enabled first.
        Spr_Images = Resources.LoadAll<Sprite>("Images/UI/UI");

        TC = GameObject.Find("TutorialController").GetComponent<TutorialController>();
        fAttackSpeed = 1.2f;

        if (Singleton.instance.GetStageClear() || fAttackSpeed > 1.7f)
            fAttackSpeed = 1.7f;
        StartCoroutine("Attack");
    }
    /// <summary>
    /// iFlag 0 or 1 picks a sprite pair that Attack swaps; any other value sets one sprite that
    /// Attack leaves alone. iIndex goes unchanged into every report.
    /// </summary>
    public void SetAttackState(int iFlag, int iIndex)
    {
        iAttack = iFlag;
        iAttackIndex = iIndex;
        if (iAttack == 0)
            gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[42];
        else if (iAttack == 1)
            gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[24];
        else
            gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[2];
    }
    private IEnumerator Attack()
    {
        // At 1.2 per frame the marker drops below x 5 after about 96 frames and leaves the loop
        // after about 192.
        Vector3 V_Position = new Vector3(120.0f, 1000.0f, 90.0f);
        transform.localScale = new Vector3(15.0f, 15.0f, 0.0f);

        // Each window fires only when iStatus matches, so the four reports happen once and in
        // order. Windows are at least 5 wide, so steps up to 5 land in each one.
        int iStatus = 0;

        while(V_Position.x > -110.0f)
        {
            transform.localPosition = V_Position;
            V_Position.x = V_Position.x - fAttackSpeed;

            if(V_Position.x >= 0.0f && V_Position.x < 5.0f && iStatus == 0)
            {
                if (iAttack == 0)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[42];
                else if (iAttack == 1)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[24];
                gameObject.transform.localScale = new Vector3(20.0f, 20.0f, 0.0f);
                TC.SetEnemyAttack(iAttackIndex, 1);
                iStatus++;
            }
            else if (V_Position.x >= -5.0f && V_Position.x < 0.0f && iStatus == 1)
            {
                if (iAttack == 0)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[43];
                else if (iAttack == 1)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[25];
                gameObject.transform.localScale = new Vector3(20.0f, 20.0f, 0.0f);
                TC.SetEnemyAttack(iAttackIndex, 2);
                iStatus++;
            }
            else if (V_Position.x >= -15.0f && V_Position.x < -5.0f && iStatus == 2)
            {
                if (iAttack == 0)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[42];
                else if (iAttack == 1)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[24];
                gameObject.transform.localScale = new Vector3(20.0f, 20.0f, 0.0f);
                TC.SetEnemyAttack(iAttackIndex, 1);
                iStatus++;
            }
            else if (V_Position.x < -15.0f && iStatus == 3)
            {
                if (iAttack == 0)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[44];
                else if (iAttack == 1)
                    gameObject.GetComponent<SpriteRenderer>().sprite = Spr_Images[26];
                gameObject.transform.localScale = new Vector3(15.0f, 15.0f, 0.0f);
                TC.SetEnemyAttack(iAttackIndex, 0);
                iStatus++;
            }
            yield return new WaitForEndOfFrame();
        }
        TC.Tutorial_Attack();
        gameObject.SetActive(false);
    }
}
