/*
 * Controls the player character. Holding Jump builds pressure, releasing it picks a fart tier from
 * that pressure, and otherwise the input axes move and turn the Rigidbody. Each release plays a
 * clip, starts an animation, shows a popup through the canvas HUD and adds to fartscore. When the
 * player is inside an employee's trigger, FartDone waits for the clip's length and then calls that
 * employee's ReactToFart, which reports back through fartScore. Movement stays locked for the last
 * clip's estimated play time. Productivity drains for empty chairs and refills for occupied ones,
 * and at zero the counts are copied into Score and the next scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class player : MonoBehaviour
{
    //stat consts
    private const float quakeThreshold = 1000f;
    /// <summary>
    /// Productivity starts at this value and is clamped back to it; the HUD shows it truncated to
    /// an int.
    /// </summary>
    private const float prodThreshold = 100f;
    /// <summary>
    /// Grows by 10 on each frame Jump is held and resets to 0 on any other frame, so it depends on
    /// frame rate: at 60 fps a one-second hold reaches 600.
    /// </summary>
    private float pressure;
    [SerializeField] private float speed = 2f;
    [SerializeField] private float turnSpeed = 100f;


    
    //voice clips
    [SerializeField] private AudioClip miniFart;
    [SerializeField] private AudioClip weakFart;
    [SerializeField] private AudioClip mediumFart;
    [SerializeField] private AudioClip epicFart;

    AudioClip playclip;
    private float startTime;
    private float vol = 1f;
    private employee emp;

    
    public GameObject poop;
    public GameObject anus;


    AudioSource audioSource;
    Animator animator;
    public Rigidbody rb;

    private bool canWalk = true;
    /// <summary>
    /// Limits Farting to one Shit call per over-threshold hold; it is cleared after that call and
    /// set back to true on release.
    /// </summary>
    private bool poopBreak;

    

    public Image fartmeter;
    public GameObject toastHolder;

    public int fartscore;
    public int abuseLevel;
    public float productivity;
    
    public TextMeshProUGUI prodnumber;
    public TextMeshProUGUI slapnumber;
    public int prodint;
    
    private int fart1count;
    private int fart2count;
    private int fart3count;
    private int fart4count;
    private int crapcount;


    [SerializeField] private Transform fartToast;
    [SerializeField] private Canvas canvas;

    // Start is called before the first frame update
    void Start()
    {
        poopBreak = true;
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        playclip = miniFart;
        rb = GetComponent<Rigidbody>();
        fartmeter.fillAmount = 0f;
        fartscore = 0;
        abuseLevel = 0;
        productivity = prodThreshold;
        fart1count = 0;
        fart2count = 0;
        fart3count = 0;
        fart4count = 0;
        crapcount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused nothing here runs, including the productivity drain.
        if(!PauseMenu.isPaused)
        {
            AdjustProductivity();
            if (Input.GetButton("Jump"))
            {
                Farting();
            }
            else
            {
                NotFarting();
            }

            // canWalk follows the last clip's estimated play time, so the player is held in place
            // for the full length of each fart clip.
            if (isPlaying() == false)
            {
                StopAnimateFart();
                canWalk = true;
            }
            else
            {
                canWalk = false;
                rb.velocity = Vector3.zero;
                animator.SetFloat("Speed", 0);
            }
        }
       
    }

    void AdjustProductivity()
    {
        // Loading the next scene does not end this method, so the chair count below still runs for
        // this frame.
        if (productivity <= 0)
        {
            Score.fart1score = fart1count;
            Score.fart2score = fart2count;
            Score.fart3score = fart3count;
            Score.fart4score = fart4count;
            Score.slapscore = abuseLevel;
            Score.crapped = crapcount;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
       
        GameObject[] chairs = GameObject.FindGameObjectsWithTag("chair");
        int emptyChairs = 0;
        int fullChairs = 0;
        // The clamp comes before this frame's gain, so the value can sit just above 100 until the
        // next call.
        if(productivity > prodThreshold)
        {
            productivity = prodThreshold;
        }
        for(int i = 0; i < chairs.Length; i++)
        {
            if (chairs[i].GetComponent<Chair>().getSat() == false)
            {
                emptyChairs += 1;
            } else
            {
                fullChairs += 1;
            }
        }
        // Per frame, each occupied chair adds 0.0025 and each empty one removes 0.005; with 4
        // empty and 2 full chairs the net loss is 0.015 per frame, about 111 s from 100 to 0 at 60
        // fps.
        productivity += fullChairs * .25f*.01f;
        productivity -= emptyChairs * .5f*.01f;
        prodnumber.text = ((int)productivity).ToString();
    }   
  void Farting()
  {
        // The meter shows pressure before this frame's increase, so after three held frames it
        // reads 20/1000.
        fartmeter.fillAmount = pressure/quakeThreshold;
        animator.SetFloat("Speed", 0);
        rb.velocity = Vector3.zero;
        animator.SetBool("Beef", true);
        pressure += 10f;
        // Holding past 1000 drops at most one poop per hold, and Shit adds its own limit of one
        // poop in total.
        if (pressure > quakeThreshold)
        {
            if(poopBreak == true)
            {
                Shit();
                poopBreak = false;
            }
          
        } else
        {
            animator.SetBool("Quake", false);
        }

  }

    void NotFarting()
    {
        // Stops turning spin unless a Horizontal press begins on this frame.
        if (!Input.GetButtonDown("Horizontal"))
        {
            rb.angularVelocity = Vector3.zero;
        }

        // Jump is released on this frame; pressure still holds the total from the hold because the
        // reset comes after this block.
        if (Input.GetButtonUp("Jump"))
        {
            Fart fart = new Fart();
            Debug.Log("LET 'ER RIP");


            // Tiers by pressure: up to 150 is level 1, up to 500 level 2, up to 850 level 3 and up
            // to 1000 level 4; e.g. a 40-frame hold gives 400 and level 2.
            if (pressure <= 150)
            {
                fart.SetBeef(1);
                PlayOneShot(miniFart, vol);
                AnimateFart(1);
                // Without an employee in range the fart is scored here only, and no per-level
                // count is added because that comes back through the employee.
                if(emp)
                {
                    // The employee is passed in now, so the reaction still reaches it if the
                    // player leaves the trigger before the clip ends.
                    StartCoroutine(FartDone(miniFart, 1, emp));
                }   
                FartNoteSetter("Squeaker!");
                scoreFart(1);
            }
            else if (pressure > 150 && pressure <= 500)
            {
                fart.SetBeef(2);
                PlayOneShot(weakFart, vol * 2);
                AnimateFart(2);
                if(emp)
                {
                    StartCoroutine(FartDone(weakFart, 2, emp));
                }
                FartNoteSetter("Beefwhisper...");
                scoreFart(2);
            }
            else if (pressure > 500 && pressure <= 850)
            {
                fart.SetBeef(3);
                AnimateFart(3);

                PlayOneShot(mediumFart, vol);
                if(emp)
                {
                    StartCoroutine(FartDone(mediumFart, 3, emp));
                }
                FartNoteSetter("Firm Rude");
                scoreFart(3);
            }
            else if (pressure > 850 && pressure <= quakeThreshold)
            {
                fart.SetBeef(4);
                AnimateFart(4);

                PlayOneShot(epicFart, vol * 2);
                if(emp)
                {
                    StartCoroutine(FartDone(epicFart, 4, emp));
                }
                FartNoteSetter("EPIC BEEF");
                scoreFart(4);
            }
            else
            {
                // Above 1000 no clip plays and nothing is scored; Shit runs only if it did not
                // already run during the hold.
                Debug.Log("Close Call!");
                if (poopBreak)
                {
                    Shit();
                }
                poopBreak = false;
                fart.SetBeef(0);
            }
            // Resetting after every release lets the next over-threshold hold call Shit again.
            poopBreak = true;
            fartmeter.fillAmount = 0;
        }
        // Runs on every frame without Jump held, so pressure builds only across consecutive held
        // frames.
        pressure = 0;

        if (canWalk)
        {

            animator.SetBool("Beef", false);
            // The turn is the axis value times turnSpeed in degrees per second; the move applies a
            // MovePosition step and a velocity in the same facing direction.
            Vector3 rotation = new Vector3(0, Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0);
            Vector3 translation = new Vector3(0, 0, Input.GetAxis("Vertical"));

            translation = transform.TransformDirection(translation);
            rb.MovePosition(transform.position + translation * speed * Time.deltaTime);
            rb.velocity = translation * speed;
            transform.Rotate(rotation);
            animator.SetFloat("Speed", Mathf.Abs(rb.velocity.z));
        }

    }

    void Shit()
    {
        // crapcount allows a single poop in total, and its value becomes Score.crapped.
        if(crapcount < 1)
        {
            GameObject droppedPoop = Instantiate(poop, anus.transform.position, transform.rotation);
            // Moved 2 units backward along the poop's own facing, which copies the player's
            // rotation.
            droppedPoop.transform.position += droppedPoop.transform.TransformDirection(Vector3.forward * -2);
            crapcount += 1;
        }
       
    }

    private void PlayOneShot(AudioClip clip, float volume)
    {
        audioSource.PlayOneShot(clip, volume);
        startTime = Time.time;
        playclip = clip;
    }

    public bool isPlaying()
    {
        if (Time.time - startTime >= playclip.length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Waits for the clip length in scaled time, so the employee reacts after the sound ends and a
    /// pause stretches the wait.
    /// </summary>
    IEnumerator FartDone(AudioClip fart, int beef, employee emp)
    {
        yield return new WaitForSeconds(fart.length);
        emp.ReactToFart(beef);
    }

    public bool GetCanWalk()
    {
        return canWalk;
    }

    /// <summary>
    /// Only the most recently entered employee is kept, and leaving any employee's trigger clears
    /// it, even if another is still in range.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<employee>())
        {
            emp = other.GetComponent<employee>();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<employee>() == true)
        {
            emp = null;
        }
    }

    public void AnimateFart(int beef)
    {
        // Levels 1 and 2 share the Farting pose; values outside 0 to 4 change nothing.
        switch (beef)
        {
            case 1:
                animator.SetBool("Farting", true);
                break;

            case 2:
                animator.SetBool("Farting", true);
                break;

            case 3:
                animator.SetBool("Bending", true);
                break;

            case 4:
                animator.SetBool("Squatting", true);
                break;

            case 0:
                StopAnimateFart();
                break;
        }
    }

    public void StopAnimateFart()
    {
        animator.SetBool("Farting", false);
        animator.SetBool("Bending", false);
        animator.SetBool("Squatting", false);
    }

    /// <summary>
    /// Called with the tier level on each scored release, so fartscore is the sum of levels; e.g.
    /// two Squeakers and one EPIC BEEF give 6.
    /// </summary>
    public void scoreFart(int scoreIncrease)
    {
        fartscore += scoreIncrease;
        Debug.Log(fartscore);
    }

    /// <summary>
    /// canvas must carry a HUD component, which supplies the popup prefab.
    /// </summary>
    public void FartNoteSetter(string txt)
    {
        canvas.GetComponent<HUD>().SetMessage(txt);
    }

 
    /// <summary>
    /// Because iterator bodies run lazily, a null note throws on the first MoveNext rather than at
    /// the call; otherwise note is destroyed after one scaled second.
    /// </summary>
    IEnumerator FadeNote(GameObject note)
    {
        if (note == null)
            throw new System.ArgumentNullException("note");
        yield return new WaitForSeconds(1);
        Destroy(note);
    }

    public void RaiseAbuseLevel()
    {
        abuseLevel += 1;
        Debug.Log("I've taken " + abuseLevel.ToString() + " abuse!");
        // The count is also copied to Score.slapscore when productivity runs out.
        slapnumber.text = abuseLevel.ToString();
    }

    /// <summary>
    /// Tallies the levels that employees report back, one counter per level 1 to 4; any other value
    /// is ignored.
    /// </summary>
    public void fartScore(int f)
    {
        switch (f)
        {
            case 1:
                fart1count += 1;
                break;
            case 2:
                fart2count += 1;
                break;
            case 3:
                fart3count += 1;
                break;
            case 4:
                fart4count += 1;
                break;
        }
    }
}
