/*
 * Turns arrow and digit keys into the player's hand movement and greetings, with what each arrow
 * does set by GameManager's phase. During Approach and Grap a pressed arrow moves the hand one
 * step by position. During ShakeIt it pushes the Rigidbody instead and adds up the positive and
 * negative parts of each push separately. Start looks up GameManager through the "GameController"
 * tag, so that object must exist before the first Update.
 */
using UnityEngine;

public class MainCharacterController : MonoBehaviour {
    [SerializeField]
    private float step = 0.25f;
    [SerializeField]
    private float push = 100;
    [SerializeField]
    private KeyCode[] greetingKeys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };

    private Rigidbody rb;
    private FixedJoint fixedJoint;
    private Vector3 acumulativeForce;
    private Vector3 negativeAcumulativeForce;
    private GameManager gmgr;
    // Use this for initialization
    void Start () {
        gmgr = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody>();
        acumulativeForce = Vector3.zero;
        negativeAcumulativeForce = Vector3.zero;
    }

    public void SetTargetToFixedJoint(Rigidbody rb)
    {
        // The joint ties this body to the given one; enableCollision keeps contacts between the
        // two joined bodies.
        fixedJoint = gameObject.AddComponent<FixedJoint>();
        fixedJoint.enableCollision = true;
        fixedJoint.connectedBody = rb;
    }

    // Update is called once per frame
    void Update () {
        // Each later check overrides the earlier ones, so with Up and Right down in one frame only
        // Right counts: (1, 0, 0).
        Vector3 direction = Vector3.zero;
        if (Input.GetKeyDown(KeyCode.UpArrow)) direction = new Vector3(0, 1, 0);
        if (Input.GetKeyDown(KeyCode.DownArrow)) direction = new Vector3(0, -1, 0);
        if (Input.GetKeyDown(KeyCode.LeftArrow)) direction = new Vector3(-1, 0, 0);
        if (Input.GetKeyDown(KeyCode.RightArrow)) direction = new Vector3(1, 0, 0);
        // Key i sends greeting (TiposDeSaludo)i, so greetingKeys must follow the enum's order.
        for (int i = 0; i < greetingKeys.Length; i++)
        {
            if (Input.GetKeyDown(greetingKeys[i]))
            {
                gmgr.ReactToGesto((TiposDeSaludo)i);
            }
        }

        if (gmgr.Phase == GameManager.GamePhase.Approach || gmgr.Phase == GameManager.GamePhase.Grap)
        {
            // With step 0.25, four Right presses move the hand from x = 0 to x = 1.
            transform.localPosition += direction * step;
        }
        else if (gmgr.Phase == GameManager.GamePhase.ShakeIt)
        {
            Vector3 force = direction * push;
            rb.AddForce(force);
            // A push of (-100, 50, 0) adds (0, 50, 0) here and (-100, 0, 0) to the negative total.
            acumulativeForce += new Vector3(force.x < 0 ? 0 : force.x, force.y < 0 ? 0 : force.y, force.z < 0 ? 0 : force.z);
            negativeAcumulativeForce += new Vector3(force.x < 0 ? force.x : 0, force.y < 0 ? force.y : 0, force.z < 0 ? force.z : 0);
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
}
