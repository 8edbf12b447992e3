/*
 * Captures images in two ways. The configured key saves a full screen capture, enlarged by
 * sizeMultiplier, under a name built from the local date and time. B starts TakePhoto, which
 * renders every listed camera into one render texture and crops a centred area of the set aspect
 * ratio. It keeps the result as mTexture, writes it as a PNG to persistent data and opens the
 * share panel. The latest-awakened instance is exposed through Instance.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Screenshot : MonoBehaviour
{
    #region Nested Classes (1) 

    [System.Serializable]
    public class QualitySettings
    {
        #region Fields (3) 

        public int antiAliasing = 1;

        public int imageHight = 1024;

        public int jpgEncodeQuality = 90;

        #endregion Fields 
    }

    #endregion Nested Classes 

    #region Fields (7) 

    public float aspectRatio = 1;

    public Texture2D mTexture;

    public Screenshot.QualitySettings defaultQualitySettings;

    public Screenshot.QualitySettings highQualitySettings;

    [SerializeField]
    private Camera[] mCameras;

    [SerializeField]
    private KeyCode key = KeyCode.S;

    [SerializeField, Range(0, 80)]
    private int sizeMultiplier = 4;

    private static Screenshot instance;

    #endregion Fields 

    #region Properties (1) 

    public static Screenshot Instance
    {
        get { return instance; }
    }

    #endregion Properties 

    #region Methods (9) 

    // Private Methods (5) 

    private void Awake()
    {
        instance = this;
    }

    private void Enable()
    {
    }

    public Sprite getSprite()
    {
        // Wraps the last photo in a sprite with its pivot at the bottom-left corner.
        return Sprite.Create(mTexture, new Rect(0f, 0f, mTexture.width, mTexture.height), new Vector2(0f, 0f));
    }

    private void Disable()
    {
        // Sends every camera back to drawing on screen.
        for (int i = 0; i < mCameras.Length; i++)
        {
            mCameras[i].targetTexture = null;
        }
    }

    private void Update()
    {

        if (Input.GetKeyDown(key))
        {
            string fileName = "Screenshot_";
            // Slashes and colons are removed from the culture-formatted date and time so they stay
            // out of the file name.
            string date = System.DateTime.Now.ToShortDateString().Replace("/", "");
            string time = System.DateTime.Now.ToLongTimeString().Replace(":", "");
            fileName += date + "_" + time + ".png";

            Debug.Log("Screenshot saving to: " + fileName);
            ScreenCapture.CaptureScreenshot(fileName, sizeMultiplier);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            TakePic();
        }
    }

    //PUBLIC

    public IEnumerator TakePhoto()
    {
        yield return new WaitForEndOfFrame();
        QualitySettings qualitySettings = highQualitySettings;

        int hight = qualitySettings.imageHight;
        // Width keeps the screen's aspect with integer division: a 1920x1080 screen at height 1024
        // gives 1820.
        int width = Screen.width * hight / Screen.height;

        RenderTexture mRender = new RenderTexture(width, hight, 24);
        mRender.antiAliasing = qualitySettings.antiAliasing;

        for (int i = 0; i < mCameras.Length; i++)
        {
            // Each camera draws in turn into the same texture, one frame apart.
            mCameras[i].targetTexture = mRender;
            mCameras[i].Render();
            yield return new WaitForEndOfFrame();
        }

        RenderTexture.active = mRender;

        // Centre crop: aspect 1 on an 1820x1024 texture reads 1024x1024, starting at x 398.
        int snapshotWidth = Mathf.FloorToInt(mRender.height * aspectRatio);
        int snapshotHeight = mRender.height;

        mTexture = new Texture2D(snapshotWidth, snapshotHeight, TextureFormat.ARGB32, false);

        // ReadPixels reads from RenderTexture.active, which is why that is set first.
        mTexture.ReadPixels(new Rect((mRender.width - snapshotWidth) / 2, 0, snapshotWidth, snapshotHeight), 0, 0);
        mTexture.Apply();

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < mCameras.Length; i++)
        {
            mCameras[i].targetTexture = null;
        }

        RenderTexture.active = null;

        Destroy(mRender);

        byte[] bytes = mTexture.EncodeToPNG();

        // The name is a new GUID's hash padded to ten digits, so a clash is unlikely but possible;
        // negative hashes keep their minus sign.
        string filename = GetImageName(System.Guid.NewGuid().GetHashCode());
        string filePath = BaseScreenshotPath + filename;

        System.IO.File.WriteAllBytes(filePath, bytes);
        Debug.Log("Screenshot saved to " + filePath);

        yield return new WaitForEndOfFrame();

        PanelManager.Instance.EnableScreen(PanelID.Share);
    }

    public void TakePic()
    {
        StartCoroutine(TakePhoto());
    }

    // STATIC

    private static string BaseScreenshotPath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    private static string GetImageName(int screenshotId)
    {
        return "warrior_" + screenshotId.ToString("D010") + ".png";
    }

    #endregion Methods 
}
