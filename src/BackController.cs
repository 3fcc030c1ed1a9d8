using UnityEngine;

public class BackController : MonoBehaviour {
    private GameManager gmgr;
	// Use this for initialization
	void Start () {
        // Needs an object tagged GameController with a GameManager, else this throws.
        gmgr = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision coll) {
        print("Pepus");
    }
}
