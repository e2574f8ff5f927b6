/*
 * Drives an office NPC through numbered behaviors: 1 chases the object named fartman2, 2 turns at
 * random and trots, 3 walks to its assigned chair, 4 sits, and other codes do nothing. Update
 * fades anger every frame and, about once a second while canWalk is true, re-runs the current
 * behavior through SetBehavior. Collisions and triggers go through Bumped, which sits the NPC on
 * its own chair, picks the next beacon or slaps on contact with a player-tagged object. Every move
 * is a LookAt toward a target followed by one ZombieTrot. Line-of-sight raycasts choose between a
 * direct path and a beacon route, and the pathing and nextBeacon fields carry that choice between
 * calls.
 */
using UnityEngine;
using TMPro;
using System;

public class Zombie : MonoBehaviour
{
    private Animator animator;
    private Rigidbody rb;
    /// <summary>
    /// Bit 3, the player's layer; inverted for each raycast, so the rays hit every other layer.
    /// </summary>
    private const int playerLayerMask = 8;
    private bool canWalk;
    /// <summary>
    /// Multiplied by 100 in ZombieRotate, so each random turn is -100, -50, 0, 50 or 100 degrees of
    /// yaw.
    /// </summary>
    private float[] turnFactors;
    private System.Random random;
    private float turnSpeed;
    /// <summary>
    /// Seconds between behavior re-evaluations in Update.
    /// </summary>
    private int updateTime;
    public int behavior;
    public Chair myChair;
    public bool pathing;
    [SerializeField]
    private BeaconBehavior nextBeacon;
    public GameObject emotionGlobe;
    public GameObject employeeHead;
    private GameObject myEmotion;
    [SerializeField]
    private float angerLevel;
    private bool emotional;
    private Color emotionColor;
    // Start is called before the first frame update
    void Start()
    {
        nextBeacon = null;
        pathing = false;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        canWalk = true; //Let him walk again when we wake up
        turnFactors = new float[5] {-1,-.5f,0,.5f,1};
        random = new System.Random();
        updateTime = 1;
        // Starting in behavior 3 sends the NPC to its chair first.
        behavior = 3;
        angerLevel = 0f;     
        emotional = false;
    }

