/*
 * Moves the game from Approach to CheckHold when a body carrying BasicEnemy collides with this
 * object; other collisions or phases change nothing.
 */
using UnityEngine;
using DG.Tweening;

public class DetectGood : MonoBehaviour {
    private GameManager gmgr;
	// Use this for initialization
	void Start () {
        gmgr = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision coll)
    {
        if(gmgr.Phase == GameManager.GamePhase.Approach)
        {
            BasicEnemy be = coll.gameObject.GetComponent<BasicEnemy>();
            if (be != null)
            {
                gmgr.Phase = GameManager.GamePhase.CheckHold;
            }
        }
    }
}
