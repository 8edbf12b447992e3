using UnityEngine;


// This script will call UpdateEyeExpressions on the ArtContainer at the framerate that the animation clip was imported at, to ensure eyes are "in sync".

[RequireComponent( typeof( Animator ) )]
public class AnimateAtImportedFramerate : MonoBehaviour {
    [SerializeField]
    ArtContainer artContainer;

    /// <summary>
    /// Starts at -1, so the first eye update is delayed by one second plus one frame.
    /// </summary>
    float updateTime = -1;
    Animator animator;

    private void Awake() {
        animator = GetComponent<Animator>();
    }

    void Update() {
        // Uses the clip on layer 0; the clip list must not be empty.
        float frameDuration = 1.0f / animator.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate;

        updateTime += Time.deltaTime;

        // Runs one eye update for each whole frame that has passed, so a slow frame catches up.
        while (updateTime > frameDuration) {
            updateTime -= frameDuration;
            artContainer.UpdateEyeExpressions();
        }
    }

}
