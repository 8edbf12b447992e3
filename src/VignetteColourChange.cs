/*
 * Fades a vignette Image between four colours as the player enters or leaves grass and a death
 * wall, and the two conditions can combine. The Enter and Exit methods move a small state machine,
 * and SetVignetteColour records where a fade starts. Update then blends toward the current state's
 * colour over lerpDuration seconds. A static instance is set in Awake for callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class VignetteColourChange : MonoBehaviour
{
    public enum VignetteColour
    {
        REGULAR,
        GRASS,
        DEATH_WALL,
        DEATH_WALL_AND_GRASS
    }

    [SerializeField] private Color regularColour;
    [SerializeField] private Color grassColour;
    [SerializeField] private Color deathWallColour;
    [SerializeField] private Color deathWallGrassColour;
    [SerializeField] private Image imageToColour;
    [SerializeField] private float lerpDuration;

    /// <summary>
    /// Colour at the moment of the last state change, so a change mid-fade starts from the partly
    /// blended colour instead of jumping.
    /// </summary>
    private Color lerpStartColour;
    /// <summary>
    /// Counts down until it goes below zero, which marks the fade as finished. At exactly zero,
    /// Update still runs once more and snaps to the target.
    /// </summary>
    private float lerpRemainingTime;

    public static VignetteColourChange instance;

    private VignetteColour colourType;
    private bool isInGrass;

    private void Awake()
    {
        instance = this;
        colourType = VignetteColour.REGULAR;
        imageToColour.color = regularColour;
    }

    private void SetVignetteColour(VignetteColour a_colourType)
    {
        // Setting the current state again returns early, so a fade in progress is not restarted.
        if (a_colourType == colourType)
        {
            return;
        }

        colourType = a_colourType;
        lerpStartColour = imageToColour.color;
        lerpRemainingTime = lerpDuration;
    }

    public void OnEnterGrass()
    {
        isInGrass = true;
        // Only REGULAR and DEATH_WALL change here; entering grass while already in a grass state
        // is ignored.
        switch(colourType)
        {
            case VignetteColour.REGULAR:
                SetVignetteColour(VignetteColour.GRASS);
                break;
            case VignetteColour.DEATH_WALL:
                SetVignetteColour(VignetteColour.DEATH_WALL_AND_GRASS);
                break;
        }
    }

    public void OnExitGrass()
    {
        isInGrass = false;
        switch (colourType)
        {
            case VignetteColour.GRASS:
                SetVignetteColour(VignetteColour.REGULAR);
                break;
            case VignetteColour.DEATH_WALL_AND_GRASS:
                SetVignetteColour(VignetteColour.DEATH_WALL);
                break;
        }
    }

    public void OnEnterDeathWall()
    {
        // REGULAR goes to DEATH_WALL and GRASS goes to the combined state. States that already
        // include the wall stay as they are.
        switch (colourType)
        {
            case VignetteColour.REGULAR:
                SetVignetteColour(VignetteColour.DEATH_WALL);
                break;
            case VignetteColour.GRASS:
                SetVignetteColour(VignetteColour.DEATH_WALL_AND_GRASS);
                break;
        }
    }

    public void OnExitDeathWall()
    {
        switch (colourType)
        {
            case VignetteColour.DEATH_WALL:
                SetVignetteColour(VignetteColour.REGULAR);
                break;
            case VignetteColour.DEATH_WALL_AND_GRASS:
                SetVignetteColour(VignetteColour.GRASS);
                break;
        }
    }

    private void Update()
    {
        if (lerpRemainingTime < 0f)
        {
            return;
        }

        Color colorToLerpTo;

        // The target is read from the current state every frame.
        switch (colourType)
        {
            case VignetteColour.REGULAR:
                colorToLerpTo = regularColour;
                break;
            case VignetteColour.GRASS:
                colorToLerpTo = grassColour;
                break;
            case VignetteColour.DEATH_WALL:
                colorToLerpTo = deathWallColour;
                break;
            case VignetteColour.DEATH_WALL_AND_GRASS:
                colorToLerpTo = deathWallGrassColour;
                break;
            default:
                colorToLerpTo = regularColour;
                break;
        }

        // Time is counted down before blending, so the frame that passes zero snaps exactly to the
        // target.
        lerpRemainingTime -= Time.deltaTime;
        if (lerpRemainingTime < 0f)
        {
            imageToColour.color = colorToLerpTo;
        }
        else
        {
            // Progress is the elapsed share of lerpDuration. With lerpDuration 0.5 and 0.2 s left,
            // t is 1 - 0.4 = 0.6, which is 60% of the way to the target.
            imageToColour.color = Color.Lerp(lerpStartColour, colorToLerpTo, 1f - (lerpRemainingTime / lerpDuration));
        }
    }
}
