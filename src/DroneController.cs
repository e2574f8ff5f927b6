/*
 * Plays a voiced reaction when ReactToFart gets a positive level. It sets the "befarted" animator
 * flag, plays the clip mapped to that level and switches the sibling Zombie component to behavior
 * 1. Update polls input through GiveResponse. It clears the react flag once the player can walk
 * again, and clears the animation once the last clip's length has passed since it started. Start
 * must run before ReactToFart or isPlaying, because it builds the clip table and sets playclip.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneController : MonoBehaviour
{
    [SerializeField] private AudioClip hey;
    [SerializeField] private AudioClip breakfast;
    [SerializeField] private AudioClip gross;
    [SerializeField] private AudioClip niceBeef;

    private Dictionary<int, AudioClip> clipDict;
    private float vol = 1f;
    private bool respondable;
    AudioClip playclip;
    private float startTime;
    private bool react;
    private GameObject fartman;
    AudioSource audioSource;
    Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // Keys 1 to 4 map to the four serialized clips, so a level above 4 has no entry and the
        // lookup in ReactToFart throws KeyNotFoundException.
        clipDict = new Dictionary<int, AudioClip>();
        clipDict.Add(1, hey);
        clipDict.Add(2, breakfast);
        clipDict.Add(3, gross);
        clipDict.Add(4, niceBeef);
        react = false;
        playclip = hey;
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        // Looked up by object name once; Update reads its player component every frame, so the
        // object must exist when Start runs.
        fartman = GameObject.Find("fartman2");
    }

    // Update is called once per frame
    void Update()
    {
        GiveResponse();
        if (fartman.GetComponent<player>().GetCanWalk() && react == true)
        {
            react = false;
        }
        if (isPlaying() == false)
        {
            animator.SetBool("befarted",false);
            react = false;
        }

    }

    public void SetRespondable(bool res)
    {
        respondable = res;
    }

    private void EmpPlayOneShot(AudioClip clip, float volume)
    {
        audioSource.PlayOneShot(clip, volume);
        startTime = Time.time;
        playclip = clip;
    }

    public bool isPlaying()
    {
        // Playback is estimated from elapsed Time.time against the clip length, not read from the
        // AudioSource; e.g. a 2.5 s clip started at t=10 counts as playing until t=12.5.
        if(Time.time - startTime >= playclip.length)
        {
            return false;
        }
        return true;
    }

    public void GiveResponse()
    {
        if(Input.GetButtonUp("Jump") && respondable == true)
        {
            react = true;
        } 
    }
    public void ReactToFart(int responseLevel)
    {
        if(responseLevel > 0)
        {
            animator.SetBool("befarted", true);
            EmpPlayOneShot(clipDict[responseLevel], vol);
            GetComponent<Zombie>().SetBehavior(1);
        }
    }
    public void DealWithFart(Fart fart)
    {

    }
}