    // Update is called once per frame
    void Update()
    {
        CalmDown();
        if(emotional)
        {
            DisplayEmotion();
        }
        if(Time.time >= nextUpdate)
        {
            // Re-evaluation snaps to whole seconds: at Time.time 2.3 the next run is at 3.
            nextUpdate = Mathf.FloorToInt(Time.time) + updateTime;
            // Sit clears canWalk, so a seated NPC is not re-steered until WanderRandom sets it
            // again.
            if(canWalk)
            {
                SetBehavior(behavior);
            }
        }
    }
    /// <summary>
    /// An initial value of 2 delays the first behavior run until two seconds of game time.
    /// </summary>
    private int nextUpdate = 2;
    /// <summary>
    /// Set to 1 while inside a Poop trigger and back to 2 on exit.
    /// </summary>
    private float trotSpeed = 2f;
    void CalmDown()
    {
        if(angerLevel <= 0)
        {
            // Once anger runs out, chasing (1) or wandering (2) falls back to chair-seeking;
            // sitting (4) is left alone.
            if(behavior<3)
            {
                SetBehavior(3);
            }
            angerLevel = 0;
            emotional = false;
            if(myEmotion)
            {
                Destroy(myEmotion);
            }
        }
        else
        {
            // 0.5 * 4 gives 2 units per second, so an anger of 50 fades out in 25 seconds.
            angerLevel -= 0.5f * 4 * Time.deltaTime;
            // This branch reads myEmotion's renderer, so the globe from DisplayEmotion has to
            // exist whenever anger is above zero.
            myEmotion.GetComponent<Renderer>().material.SetFloat("_Mode", 1.0f);
            emotionColor = myEmotion.GetComponent<Renderer>().material.color;
            emotionColor.a = angerLevel/100;
            Debug.Log(emotionColor);
            myEmotion.GetComponent<Renderer>().material.color = emotionColor;
        }


    }
    /// <summary>
    /// Performs one step of the given behavior and records the code. Cases 1 and 2 release the
    /// chair, so myChair must be assigned.
    /// </summary>
    public void SetBehavior(int behaviorCode)
    {
        switch(behaviorCode)
        {
            case 1:
                GoToTarget(FindPlayer());
                behavior = 1;
                animator.SetBool("Sit",false);
                myChair.setSat(false);
                break;
            case 2:
                ZombieRotate();
                ZombieTrot(trotSpeed);
                behavior = 2;
                animator.SetBool("Sit", false);
                myChair.setSat(false);
                break;
            case 3:
                if (pathing)
                {
                    GoToTarget(FindBeacon());
                }
                else
                {
                    GoToTarget(FindChair(myChair));
                }
                behavior = 3;
                break;
            // Only records sitting and ends pathing; nothing moves, so the NPC stays where Sit put
            // it.
            case 4:
                behavior = 4;
                pathing = false;
                break;
            case 5:
            default:
                break;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        // Bumped may change behavior or nextBeacon first, so the re-steer below uses the updated
        // state.
        Bumped(collision.gameObject);       //Bump them into something
        SetBehavior(behavior);       //Resume acting of confused
    }
    void OnCollisionStay(Collision collision)
    {
        
    }
    void OnCollisionExit(Collision collision)
    {
        // Leaving any collision stops the body; the next move comes from Update's next tick or
        // from another contact.
        StandStill();
    }
    void Bumped(GameObject bumpedInto)
    {
        // Only the NPC's own chair, matched by name, and only while in behavior 3.
        if(bumpedInto.CompareTag("chair") && behavior == 3 && string.Equals(bumpedInto.name, myChair.name))
        {
            Sit();
        }
        else if(bumpedInto.CompareTag("pinnacle") && behavior == 3)
        {
            // Hitting a pinnacle on the way to the chair drops the beacon route. FindChair turns
            // pathing back on if the chair is still out of sight.
            pathing = false;
            nextBeacon = null;
            GoToTarget(FindChair(myChair));
        }
        else if (bumpedInto.CompareTag("pinnacle") && behavior == 1)
        {
            // Mid-chase, the sign of fartman2's x picks pointd or pointc. Only the waypoint is
            // set; pathing is unchanged.
            if (GameObject.Find("fartman2").transform.position.x > 0)
            {
                nextBeacon = GameObject.Find("pointd").GetComponent<BeaconBehavior>();
            }
            else
            {
                nextBeacon = GameObject.Find("pointc").GetComponent<BeaconBehavior>();
            }
        }
        else if(bumpedInto.CompareTag("beacon") && pathing)
        {
            if(behavior == 3)
            {
                nextBeacon = bumpedInto.GetComponent<BeaconBehavior>().NextBeacon();
            }
            else
            {
                // Mid-chase, pointc and pointd branch on the sign of fartman2's z. For example,
                // pointc with z > 0 leads to pointa, otherwise to pointf. Any other beacon follows
                // its own NextBeacon chain.
                float playerZ = GameObject.Find("fartman2").transform.position.z;
                if (bumpedInto.name == "pointc")
                {
                    if (playerZ > 0)
                    {
                        nextBeacon = GameObject.Find("pointa").GetComponent<BeaconBehavior>();
                    }
                    else
                    {
                        nextBeacon = GameObject.Find("pointf").GetComponent<BeaconBehavior>();
                    }
                }
                else if (bumpedInto.name == "pointd")
                {
                    if (playerZ > 0)
                    {
                        nextBeacon = GameObject.Find("pointb").GetComponent<BeaconBehavior>();
                    }
                    else
                    {
                        nextBeacon = GameObject.Find("pointg").GetComponent<BeaconBehavior>();
                    }
                }
                else
                {
                    nextBeacon = bumpedInto.GetComponent<BeaconBehavior>().NextBeacon();
                }
            }
        }
        else if(bumpedInto.CompareTag("player"))
        {
            if(behavior == 1)
            {
                // Contact during a chase raises the abuse level, faces the target, slaps, zeroes
                // anger and switches to behavior 3 with pathing on, so the NPC returns by beacons.
                FindObjectOfType<player>().RaiseAbuseLevel();
                pathing = true;
                angerLevel = 0;
                transform.LookAt(bumpedInto.transform.position);
                animator.SetTrigger("slap");
                behavior = 3; 
                GetComponent<employee>().ReactToFart(7);
            }
            SetBehavior(behavior);
        }
        else if(bumpedInto.CompareTag("drone") && behavior!= 4)
            {
            // Hitting a drone makes the NPC turn and step at random unless it is seated.
            WanderRandom();
        }
        else if(behavior == 1)
        {
            WanderRandom();
        }
    }
    public void StandStill()
    {
        rb.angularVelocity = Vector3.zero;
        animator.SetFloat("Speed", 0);
        rb.velocity = Vector3.zero;
    }
    private void WanderRandom() // reset NPC behavior
    {
        // Restores canWalk so Update resumes driving an NPC that had been sitting.
        canWalk = true;
        ZombieRotate();
        ZombieTrot(trotSpeed);
    }
    private void Sit() //Sits on a chair
    {
        canWalk = false;
        transform.position = myChair.transform.position;
        // Only the chair's yaw is copied, so the NPC stays upright.
        Quaternion resultRotation = Quaternion.Euler(0, myChair.transform.eulerAngles.y, 0);
        rb.rotation = resultRotation;
        animator.SetBool("Sit", true);
        myChair.setSat(true);
        SetBehavior(4);
    }
    private void ZombieTrot(float spd) //Zombie Moves
    {
        Vector3 translation = new Vector3(0, 0, spd);
        translation = transform.TransformDirection(translation);
        // Moves spd * deltaTime this frame, then sets velocity to spd² along forward (2 gives 4, 1
        // gives 1), so the body keeps moving until the next stop.
        rb.MovePosition(transform.position + translation * Time.deltaTime);
        rb.velocity = translation * spd;
        animator.SetFloat("Speed", Math.Abs(spd));
    }
    private void ZombieRotate() //Zombie turns
    {
        // Random.Next excludes its upper bound, so this picks one of the five factors.
        turnSpeed = turnFactors[random.Next(0, turnFactors.Length)] * 100;
        Vector3 rotateAngle = new Vector3(0, turnSpeed, 0);
        transform.Rotate(rotateAngle);
    }
    private Vector3 FindBeacon() //Finds the closest beacon based on radius
    {
        if(nextBeacon != null)
        {
            Debug.Log("Next fuckin beacon is " + nextBeacon.name);
            pathing = true;
            return nextBeacon.transform.position;
        }
        // Needs at least one beacon-tagged object. The search starts from the first beacon's
        // distance and replaces it only with strictly nearer ones. It faces each such candidate,
        // and nextBeacon is cached only when the ray to it is clear. The nearest position is
        // returned whether it was seen or not.
        GameObject[] beacons = GameObject.FindGameObjectsWithTag("beacon");
        Vector3 targetPos = GameObject.FindGameObjectWithTag("beacon").transform.position;
        float distance = Vector3.Distance(targetPos, transform.position);

        RaycastHit hit;
        for (int i = 0; i < beacons.Length; i++)
        {
            if(distance > Vector3.Distance(beacons[i].transform.position, transform.position))
            {
                targetPos = beacons[i].transform.position;
                distance = Vector3.Distance(targetPos, transform.position);
                transform.LookAt(targetPos);
                if (!Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, Vector3.Distance(beacons[i].transform.position, transform.position), ~playerLayerMask))
                {
                    nextBeacon = beacons[i].GetComponent<BeaconBehavior>();
                }
            }
        }
        return targetPos;
    }
    private Vector3 FindChair(Chair chair) //Basically this just goes to the same chair the zombie has been assigned and tries to sit there
    {
        // The ray is aimed at myChair. If nothing but the excluded layer blocks it, the NPC heads
        // straight to the chair; otherwise it switches to the beacon route.
        transform.LookAt(myChair.transform.position);
        RaycastHit hit;
        if (!Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, Vector3.Distance(myChair.transform.position, transform.position), ~playerLayerMask))
        {
            return chair.transform.position;
        }
        else
        {
            pathing = true;
            return FindBeacon();
        }
        
    }
    private Vector3 FindPlayer() //Attempts to locate the player, decides if it can see player or not, and acts accordingly.
    {
        Vector3 targetPos = GameObject.Find("fartman2").transform.position;
        transform.LookAt(targetPos);
        targetPos.y += 0.1f;
        RaycastHit hit;
        // If the ray is blocked, the target becomes a beacon. A clear view drops the cached beacon
        // and heads straight at the target.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, Vector3.Distance(targetPos,transform.position), ~playerLayerMask))
        {
            Debug.Log("Did Hit " + hit.collider.name + " looking to " + targetPos);
            pathing = true;
            targetPos = FindBeacon();
        }
        else
        {
            Debug.Log("I SEENT YOU");
            nextBeacon = null;
            pathing = false;
        }
        return targetPos;
    }
    public void GoToTarget(Vector3 targetPos)
    {
        // Faces the target and takes one trot step. It is called once per behavior run, not every
        // frame.
        transform.LookAt(targetPos);
        ZombieTrot(trotSpeed);
    }
    void OnTriggerEnter(Collider other)
    {
        // Trigger contacts with chairs, beacons and pinnacles are handled the same way as
        // collisions. A Poop trigger halves speed and prompts a reaction.
        if(other.CompareTag("chair") || other.CompareTag("beacon") || other.CompareTag("pinnacle"))
        {
            Bumped(other.gameObject);
        }
        else if(other.GetComponent<Poop>())
        {
            trotSpeed = 1;
            RepremandThePoop();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.GetComponent<Poop>())
        {
            trotSpeed = 2;
            Debug.Log("whew");
        }
    }
    public void RotateFromWall()
    {
        // A fixed 100° yaw. WallDetect calls this on every physics step its trigger overlaps a
        // wall, so the NPC keeps turning until the wall is clear.
        Vector3 rotateAngle = new Vector3(0, 100, 0);
        transform.Rotate(rotateAngle);
    }
    public void RepremandThePoop()
    {
        GetComponent<employee>().ReactToFart(6);
    }
    public void SetAnger(float anger)
    {
        angerLevel = anger;
    }
    public void DisplayEmotion()
    {
        // The first call spawns the globe one unit above the head and sets emotional. Later calls,
        // made by Update, keep it there.
        if(!emotional)
        {
            myEmotion = Instantiate(emotionGlobe, employeeHead.transform.position+new Vector3(0,1,0), transform.rotation);
            myEmotion.GetComponent<Renderer>().material.SetFloat("_Mode", 3.0f);
            emotional = true;
        }
        else
        {
            myEmotion.transform.position = employeeHead.transform.position+new Vector3(0,1,0);
        }
        
    }
}
