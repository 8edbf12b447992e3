/*
 * Plays a full-screen transition. Show colors the images and starts an "out" phase in which
 * image_out scales up from 0.05 to 10. HoldAnimation then waits the delay, fires the stored
 * callback once and starts an "in" phase that scales image_in the same way, after which Hide
 * deactivates the panel. Update drives both phases through isStartOut and isStartIn and the shared
 * changeValue, and at most one of the flags is set at a time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公用的loading
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;

    private Vector3 srcVec = new Vector3(0.05f, 0.05f, 1);
    [SerializeField]
    private Image image_in;
    [SerializeField]
    private Image image_out;
    [SerializeField]
    private GameObject loadingText;

    [SerializeField]
    private Image image_in_left;
    [SerializeField]
    private Image image_in_right;
    [SerializeField]
    private Image image_in_up;
    [SerializeField]
    private Image image_in_bottom;

    private float m_speed = 1.5f;
    private float m_speed2 = 0.3f;

    private float changeValue;
    private bool isStartOut;
    private bool isStartIn;

    /// <summary>
    /// Static so Show can store the delay and the callback before any instance exists; each Show
    /// call replaces the previous values.
    /// </summary>
    private static float m_delayTime = 1;

    private static Action loadingCompleted;

    private float m_speedRate = 1;
    private float m_AddedValue = 0.5f;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        Hide();
    }

    private void Init(Color _showColor)
    {
        // Stopping coroutines keeps a HoldAnimation left over from an earlier Show from starting
        // the in phase during this new out phase.
        StopAllCoroutines();
        ResetImageColor(_showColor);

        loadingText.SetActive(false);

        changeValue = srcVec.x;

        m_speedRate = 1;
        m_AddedValue = 0.5f;

        image_out.transform.localScale = srcVec;
        image_in.transform.localScale = srcVec;
        image_out.gameObject.SetActive(true);
        image_in.gameObject.SetActive(false);
        isStartOut = true;
        isStartIn = false;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    private void ResetImageColor(Color _showColor)
    {
        image_in.color = _showColor;
        image_out.color = _showColor;

        image_in_left.color = _showColor;
        image_in_right.color = _showColor;
        image_in_up.color = _showColor;
        image_in_bottom.color = _showColor;
    }

    private void Update()
    {
        if (isStartOut)
        {
            // m_speedRate rises by 0.5 every frame, so the step keeps growing: at 60 fps the first
            // frame adds about 0.025 and the tenth about 0.14. Because the rate rises per frame,
            // the duration depends on frame rate.
            changeValue = changeValue + Time.deltaTime * m_speed * m_speedRate;
            m_speedRate += m_AddedValue;

            this.image_out.transform.localScale = new Vector3(changeValue, changeValue, 1);
            if (changeValue >= 10f)
            {
                this.changeValue = this.srcVec.x;
                this.isStartOut = false;
                this.StartCoroutine(HoldAnimation());
                this.image_in.gameObject.SetActive(true);

                this.loadingText.SetActive(true);
            }
        }
        if (isStartIn)
        {
            // m_speedRate is not reset between the phases, so the in phase begins at the rate the
            // out phase had reached.
            changeValue = changeValue + Time.deltaTime * this.m_speed2 * m_speedRate;
            m_speedRate += m_AddedValue;
            this.image_in.transform.localScale = new Vector3(changeValue, changeValue, 1);
            if (changeValue >= 10f)
            {
                this.isStartIn = false;
                Hide();
            }
        }
    }

    private IEnumerator HoldAnimation()
    {
        if (MenuManager.instance != null)
        {
            MenuManager.instance.ChangePropertyState();
        }
        yield return new WaitForSeconds(m_delayTime);
        loadingCompleted?.Invoke();
        loadingCompleted = null;

        this.loadingText.SetActive(false);
        this.image_out.gameObject.SetActive(false);
        isStartIn = true;
    }

    public static void Show(Color _showColor, float _delayTime = 1, Action loadCompleted = null)
    {
        m_delayTime = _delayTime;

        loadingCompleted = loadCompleted;

        if (Instance != null)
        {
            Instance.Init(_showColor);
            return;
        }

        // Awake sets Instance once the new object is active, and SetActive(true) undoes the Hide
        // that Awake calls, so Instance is ready for Init below.
        GameObject go = Instantiate(Resources.Load("LoadingPanel"), GameObject.Find("Canvas_AlwaysInFront").transform) as GameObject;
        go.SetActive(true);
        Instance.Init(_showColor);
    }

    public static void Hide()
    {
        if (Instance != null)
        {
            if (Instance.gameObject.activeSelf)
            {
                Instance.gameObject.SetActive(false);
            }
        }
    }

}
