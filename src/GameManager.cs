/*
 * Runs the game's phase machine and on-screen text. Start picks a random character, and after 5
 * seconds shows its phrase and enters Approach. DetectGood then sets CheckHold, which Update turns
 * into Grap with timed text and a delayed SetGamePhaseShake. That grades the grip by finger count,
 * joins the two hands with joints and schedules EndShakePhase, which scores how closely the hands'
 * summed forces match and enters Wait. Update then schedules SetGamePhaseEnd, which loads scene
 * index 2 after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public enum GamePhase{Start, Approach, CheckHold, Grap, ShakeIt, End, Wait}
    private GamePhase phase;
    [SerializeField]
    private float timeGrapPhase = 3;
    [SerializeField]
    private float timeShakePhase = 4;
    public float textTime;
    public Text screenText;
    public Text screenText2;

    [SerializeField]
    private MainCharacterController mainHand;
    [SerializeField]
    private BasicEnemy enemyHand;

    private TextManager textMan;
    private TextManager.Character actualCharacter;
    private bool onePhrase;
    private bool istexting;
    public GamePhase Phase
    {
        get { return phase; }
        set { phase = value; }
    }
    // Use this for initialization
    void Start () {
        phase = GamePhase.Start;
        textMan = GetComponent<TextManager>();
        // The integer Random.Range excludes its upper bound, so any character can be chosen; an
        // empty Characters array would throw here.
        actualCharacter = textMan.Characters[Random.Range(0, textMan.Characters.Length)] ;
        // The phase stays Start until this 5-second delayed call fires.
        DOVirtual.DelayedCall(5, () =>
        {
            screenText2.text = string.Empty;
            screenText.text = actualCharacter.appearingPhrase;
            DOVirtual.DelayedCall(2, () =>
            {
                screenText.text = string.Empty;
                screenText2.text = string.Empty;
            });
            phase = GamePhase.Approach;
        });
    }

    /// <summary>
    /// Returns the first line of the matching type, or an empty string if the character has none.
    /// </summary>
    string GetPhrase(TiposDeSaludo type)
    {
        for(int i = 0;i < actualCharacter.lines.Length;i++)
        {
            if(actualCharacter.lines[i].type == type)
            {
                return actualCharacter.lines[i].line;
            }
        }
        return string.Empty;
    }
    public void ReactToGesto(TiposDeSaludo type)
    {
        if(!istexting && !onePhrase)
        {
            // onePhrase is set here and not cleared in this class, so only the first gesture gets
            // a reply.
            onePhrase = true;
            screenText2.text = GetPhrase(type);
            istexting = true;
            DOVirtual.DelayedCall(2, () =>
            {
                screenText2.text = string.Empty;
                istexting = false;
            });
        }
    }
    // Update is called once per frame
    void Update () {
        switch(phase)
        {
            case GamePhase.Start:
                if(Input.GetKeyDown(KeyCode.Return))
                {
                }
                break;
            case GamePhase.Approach:
                break;
            case GamePhase.CheckHold:
                // CheckHold lasts a single frame because the phase moves to Grap right away, so
                // the texts and the delayed call start once; with textTime 3 the first text shows
                // for 2 s and the second appears after 1.5 s for 3 s.
                StartCoroutine(ShowText(textTime / 1.5f, "Close enough!"));
                StartCoroutine(ShowTextDelay(textTime, 1.5f, "Now shake it!"));
                phase = GamePhase.Grap;
                DOVirtual.DelayedCall(timeGrapPhase, () =>
                {
                    SetGamePhaseShake();
                });
                break;
            case GamePhase.Grap:
                break;
            case GamePhase.ShakeIt:
                break;
            case GamePhase.End:
                break;
            case GamePhase.Wait:
                // Switching to End in the same frame keeps this delayed call from being scheduled
                // again.
                DOVirtual.DelayedCall(2, () =>
                {
                    SetGamePhaseEnd();
                });
                phase = GamePhase.End;
                print("Acumulative Hand You : " + mainHand.AcumulativeForce + " : " + mainHand.NegativeAcumulativeForce);
                print("Acumulative Hand Enemy: " + enemyHand.AcumulativeForce + " : " + enemyHand.NegativeAcumulativeForce);
                break;
        }
	}

    public void SetGamePhaseEnd()
    {
        phase = GamePhase.End;
        screenText.text = "Game Over";
        DOVirtual.DelayedCall(2, () => SceneManager.LoadScene(2));
    }

    public void SetGamePhaseShake()
    {
        // The checks run in ascending order and each later match overwrites the text, e.g. 3
        // fingers ends on "Not half bad".
        if (enemyHand.ShowFingersInTouch() > 0)
        {
            screenText.text = "Not bad";
        }
        if(enemyHand.ShowFingersInTouch() <= 0)
        {
            screenText.text = "At least you tried";
        }

        if(enemyHand.ShowFingersInTouch() > 1)
        {
            screenText.text = "Almost good!";
        }

        if (enemyHand.ShowFingersInTouch() > 2)
        {
            screenText.text = "Not half bad";
        }

        if (enemyHand.ShowFingersInTouch() > 3)
        {
            screenText.text = "Good grapping!";
        }

        if (enemyHand.ShowFingersInTouch() > 4)
        {
            screenText.text = "Very good sir";
        }
        
        phase = GamePhase.ShakeIt;
        // Each hand gets a joint to the other's body, which also sets its first shake direction.
        mainHand.SetTargetToFixedJoint(enemyHand.Rb);
        enemyHand.SetTargetToFixedJoint(mainHand.Rb);
        DOVirtual.DelayedCall(timeShakePhase, () => EndShakePhase());
    }

    public void EndShakePhase()
    {
        screenText.text = "Shake over";
        phase = GamePhase.Wait;
        // Each distance is truncated to an int and subtracted from 10000, e.g. distances 120.7 and
        // 45.2 give 10000 - 120 - 45 = 9835; results below zero become 0.
        int score = 10000 - (int)Vector3.Distance(enemyHand.AcumulativeForce, mainHand.AcumulativeForce) - (int)Vector3.Distance(enemyHand.NegativeAcumulativeForce, mainHand.NegativeAcumulativeForce);
        if(score < 0)
        {
            score = 0;
        }
        screenText2.text = score.ToString();
    }

    /// <summary>
    /// Shows text on the main label and clears it after time seconds.
    /// </summary>
    IEnumerator ShowText(float time, string text)
    {
        screenText.text = text;
        yield return new WaitForSeconds(time);
        screenText.text = string.Empty;
        yield return null;
    }


    IEnumerator ShowTextDelay(float time, float delay, string text)
    {
        yield return new WaitForSeconds(delay);
        screenText2.text = text;
        yield return new WaitForSeconds(time);
        screenText2.text = string.Empty;
        yield return null;
    }
}
