/*
 * A physics-driven opponent hand whose behaviour follows the GameManager phase. In Approach it is
 * launched once along its parent's forward direction. Any collision stops it and records which
 * finger-tagged objects it touches, and hitting a "Back" object during Approach ends the game.
 * After SetTargetToFixedJoint joins it to another body, in ShakeIt it pushes with a cycling list
 * of forces and sums their positive and negative components separately, which GameManager reads to
 * score. Start must run before Update and the collision handlers, since both use gmgr and rb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BasicEnemy : MonoBehaviour {
    [SerializeField]
    private float timeToChangeBehaviour = 1;
    /// <summary>
    /// Each finger flag is set when a collision with that tag begins and cleared when it ends, so
    /// together they mirror the fingers currently in contact.
    /// </summary>
    private bool indiceTouch;
    private bool corazonTouch;
    private bool anularTouch;
    private bool pulgarTouch;
    private bool meniqueTouch;
    private float initialTimeToChangeBehaviour = 1;
    [SerializeField]
    private float speed = 0.4f;
    [SerializeField]
    public float bamboleo = 0.5f;
    /// <summary>
    /// Forces applied in turn during ShakeIt, each for its timeToChange seconds;
    /// SetTargetToFixedJoint reads element 0, so the array needs at least one entry.
    /// </summary>
    [SerializeField]
    private behaviourStruct[] behavioursShake;

    [SerializeField]
    private float timeToChangeShake = 1;

    private Rigidbody rb;
    private FixedJoint fixedJoint;
    private float timer;
    private float initialBamboleo;
    private Vector3 acumulativeForce;
    private Vector3 negativeAcumulativeForce;
    private Vector3 directionShake;
    private GameManager gmgr;
    private bool launched;
    public float lerpSmooth;
    private float timerShake;
    private bool colision;
    private int indexBehaviour;
    // Use this for initialization
    void Start () {
        gmgr = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody>();
        initialBamboleo = bamboleo;
        acumulativeForce = Vector3.zero;
        negativeAcumulativeForce = Vector3.zero;
        directionShake = new Vector3(0, 1, 0);
    }

    public void SetTargetToFixedJoint(Rigidbody rb)
    {
        fixedJoint = gameObject.AddComponent<FixedJoint>();
        fixedJoint.enableCollision = true;
        fixedJoint.connectedBody = rb;
        // The starting shake direction comes from the first behaviour.
        directionShake = behavioursShake[0].velocity;
    }

    // Update is called once per frame
    void Update () {
        if (gmgr.Phase == GameManager.GamePhase.Approach)
        {
            Launch();
            if(!colision)
            {
                timer += Time.deltaTime;
                // These are drawn again every frame until the first collision, e.g. with
                // initialBamboleo 0.5 bamboleo falls anywhere in 0.1667 to 0.5.
                timeToChangeBehaviour = Random.Range(initialTimeToChangeBehaviour / 10, initialTimeToChangeBehaviour);
                bamboleo = Random.Range(initialBamboleo / 3, initialBamboleo);
                if (timer > timeToChangeBehaviour)
                {
                    timer = 0;
                    int index = Random.Range(0, 8);
                }
            }

        }
        else if(gmgr.Phase == GameManager.GamePhase.ShakeIt)
        {
            timerShake += Time.deltaTime;
            // When the current behaviour's time runs out, the index advances and wraps to 0 past
            // the last entry.
            if(timerShake > behavioursShake[indexBehaviour].timeToChange)
            {
                timerShake = 0;
                indexBehaviour++;
                if(indexBehaviour >= behavioursShake.Length)
                {
                    indexBehaviour = 0;
                }
                // Velocity is cleared on each switch so the next force starts from rest instead of
                // adding to the old motion.
                rb.velocity = Vector3.zero;
            }
            rb.AddForce(behavioursShake[indexBehaviour].velocity);
            // The force is split by sign per axis: components below zero go to vectorNeg and the
            // rest to vectorPos, e.g. (2,-3,0) gives vectorPos (2,0,0) and vectorNeg (0,-3,0).
            Vector3 vectorPos = behavioursShake[indexBehaviour].velocity;
            Vector3 vectorNeg = behavioursShake[indexBehaviour].velocity;
            if (behavioursShake[indexBehaviour].velocity.x < 0)
            {
                vectorPos = new Vector3(0, vectorPos.y, vectorPos.z);
            }else
            {
                vectorNeg = new Vector3(0, vectorNeg.y, vectorNeg.z);
            }

            if (behavioursShake[indexBehaviour].velocity.y < 0)
            {
                vectorPos = new Vector3(vectorPos.x, 0, vectorPos.z);
            }
            else
            {
                vectorNeg = new Vector3(vectorNeg.x, 0, vectorNeg.z);
            }

            if (behavioursShake[indexBehaviour].velocity.z < 0)
            {
                vectorPos = new Vector3(vectorPos.x, vectorPos.y, 0);
            }
            else
            {
                vectorNeg = new Vector3(vectorNeg.x, vectorNeg.y, 0);
            }
            acumulativeForce += vectorPos;
            negativeAcumulativeForce += vectorNeg;
        }
	}

    void OnCollisionEnter(Collision coll)
    {
        print(coll.gameObject.tag);
        // Reaching a "Back" object while still approaching ends the game at once through
        // GameManager.
        if(gmgr.Phase == GameManager.GamePhase.Approach && coll.gameObject.tag == "Back")
        {
            gmgr.SetGamePhaseEnd();
            print("Pepis");
        }
        // Any collision, in any phase, stops the random behaviour updates and halts the body.
        colision = true;
        print("paro");

        rb.velocity = Vector3.zero;
        if (coll.gameObject.tag == "Pulgar")
        {
            pulgarTouch = true;
        }
        if (coll.gameObject.tag == "Indice")
        {
            indiceTouch = true;
        }
        if (coll.gameObject.tag == "Corazon")
        {
            corazonTouch = true;
        }
        if (coll.gameObject.tag == "Menique")
        {
            meniqueTouch = true;
        }
        if (coll.gameObject.tag == "Anular")
        {
            anularTouch = true;
        }
    }

    /// <summary>
    /// Returns how many of the five finger flags are set, from 0 to 5; GameManager uses it to grade
    /// the grip.
    /// </summary>
    public int ShowFingersInTouch()
    {
        int counter = 0;
        if (indiceTouch) counter++;
        if (corazonTouch) counter++;
        if (pulgarTouch) counter++;
        if (meniqueTouch) counter++;
        if (anularTouch) counter++;
        return counter;
    }

    private void Launch()
    {
        // The flag makes the launch happen once even though Update calls this every Approach
        // frame; the object needs a parent transform.
        if(!launched)
        {
            Vector3 dir = transform.parent.forward;
            rb.velocity = dir.normalized * speed;
            print("HOLIS");
            launched = true;
        }
    }

    /// <summary>
    /// Moves the velocity toward target with fraction elapsedTime / lerpSmooth, once per frame,
    /// stopping when time runs out or the phase leaves Approach; a zero lerpSmooth sets the
    /// velocity directly and avoids dividing by zero.
    /// </summary>
    IEnumerator LerpVelocity(Vector3 target)
    {
        if(lerpSmooth != 0)
        {
            float elapsedTime = 0;
            while (elapsedTime < lerpSmooth && gmgr.Phase == GameManager.GamePhase.Approach)
            {
                rb.velocity = Vector3.Lerp(rb.velocity, target, elapsedTime / lerpSmooth);
                elapsedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }else
        {
            rb.velocity = target;
        }
    }

    public Rigidbody Rb
    {
        get { return rb; }
    }

    public Vector3 AcumulativeForce
    {
        get { return acumulativeForce; }
    }

    public Vector3 NegativeAcumulativeForce
    {
        get { return negativeAcumulativeForce; }
    }
    void OnCollisionExit(Collision coll)
    {
        if (coll.gameObject.tag == "Pulgar")
        {
            pulgarTouch = false;
        }
        if (coll.gameObject.tag == "Indice")
        {
            indiceTouch = false;
        }
        if (coll.gameObject.tag == "Corazon")
        {
            corazonTouch = false;
        }
        if (coll.gameObject.tag == "Menique")
        {
            meniqueTouch = false;
        }
        if (coll.gameObject.tag == "Anular")
        {
            anularTouch = false;
        }
    }

    [System.Serializable]
    public struct behaviourStruct
    {
        public float timeToChange;

        public Vector3 velocity;
    }
}
