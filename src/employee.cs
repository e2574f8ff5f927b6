/*
 * An office worker's response to the player. ReactToFart plays the clip numbered by its level from
 * the voicePhrases asset and reports that level to the player's tally. Levels 1 to 4 also set the
 * befarted animation, and set the sibling Zombie's anger, switch it to behavior 1 and call
 * DisplayEmotion. Update clears react once the player can walk, and clears the befarted flag once
 * the last clip's estimated length has run out. voicePhrases must be assigned before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class employee : MonoBehaviour
{
    private float vol = 1f;
  
    private Dictionary<int, AudioClip> clipDict;
    private bool respondable;
    AudioClip playclip;
    private float startTime;
    private bool react;

    public Image angryFace;
    private GameObject fartman;
    AudioSource audioSource;
    Animator animator;
    public OfficeDroneBase voicePhrases;
    // Start is called before the first frame update
    void Start()
    {
        // Keys 1 to 4 are the fart responses and 5 to 7 the chase, inTheShit and slappy lines; any
        // other key makes the lookup in ReactToFart throw.
        clipDict = new Dictionary<int, AudioClip>();
        clipDict.Add(1,voicePhrases.response1);
        clipDict.Add(2,voicePhrases.response2);
        clipDict.Add(3,voicePhrases.response3);
        clipDict.Add(4,voicePhrases.response4);
        clipDict.Add(5,voicePhrases.chase);
        clipDict.Add(6,voicePhrases.inTheShit);
        clipDict.Add(7,voicePhrases.slappy);
        react = false;
        playclip = clipDict[1];
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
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
        // Only levels 1 to 4 trigger the befarted animation and the Zombie reaction; 5 to 7 just
        // play their line.
        if(responseLevel > 0 && responseLevel < 5)
        {
            animator.SetBool("befarted", true);
            GetComponent<Zombie>().SetAnger(100f);
            GetComponent<Zombie>().SetBehavior(1);
            GetComponent<Zombie>().DisplayEmotion();

        }
        // Every level gets its clip played and is passed to the player; player.fartScore counts
        // only levels 1 to 4.
        EmpPlayOneShot(clipDict[responseLevel], vol);  
        fartman.GetComponent<player>().fartScore(responseLevel);

    }
    public void DealWithFart(Fart fart)
    {

    }
}
