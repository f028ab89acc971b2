using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Plays m_sprites as a frame animation over a target object once enable_show has been called;
/// nothing advances before that.
/// </summary>
public class UIMovie : MonoBehaviour
{
    public int FrameCount
    {
        get
        {
            return m_sprites.Length;
        }
    }

    public Sprite[] m_sprites;
    public float m_sep = 0.1f;
    public int m_loopcount = int.MaxValue;

    // Use this for initialization
    void Start()
    {
        m_Image = this.gameObject.transform.GetComponentInChildren<Image>();
        Translator.Log("start show m_curFrame=" + m_curFrame);


    }
    private Image m_Image;
    private float m_delta = 0;
    private int m_curFrame = 0;
    private GameObject m_targetobj = null;
    private bool m_enabled = false;

    /// <summary>
    /// Must be called before frames advance, because show reads m_targetobj and would throw on
    /// null.
    /// </summary>
    public void enable_show(GameObject targetobj)
    {
        m_enabled = true;
        m_targetobj = targetobj;
        this.transform.position = (Camera.main.WorldToScreenPoint(m_targetobj.transform.position));

    }

    public void show(int frame)//frame 0,1,2
    {
        // Once every loop is used up, the last sprite stays on screen and nothing else happens.
        if (m_loopcount <= 0)
            return;

        // Wrapping past the last frame restarts at 0 and uses up one loop; with the default
        // int.MaxValue the playback effectively never ends.
        if (frame >= this.FrameCount)
        {
            frame = 0;
            m_curFrame = frame;
            m_loopcount--;

        }

        this.m_Image.sprite = m_sprites[frame];

        this.transform.position = (Camera.main.WorldToScreenPoint(m_targetobj.transform.position));
        // The target needs a Renderer whose material has a main texture, or this line throws.
        Vector2 wvec = Camera.main.WorldToScreenPoint(m_targetobj.GetComponent<Renderer>().material.mainTexture.texelSize) - Camera.main.WorldToScreenPoint(Vector3.zero);

        Vector2 hvec = Camera.main.WorldToScreenPoint(m_sprites[frame].bounds.size) - Camera.main.WorldToScreenPoint(Vector3.zero);

        float hy = hvec.y;
        float hx = hvec.x;

        // Scale is the target's projected size divided by the sprite's projected size, times 1.5,
        // so the frames cover about one and a half times the target. A size projects as the
        // difference of two projected points, so the camera's position drops out.
        this.gameObject.transform.localScale = new Vector3(
            wvec.x * m_targetobj.transform.localScale.x / hx * 1.5f,
            wvec.y * m_targetobj.transform.localScale.y / hy * 1.5f,
            1);
        Translator.Log("Screen.width=" + Screen.width);
        Translator.Log("Screen.height=" + Screen.height);
        Translator.Log("hx=" + hvec.x);
        Translator.Log("hy=" + hvec.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_enabled)
        {
            return;
        }

        m_delta += Time.deltaTime;
        // The timer resets to 0 rather than subtracting m_sep, so any overshoot is dropped and
        // playback runs a little slower than one frame per m_sep.
        if (m_delta > m_sep)
        {
            m_delta = 0f;

            m_curFrame++;
            show(m_curFrame);
        }
    }
}
