/*
 * Drives a dog's animator and bark sound. Callers set one-shot flags (action, idle and two rare
 * idles). Update pushes them into animator bools and clears them on the next frame in which the
 * dog is active. StartDogBarking plays the action animation and a per-frame bark sound for the
 * given duration, then idles with a chance of a rare idle each second. StopDogBarking cuts the
 * sound and returns the dog to idle early.
 */
using System.Collections;
using UnityEngine;

public sealed class TutorialDog : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    /// <summary>
    /// Chance per one-second loop step of a rare idle; 0.1 gives on average one rare idle about
    /// every ten seconds.
    /// </summary>
    [SerializeField]
    private float rareChance = 0.1f;

    private bool action;
    private bool idle;
    private bool idleRare;
    private bool idleRare2;
    private GameObject dog;

    private const string ACTION_TRIGGER_NAME = "Action";
    private const string IDLE_TRIGGER_NAME = "Idle";
    private const string RARE_IDLE2_TRIGGER_NAME = "Idle02";
    private const string RARE_IDLE_TRIGGER_NAME = "Idle01";

    private void Awake()
    {
        this.dog = this.animator.gameObject;
    }

    private void Update()
    {
        // While the dog is inactive the flags are kept, and they are sent on its first active
        // frame.
        if (this.dog.activeInHierarchy)
        {
            this.animator.SetBool(IDLE_TRIGGER_NAME, this.idle);
            this.animator.SetBool(RARE_IDLE_TRIGGER_NAME, this.idleRare);
            this.animator.SetBool(RARE_IDLE2_TRIGGER_NAME, this.idleRare2);
            this.animator.SetBool(ACTION_TRIGGER_NAME, this.action);

            this.idle = false;
            this.idleRare = false;
            this.idleRare2 = false;
            this.action = false;
        }
    }

    public void StartDogBarking(float duration)
    {
        // Stops the previous animation loop and sound, so repeated calls do not stack coroutines.
        this.StopAllCoroutines();
        this.StartCoroutine(this.AnimationCycle(duration));
        // Started by name so that StopDogBarking can end it with StopCoroutine(string), which only
        // affects coroutines started by name.
        this.StartCoroutine("PlayDogSounds", duration);
    }

    public void StopDogBarking()
    {
        AudioController.Instance.StopUISfx(AudioKeys.UISfx.DogWrraf);
        // Only the sound coroutine stops; AnimationCycle keeps running into its idle loop.
        this.StopCoroutine("PlayDogSounds");
        this.StartIdle();
    }

    private IEnumerator AnimationCycle(float time)
    {
        this.StartAction();
        yield return new WaitForSeconds(time);
        this.StartIdle();
        // Disabling the component does not stop coroutines, so the loop ends at this check after
        // the next one-second wait.
        while (this.enabled)
        {
            if (Random.value < this.rareChance)
            {
                // About 70 percent of rare idles use Idle01 and 30 percent Idle02; with rareChance
                // at 0.1 that is roughly 7 and 3 percent per second.
                if (Random.value > 0.3f)
                {
                    this.StartIdleRare1();    
                }
                else
                {
                    this.StartIdleRare2();
                }
            }

            yield return new WaitForSeconds(1);   
        }
    }

    private IEnumerator PlayDogSounds(float time)
    {
        while (time > 0)
        {
            // Played every frame until the frame times add up to the duration, then stopped below.
            AudioController.Instance.PlayUISfx(AudioKeys.UISfx.DogWrraf);
            time -= Time.deltaTime;
            yield return null;
        }    

        AudioController.Instance.StopUISfx(AudioKeys.UISfx.DogWrraf);
    }

    private void StartAction()
    {
        this.action = true;
    }

    private void StartIdle()
    {
        this.idle = true;
    }

    private void StartIdleRare1()
    {
        this.idleRare = true;
    }
    
    private void StartIdleRare2()
    {
        this.idleRare2 = true;
    }
}
