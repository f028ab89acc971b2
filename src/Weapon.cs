/*
 * A projectile that, once emit supplies the shooter, the target and the stats, slides toward where
 * the target stood at launch and deals damage when it touches that target's collider. Damage goes
 * to the target's Card if it has one, otherwise to its Defender. When SetDamage returns true, the
 * shooter's Card gets IncreaseDiedEmeCount(1). The projectile is destroyed on that hit, on
 * reaching the launch point, or 10 s after emit, whichever comes first.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{

    private GameObject m_myObj;
    private GameObject m_myCard;
    private GameObject m_target;
    private Transform m_target_transform;
    private Vector3 m_target_pos;

    private float m_speed;
    private bool inited = false;
    private bool m_ismy;
    private float m_damage;
    private float m_hit;

    private string m_weapname;

    /// <summary>
    /// Set together with Destroy because Unity removes the object only at the end of the frame. The
    /// flag stops a second trigger in that same frame from dealing damage again.
    /// </summary>
    private bool m_deleted = false;

    private float m_time = 10;
    //时间限制，强制无论打到不到目标都自动消失
    void exit()
    {
        Destroy(gameObject);
        m_deleted = true;
    }


    public void emit(GameObject mycard, GameObject my, GameObject target, float speed, bool ismy, float damage, float hit, string weapname)
    {
        GameManager.getInstance().playAttack(weapname);

        m_myCard = mycard;
        m_myObj = my;

        m_ismy = ismy;
        m_target = target;
        m_target_transform = target.transform;
        // Captured once at launch, so Update heads for this point and not for wherever the target
        // moves later.
        m_target_pos = target.transform.position;
        m_speed = speed;

        m_damage = damage;
        m_hit = hit;
        m_weapname = weapname;
        inited = true;


        WeaponRotateTo(m_myObj);
        Invoke("exit", m_time);
    }

    void WeaponRotateTo(GameObject obj)
    {
        // This turns the shooter, not the projectile. x and y come from the target, but z is
        // mirrored around the shooter as 2*shooter.z - target.z. For a shooter at z 0 and a target
        // at z 5, it looks at z -5.
        Vector3 targetEndPos = new Vector3(m_target_transform.position.x, m_target_transform.position.y, obj.gameObject.transform.position.z + (obj.gameObject.transform.position.z - m_target_transform.position.z));

        obj.transform.LookAt(targetEndPos);
    }

    void Start()
    {


    }

    
    public void RotateTo()
    {
        Vector3 srce = this.transform.eulerAngles;
        this.transform.LookAt(m_target.gameObject.transform);
        Vector3 dst = this.transform.eulerAngles;
        // Turns the yaw toward the target by at most 120 degrees per second and keeps pitch and
        // roll unchanged.
        float y = Mathf.MoveTowardsAngle(srce.y, dst.y, 120 * Time.deltaTime);
        this.transform.eulerAngles = new Vector3(srce.x, y, srce.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's Vector3 == treats points within a tiny tolerance as equal, so the projectile is
        // destroyed once Lerp brings it close enough to the launch point.
        if (inited)
        {
            //定位轰炸
            if (m_target_pos == this.transform.position)
            {
                Destroy(gameObject);
                return;
            }

            // Each frame covers the fraction deltaTime*speed of the remaining distance. For
            // example, speed 5 at 0.02 s per frame moves 10% of it. A fraction of 1 or more clamps
            // to the point.
            this.transform.position = Vector3.Lerp(this.transform.position, m_target_pos, Time.deltaTime * m_speed);
        }

    }
    void OnTriggerEnter(Collider other)
    {
        if (m_target == null || m_deleted == true)
            return;
        if (other.gameObject != m_target.gameObject)
        {
            return;
        }

        Card card = m_target.GetComponent<Card>();
        if (card != null)
        {
            if (card.SetDamage(m_damage, m_hit, m_weapname) == true)
            {
                card.StopAttacActionTimer();
                Card c1 = m_myCard.GetComponent<Card>();
                if (c1)
                {
                    c1.IncreaseDiedEmeCount(1);
                }
                else
                {
                    Debug.LogError("not get card...........");
                }
            }
            Destroy(gameObject);
            m_deleted = true;

        }
        else
        {
            Defender defender = m_target.GetComponent<Defender>();
            if (defender != null)
            {
                if (defender.SetDamage(m_damage, m_hit, m_weapname) == true)
                {
                    defender.StopAttacActionTimer();
                    Card c1 = m_myCard.GetComponent<Card>();
                    if (c1)
                    {
                        c1.IncreaseDiedEmeCount(1);
                    }
                }
                Destroy(gameObject);
                m_deleted = true;
            }
        }
    }
}
