/*
 * Shows short-lived HUD labels for damage, blocks, level-ups and score that track a world-space
 * object. SpawnText picks a prefab and a duration by type, instantiates the label under the HUD
 * and records an EventText. Update then ticks each entry's timer every frame, drops expired or
 * destroyed entries and moves each label to the canvas position of the object it follows.
 * SpawnDirectionMoveText creates a moving world object and attaches a label to it through the same
 * SpawnText path. The entry list is private to this component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Per-label record kept in the manager's list. It caches the Text component and the followed
/// object's last world position, so the label can hold its place after the followed object is gone.
/// </summary>
class EventText
{
    public GameObject spawnedText;
    public Text spawnedTextText;
    public Transform followTransform;
    public float timeLeftToDisplay;
    public Vector3 lastFollowObjectWorldTransform;
    public int value;
    /// <summary>
    /// Updateable entries are never removed by the timer. Later SpawnText calls for the same
    /// followed transform can add to their value.
    /// </summary>
    public bool updateable;

    /// <summary>
    /// a_followTransform must be non-null, because its position is read at once; a_spawnedText must
    /// carry a Text component for later value updates to show.
    /// </summary>
    public EventText(GameObject a_spawnedText, Transform a_followTransform, float a_timeToDisplay, bool a_updateable, int a_value)
    {
        spawnedText = a_spawnedText;
        spawnedTextText = a_spawnedText.GetComponent<Text>();
        followTransform = a_followTransform;
        timeLeftToDisplay = a_timeToDisplay;
        lastFollowObjectWorldTransform = a_followTransform.position;
        updateable = a_updateable;
        value = a_value;
    }
}

public class EventTextManager : MonoBehaviour
{
    [Header("Damage")]
    public GameObject damageText;
    public float damageDisplayDuration;
    [Header("Damage Ability")]
    public GameObject damageAbilityText;
    public float damageAbilityDisplayDuration;
    [Header("Level Up")]
    public GameObject levelUpText;
    public float levelUpDisplayDuration;
    [Header("Score Gain")]
    public GameObject scoreLossText;
    [Header("Block")]
    public GameObject blockText;
    public float blockDisplayDuration;
    [Header("Other")]
    public GameObject directionalTextFollowPrefab;

    List<EventText> text;

    /// <summary>
    /// Assigned in Awake, so the last manager to wake becomes the shared instance.
    /// </summary>
    public static EventTextManager instance;
    void Awake()
    {
        text = new List<EventText>();
        instance = this;
    }

    void Update()
    {
        for (int i = 0; i < text.Count; i++)
        {
            // Unity's overloaded bool test is false once the label object has been destroyed by
            // other code, so the stale entry is dropped. Decrementing i after RemoveAt makes the
            // loop visit the entry that slid into this index.
            if (!text[i].spawnedText)
            {
                Destroy(text[i].spawnedText);
                text.RemoveAt(i);
                i--;
                continue;
            }

            /* Update timer (for updateable text this timer can not run out) */
            text[i].timeLeftToDisplay -= Time.deltaTime;
            // Example: with a 1.5 s duration and 0.5 s frames, the timer reads 1.0, 0.5 and then
            // 0.0, and the label is removed on the third frame. SCORE_GAIN entries start at 0, so
            // they would go on their first frame unless they are updateable.
            if (!text[i].updateable && text[i].timeLeftToDisplay <= 0)
            {
                Destroy(text[i].spawnedText);
                text.RemoveAt(i);
                i--;
                continue;
            }

            /* Update position of the event text */
            if (text[i].followTransform)
            {
                // While the followed object lives, its position is both drawn and saved. Once it
                // is destroyed, the label stays at the last saved world position, which is still
                // passed through WorldToCanvas every frame.
                text[i].spawnedText.transform.localPosition = Helpers.WorldToCanvas(text[i].followTransform.position);
                text[i].lastFollowObjectWorldTransform = text[i].followTransform.position;
            }
            else
            {
                text[i].spawnedText.transform.localPosition = Helpers.WorldToCanvas(text[i].lastFollowObjectWorldTransform);
            }
        }
    }

    public void SpawnText(EventTextType a_type, int a_value, Transform a_followTransform, bool a_updateExisting)
    {
        // Merging happens only when the caller asks for it. The first updateable entry following
        // the same transform gets a_value added and its score text rewritten; for example, a
        // stored 10 plus 5 shows "+ 15" followed by the translated score term.
        if (a_updateExisting)
        {
            for (int i = 0; i < text.Count; i++)
            {
                if (!text[i].updateable || text[i].followTransform != a_followTransform)
                    continue;

                // If ScoreText is absent or Freeze returns false, this match is skipped and the
                // scan continues; if nothing merges, a new label is spawned below.
                if (ScoreText.instance && ScoreText.instance.Freeze())
                {
                        text[i].value += a_value;
                    text[i].spawnedTextText.text = "+ " + text[i].value.ToString() + string.Format(" {0}", GUIUtils.GetTermTranslation("TIPS_SCORE"));
                    return;
                }
            }
        }
        GameObject m_Prefab = null;
        float duration = 0;
        // Each type maps to its own prefab and inspector duration. SCORE_GAIN gets zero, so it
        // lasts only while its entry is updateable.
        switch (a_type)
        {
            case EventTextType.DAMAGE:
                {
                    m_Prefab = damageText;
                    duration = damageDisplayDuration;
                    break;
                }
            case EventTextType.DAMAGE_ABILITY:
                {
                    m_Prefab = damageAbilityText;
                    duration = damageAbilityDisplayDuration;
                    break;
                }
            case EventTextType.LEVEL_UP:
                {
                    m_Prefab = levelUpText;
                    duration = levelUpDisplayDuration;
                    break;
                }
            case EventTextType.SCORE_GAIN:
                {
                    m_Prefab = scoreLossText;
                    duration = 0;
                    break;
                }
            case EventTextType.BLOCK:
                {
                    m_Prefab = blockText;
                    duration = blockDisplayDuration;
                    break;
                }
        }


        // Labels are parented to the HUD, and Update later sets their localPosition from
        // WorldToCanvas.
        GameObject spawnedText = Instantiate(m_Prefab, HUDManager.instance.transform) as GameObject;
        Text spawnedTextText = spawnedText.GetComponent<Text>();

        // LEVEL_UP sets no text here, so it shows whatever text its prefab carries.
        switch (a_type)
        {
            case EventTextType.DAMAGE:
            case EventTextType.DAMAGE_ABILITY:
                {
                    spawnedTextText.text = a_value.ToString();
                    break;
                }
            case EventTextType.SCORE_GAIN:
                {
                    spawnedTextText.text = "+ " + a_value.ToString() + string.Format(" {0}", GUIUtils.GetTermTranslation("TIPS_SCORE"));
                    break;
                }
            case EventTextType.BLOCK:
                {
                    spawnedTextText.text = GUIUtils.GetTermTranslation("TIPS_BLOCKED");
                    break;
                }
        }

        // a_updateExisting also becomes the new entry's updateable flag, so only labels spawned
        // with merging on can receive later merges.
        EventText et = new EventText(spawnedText, a_followTransform, duration, a_updateExisting, a_value);
        text.Add(et);
    }
    
    /// <summary>
    /// Creates a world object that moves along a_direction and attaches a non-updateable label that
    /// follows it.
    /// </summary>
    public void SpawnDirectionMoveText(EventTextType a_type, int a_value, Vector3 a_startPos, Vector3 a_direction)
    {
        GameObject spawnedText = Instantiate(directionalTextFollowPrefab, a_startPos, Quaternion.identity); 
        spawnedText.GetComponent<MoveInDirection>().direction = a_direction;

        float duration = 0;
        switch (a_type)
        {
            case EventTextType.DAMAGE:
                {
                    duration = damageDisplayDuration;
                    break;
                }
            case EventTextType.DAMAGE_ABILITY:
                {
                    duration = damageAbilityDisplayDuration;
                    break;
                }
            case EventTextType.LEVEL_UP:
                {
                    duration = levelUpDisplayDuration;
                    break;
                }
            case EventTextType.SCORE_GAIN:
                {
                    duration = 0;
                    break;
                }
            case EventTextType.BLOCK:
                {
                    duration = blockDisplayDuration;
                    break;
                }
        }
        // The mover outlives the label's display time by 0.1 s, so the label's own timer runs out
        // while the mover still exists.
        Destroy(spawnedText, duration + 0.1f);

        // A delayed Destroy leaves the object alive for now, so this check passes right after
        // Instantiate.
        if (spawnedText)
            SpawnText(a_type, a_value, spawnedText.transform, false);
    }
}
