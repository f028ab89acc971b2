/*
 * Cycles m_sprites on a child Image, showing frame 0 in Start and stepping forward whenever more
 * than m_sep seconds have built up. After the last frame it wraps to 0 and uses up one of
 * m_loopcount. Once none are left, the current sprite stays.
 */
using UnityEngine;
using UnityEngine.UI;
public class startmovie : MonoBehaviour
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
        show(m_curFrame);


    }
    private Image m_Image;
    private float m_delta = 0;
    private int m_curFrame = 0;
    private GameObject m_targetobj = null;
    private bool m_enabled = false;



    public void show(int frame)//frame 0,1,2
    {
        if (m_loopcount <= 0)
            return;

        // With 3 sprites and m_loopcount 2, the sprites run 0,1,2,0,1,2,0 and then stop on 0. An
        // empty array makes the index below throw.
        if (frame >= this.FrameCount)
        {
            frame = 0;
            m_curFrame = frame;
            m_loopcount--;

        }

        this.m_Image.sprite = m_sprites[frame];

    }

    // Update is called once per frame
    void Update()
    {


        m_delta += Time.deltaTime;
        if (m_delta > m_sep)
        {
            // Resetting to 0 drops the overshoot. At 60 fps the sum first passes 0.1 on the 7th
            // frame, so the sprite changes about every 0.117 s.
            m_delta = 0f;

            m_curFrame++;
            show(m_curFrame);
        }
    }
}
