/*
 * Moves a character with a Rigidbody and Animator through an integer behavior mode that is
 * re-applied about once per second. Update calls SetBehavior with the stored mode at each
 * whole-second tick while canWalk is true. Collisions and trigger entries go through Bumped, which
 * seats the character on a chair reached in mode 3 and advances along the beacon chain while
 * pathing. Sitting clears canWalk and starts toiletWait, which after shittinTime seconds frees the
 * chair, turns pathing on and switches to beacon following. FindBeacon caches nextBeacon so later
 * steps follow the chain instead of searching again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Intro : MonoBehaviour
{
    Animator animator;
    Rigidbody rb;
    private bool canWalk;
    float[] turnFactors;
    System.Random random;
    private float turnSpeed;
    /// <summary>
    /// Whole-second time of the next behavior step; with Time.time at 5.3 Update sets it to
    /// floor(5.3) + 1 = 6.
    /// </summary>
    private int nextUpdate = 2;
    private int updateTime;
    public int behavior;
    public Chair myChair;
    public bool pathing;
    public float shittinTime;
    [SerializeField] private BeaconBehavior nextBeacon;
    // Start is called before the first frame update
    void Start()
    {
        pathing = false;
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        canWalk = true;
        // ZombieRotate picks one of these at random and scales it by 100, giving a yaw turn of
        // -100, -50, 0, 50 or 100 degrees per step.
        turnFactors = new float[] { -1f, -0.5f, 0f, 0.5f, 1f };
        random = new System.Random();
        updateTime = 1;
        behavior = 3;
    }

    // Update is called once per frame
    void Update()
    {
        // Steps run about once a second, not every frame, so each move is a single push whose
        // velocity carries the body until the next step or a StandStill.
        if (Time.time >= nextUpdate)
        {
            nextUpdate = Mathf.FloorToInt(Time.time) + updateTime;
            if (canWalk)
            {
                SetBehavior(behavior);
            }
        }
    }

    /// <summary>
    /// Codes: 1 follows beacons, 2 wanders randomly, 3 goes to the chair (or to beacons once
    /// pathing), 4 is seated.
    /// </summary>
    public void SetBehavior(int behaviorCode)
    {
        // Each case acts and also stores its code, so the next tick repeats the same mode; unknown
        // codes change nothing.
        switch (behaviorCode)
        {
            case 1: //GoToGoal
                GoToTarget(FindBeacon());
                behavior = 1;
                break;

            case 2: //Zombie mode
                ZombieRotate();
                ZombieTrot(2f);
                behavior = 2;
                animator.SetBool("Sit", false);
                // myChair must be assigned, because mode 2 clears its sat flag on every step.
                myChair.setSat(false);
                break;

            case 3: //GoToChair
                // Before pathing the target is the assigned chair; toiletWait turns pathing on, so
                // later mode-3 steps head for beacons.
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

            case 4: //Sit
                behavior = 4;
                pathing = false;
                break;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Bumped(collision.gameObject);
        // Re-applies the current mode right after the bump so motion resumes toward the new
        // target; after a seat, behavior is already 4 and this only clears pathing.
        SetBehavior(behavior);
    }

    void OnCollisionStay(Collision collision)
    {
       
    }

    void OnCollisionExit(Collision collision)
    {
        // Leaving any collision zeroes velocity, so the character stays put until the next step
        // pushes it again.
        StandStill();
    }

    private void Bumped(GameObject bumpedInto)
    {
        StandStill();
        // Only a chair touched while heading for it (mode 3) seats the character: it takes the
        // chair's yaw and position and is then moved 1.5 units along its new forward.
        if (bumpedInto.CompareTag("chair") && behavior == 3)
        {
            Quaternion seatRot = Quaternion.Euler(0, bumpedInto.transform.rotation.eulerAngles.y, 0);
            transform.rotation = seatRot;
            transform.position = bumpedInto.transform.position;
            transform.position += 1.5f * transform.forward;
            // toiletWait sets canWalk back to true once the wait is over.
            canWalk = false;
            Sit();
            StartCoroutine(toiletWait(shittinTime));
        }
        else if (bumpedInto.CompareTag("beacon") && pathing)
        {
            StandStill();
            // Advancing here makes FindBeacon return the following beacon in the chain; if that
            // beacon's own link is unset, nextBeacon becomes null and FindBeacon falls back to the
            // nearest-beacon search.
            nextBeacon = bumpedInto.GetComponent<BeaconBehavior>().NextBeacon();
        }
    }

    public void StandStill()
    {
        
        rb.angularVelocity = Vector3.zero;
        animator.SetFloat("Speed", 0);
        rb.velocity = Vector3.zero;
    }

    private void Sit()
    {
        animator.SetBool("Sit", true);
        myChair.setSat(true);
        SetBehavior(4);
    }

    private void ZombieTrot(float spd)
    {
        Vector3 translation = new Vector3(0, 0, spd);
        translation = transform.TransformDirection(translation);
        rb.MovePosition(transform.position + translation * Time.deltaTime);
        rb.velocity = translation;
        animator.SetFloat("Speed", System.Math.Abs(spd));
    }

    private void ZombieRotate()
    {

        // The upper bound of Next is exclusive, so the index covers all five entries, 0 to 4.
        turnSpeed = turnFactors[random.Next(0, turnFactors.Length)] * 100;
        Vector3 rotation = new Vector3(0, turnSpeed, 0);
        transform.Rotate(rotation);
    }

    IEnumerator toiletWait(float shittinTime)
    {
        // Waits in scaled time. While it waits, canWalk is false, so Update skips SetBehavior;
        // pathing is set before SetBehavior(1) so beacon following starts at once.
        yield return new WaitForSeconds(shittinTime);
        pathing = true;
        canWalk = true;
        animator.SetBool("Sit", false);
        myChair.setSat(false);
        SetBehavior(1);
    }

    Vector3 FindBeacon()
    {
        // A cached beacon is reused and marks the character as pathing.
        if (nextBeacon)
        {
            Debug.Log("Next fuckin beacon is " + nextBeacon.name);
            pathing = true;
            return nextBeacon.transform.position;

        }
        // Nearest-beacon search; at least one object tagged beacon must exist, since chosenOne is
        // dereferenced on the next line.
        GameObject[] candidates = GameObject.FindGameObjectsWithTag("beacon");
        GameObject chosenOne = GameObject.FindGameObjectWithTag("beacon");
        nextBeacon = chosenOne.GetComponent<BeaconBehavior>();
        Vector3 goinHere = chosenOne.transform.position;
        float distance = Vector3.Distance(goinHere, transform.position);
        for(int i = 0; i < candidates.Length; i++)
        {
            // The strict comparison keeps the earlier pick on ties, e.g. two beacons both 3 units
            // away.
            if(distance > Vector3.Distance(candidates[i].transform.position,transform.position))
            {
                goinHere = candidates[i].transform.position;
                distance = Vector3.Distance(goinHere, transform.position);
                nextBeacon = candidates[i].GetComponent<BeaconBehavior>();
            }
        }
       
        return goinHere;
    }

    Vector3 FindChair(Chair chair)
    {
        return chair.transform.position;
    }

    public void GoToTarget(Vector3 targetPos)
    {
        transform.LookAt(targetPos);
        ZombieTrot(2f);
    }

    void OnTriggerEnter(Collider other)
    {
        // Pinnacle triggers also go through Bumped, which acts only on chair and beacon tags, so
        // for a pinnacle it just stops the body.
        if (other.CompareTag("chair") || other.CompareTag("beacon") || other.CompareTag("pinnacle"))
        {
            Bumped(other.gameObject);
        } else if(other.GetComponent<Poop>())
        {
            RepremandThePoop();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.GetComponent<Poop>())
        {
            Debug.Log("whew");
        }
    }
    public void RepremandThePoop()
    {
        Debug.Log("THAT THERE IS A SHIT ON THE GROUND");
    }
}
