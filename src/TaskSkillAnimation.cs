/*
 * Plays a full-screen skill banner. PlayAnimation loads the background and text sprites for the
 * chosen skill. A coroutine then waits one frame before setting the animator's Skill integer and
 * playing the sound. AnimationFinish schedules destruction half a second later, and at that point
 * the game controller is told to continue the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskSkillAnimation : MonoBehaviour
{
    public static TaskSkillAnimation Instance;

    [SerializeField]
    private Image backgroudImage = null;
    [SerializeField]
    private Image textImage = null;
    private AudioSource audioSource;

    public enum SkillType
    {
        Illidari,
        Angel
    }

    Animator animator;

    const float scaleTo = 0.56f;
    int animValue;

    private void Awake()
    {
        // Only the first instance registers. Later ones still run but cannot be reached through
        // Instance.
        if (Instance == null)
        {
            Instance = this;
        }

        animator = gameObject.GetComponent<Animator>();

        // The scale follows the aspect ratio. At 1920x1080 it is 0.56 * 1.78 ≈ 1.0, and a 4:3
        // screen gives about 0.75.
        float curScaleXY = (float)Screen.width / (float)Screen.height;
        gameObject.transform.localScale = Vector3.one * scaleTo * curScaleXY;

        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void PlayAnimation(SkillType skillType)
    {
        switch (skillType)
        {
            case SkillType.Illidari:
                backgroudImage.sprite = Instantiate(Resources.Load<Sprite>("Illidari"));
                textImage.sprite = Instantiate(Resources.Load<Sprite>("Illidari_text"));
                // These integers are the values the coroutine passes to the animator's Skill
                // parameter.
                animValue = 2;
                break;
            case SkillType.Angel:
                backgroudImage.sprite = Instantiate(Resources.Load<Sprite>("angel"));
                textImage.sprite = Instantiate(Resources.Load<Sprite>("angel_text"));
                animValue = 1;
                break;
            // Any other enum value destroys the banner without playing anything.
            default:
                Destroy(gameObject);
                return;
        }

        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        yield return null;
        animator.SetInteger("Skill", animValue);
        audioSource.Play();
    }

    public  void AnimationFinish()
    {
        // Invoke finds the method by its name string, so renaming DestroyObj silently stops the
        // destroy and the continue call.
        Invoke("DestroyObj",0.5f);
    }

    void DestroyObj()
    {
        // Destroy is deferred to the end of the frame, so the continue call below still runs on
        // this object.
        Destroy(gameObject);
        PhotonGameController.instance.GetSpecialPowerContinueGame();
    }
}
