using UnityEngine;

/// <summary>
/// The life bar over a unit or a tower: its x scale is the fill, life / maxlife, and it stands the
/// given height above the position it is given.
/// </summary>
public class LifeBar : MonoBehaviour
{
    private float m_yscale = 1f;

    /// <summary>
    /// height is how far above its owner the bar stands (Defender places it itself); yscale is the
    /// bar's thickness.
    /// </summary>
    public void Ini(float life, float maxlife, float height = 2.5f, float yscale = 1f)
    {
        m_yscale = yscale;
        UpdateLife(life, maxlife);
    }

    public void UpdateLife(float life, float maxlife)
    {
        this.transform.localScale = new Vector3(Mathf.Clamp01(life / maxlife), m_yscale, 1f);
    }

    public void SetPosition(Vector3 pos, float height)
    {
        this.transform.position = new Vector3(pos.x, pos.y + height, pos.z);
    }
}
