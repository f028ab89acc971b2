/*
 * Drives one battlefield unit from setup to death. initcard pulls its stats from the GameManager
 * singleton and builds its name label, level label and life bar. After that, Update picks a target
 * each frame, turns and moves toward it, and starts a repeating attack timer once the target is in
 * range. Ground units head for the nearest of four bridge objects whenever a bridge is closer than
 * the chosen foe. Each timer tick spawns weapon objects, and damage returns through SetDamage,
 * which can end a temporary boost and, on death, unregisters and destroys the unit. Near-combat
 * demo cards claim the x or z side of a Card target through its two-slot direction_have_enemy
 * array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Card : MonoBehaviour
{
    /// <summary>
    /// Current and maximum hit points. initcard overwrites both, SetDamage and the heal cases of
    /// StartDaZhao change m_life, and m_maxlife caps every heal.
    /// </summary>
    public float m_life = 20.0f;
    public float m_maxlife = 20.0f;

    /// <summary>
    /// Units per second for each MoveTowards step, also handed to every spawned Weapon; at 2 and 60
    /// frames per second a step is about 0.033.
    /// </summary>
    public float m_speed = 2.0f;

    /// <summary>
    /// Attack reach on the x-z plane: MoveTo starts attacking once the flat distance is at most
    /// this, side slots place the unit exactly this far from the target, and multi cards gather
    /// every foe within it.
    /// </summary>
    public int m_range = 1;

    /// <summary>
    /// Search radius passed to every GameManager target lookup in FindAttackTarget.
    /// </summary>
    public int m_viewrange = 10;


    /// <summary>
    /// Recomputed by FindAttackTarget every frame; it can be a foe from the other camp or a bridge
    /// object.
    /// </summary>
    public GameObject m_currentTarget;

    /// <summary>
    /// Targets of the volley being fired; EmitWeapon clears and rebuilds it on each call.
    /// </summary>
    public List<GameObject> m_currentTargetList; 

    private GameObject m_text;
    private GameObject m_lv;
    public enum TYPE_ID
    {
        GROUND,
        AIR
    }
    /// <summary>
    /// Only GROUND units look up a bridge when picking a target, so AIR units go straight for foes.
    /// </summary>
    public TYPE_ID m_type = TYPE_ID.GROUND;

    //life bar
    public GameObject m_lifeBarObject;
    /// <summary>
    /// Created in initcard; its transform also anchors the damage and heal popups, and OnDisable
    /// destroys it.
    /// </summary>
    protected LifeBar m_bar;

    //attack info
    public float m_attacktime = 2;
    /// <summary>
    /// Hit chance from the table, passed to each Weapon; a defender's SetDamage misses when its
    /// roll falls below 1 - hit.
    /// </summary>
    public float m_hit = 0;
    /// <summary>
    /// Damage per shot; StartDaZhao multiplies m_damage_old rather than this value, so repeated
    /// boosts never compound, and StopDaZhao restores it.
    /// </summary>
    private float m_damage = 1;
    private float m_damage_old = 1;

    /// <summary>
    /// Incoming SetDamage calls left before a boost ends; zero means no countdown is running.
    /// </summary>
    private int m_dazhaotimes;

    /// <summary>
    /// Key for every GameManager stat lookup and for the weapon prefab chosen in EmitWeapon.
    /// </summary>
    public CardData.CardName m_Cardname;

    // level of card
    private int m_level = 1;

    // target types
    private string m_target;

    // which camp
    public bool m_Enemy = false;

    //this card is inited;
    public bool inited = false;
    private int m_cost = 1;

    //first attack
    private bool m_firstAttack = true;

    private int m_singledazhao = 3;
    private int m_mutidazhao = 2;
    private float m_singleflood = 0.25f;
    private float m_mutiflood = 0.1f;

    /// <summary>
    /// Bridge waypoints for this unit alone; resetBridge refills it, and MoveTo drops a reached
    /// bridge while three or more remain.
    /// </summary>
    public List<GameObject> m_BridgeList = new List<GameObject>();

    //danger behaviour 
    public enum State
    {
        IDLE,
        WALK,
        ATTACK,
        DANGER
    }
    /// <summary>
    /// initcard sets IDLE and Start sets WALK; MoveTo sets ATTACK the first time a foe is in range.
    /// Only initcard sets it back, so the attack timer starts once per unit.
    /// </summary>
    public State state = State.IDLE;

    /// <summary>
    /// Turns DANGER into ATTACK and leaves the other states unchanged.
    /// </summary>
    private void StateControl()
    {
        switch(state)
        {
            case State.IDLE:
                break;
            case State.WALK:
                break;
            case State.ATTACK:
                break;
            case State.DANGER:
                state = State.ATTACK;
                break;
            default:
                break;
        }
    }

    //m_Enemy is opposite from all!
    public void initcard(CardData.CardName name, int level, bool r_enemy)
    {
        // Resets state and side slot, builds the labels, copies every stat from GameManager,
        // creates the life bar and picks a first target; inited is set last, so Update does
        // nothing until all of this is done.
        state = State.IDLE;
        m_direction = -1;
        m_Cardname = name;
        m_level = level;
        m_Enemy = r_enemy;

        // The name label is red for the enemy camp and white otherwise; updateTxt later parents it
        // to the Canvas and keeps it above the unit.
        m_text = Instantiate(Resources.Load("card_obj/name_txt")) as GameObject;
        m_text.GetComponent<UnityEngine.UI.Text>().text = GameManager.getInstance().getCardName(m_Cardname, m_level, m_Enemy);
        if (m_Enemy)
        {
            m_text.GetComponent<UnityEngine.UI.Text>().color = Color.red;
        }
        else
        {
            m_text.GetComponent<UnityEngine.UI.Text>().color = Color.white;
        }

        m_lv = Instantiate(Resources.Load("card_obj/lv_txt")) as GameObject;
        m_lv.GetComponent<UnityEngine.UI.Text>().text = GameManager.getInstance().getCardLevel(m_Cardname, m_level, m_Enemy);
        if (m_Enemy)
        {
            m_lv.GetComponent<UnityEngine.UI.Text>().color = Color.red;
        }
        else
        {
            m_lv.GetComponent<UnityEngine.UI.Text>().color = Color.white;
        }
       

        
        // Life is the table value divided by calculate_adust_hp, so 200 over 10 gives 20 for both
        // m_life and m_maxlife.
        m_life = m_maxlife = GameManager.getInstance().getLife(m_Cardname, m_level, m_Enemy)/GameManager.getInstance().calculate_adust_hp();

       
        m_speed = GameManager.getInstance().getSpeed(m_Cardname, m_level, m_Enemy);

        m_range = GameManager.getInstance().getRange(m_Cardname, m_level, m_Enemy);

        m_target = GameManager.getInstance().getTarget(m_Cardname, m_level, m_Enemy);

        m_attacktime = GameManager.getInstance().getAttacktime(m_Cardname, m_level, m_Enemy);

        // The base damage is kept in m_damage_old so a boost can be undone later.
        m_damage_old= m_damage = GameManager.getInstance().getDamage(m_Cardname, m_level, m_Enemy);

        m_hit = GameManager.getInstance().gethit(m_Cardname, m_level, m_Enemy);

        m_viewrange = GameManager.getInstance().getviewRange(m_Cardname, m_level, m_Enemy);

        m_cost = GameManager.getInstance().getCost(m_Cardname, m_level, m_Enemy);

        // The life bar is a separate object, not a child, so Update must move it each frame and
        // OnDisable must destroy it.
        GameObject obj = Instantiate(m_lifeBarObject);
        obj.transform.position = this.transform.position;
        m_bar = obj.GetComponent<LifeBar>();
        m_bar.Ini(m_life, m_maxlife);

        // Bridges must be loaded before FindAttackTarget, which reads m_BridgeList for ground
        // units.
        this.resetBridge();

        m_currentTarget = this.FindAttackTarget();

        // Seeding m_lastTarget keeps the first Update from treating the first target as a change
        // and clearing slots.
        m_lastTarget = m_currentTarget;

        inited = true;
    }

    /// <summary>
    /// Empties the list and appends four scene lookups by name; a missing object is added as null.
    /// </summary>
    void resetBridge()
    {

       for(int i = m_BridgeList.Count - 1;i >= 0;i--)
        {
            // Removing from the end empties the list before the four new lookups are appended.
            m_BridgeList.RemoveAt(i);

        }
        GameObject obj = GameObject.Find("BridgeA");
       m_BridgeList.Add(obj);

        obj = GameObject.Find("BridgeB");
        m_BridgeList.Add(obj);

        obj = GameObject.Find("BridgeC");
        m_BridgeList.Add(obj);

        obj = GameObject.Find("BridgeD");
        m_BridgeList.Add(obj);
    }
    public GameObject m_lastTarget;
    /// <summary>
    /// Linear scan for the bridge nearest ori by 3D distance. It returns null on an empty list, a
    /// null ori or a null first entry. For bridges at distances 8, 5, 6 and 9, index moves from 0
    /// to 1 and stays there, so the second bridge wins. Ties keep the earlier bridge because the
    /// test is strictly less than.
    /// </summary>
    public GameObject FindClosedBridge(GameObject ori)
    {

        if(m_BridgeList.Count<=0)
        {
            return null;
        }

        if (ori==null)
        {
            return null;
        }
        int index = -1;
        GameObject bridge=  m_BridgeList.ToArray()[0];
        if (bridge == null)
        {
            return null;
        }
        Debug.Log("[FindClosedEnemy]obj = " + bridge);
        float targetDistance = Vector3.Distance(ori.transform.position, bridge.transform.position);
        index = 0;
        for (int i = 1; i < m_BridgeList.Count; i++)
        {
            
             bridge = m_BridgeList.ToArray()[i];
            float distance = Vector3.Distance(ori.transform.position, bridge.transform.position);

            if (distance < targetDistance)
            {
                targetDistance = distance;
                index = i;
            }
         
        }
      
        return m_BridgeList.ToArray()[index];


    }

    /// <summary>
    /// Decides whether the bridge beats the card target. It returns false with no bridge and true
    /// with a bridge but no card. Otherwise it returns true only when the bridge is strictly
    /// closer: a bridge 3 away beats a foe 5 away, and a tie goes to the foe.
    /// </summary>
    public bool CheckTargetBrige(GameObject ori ,GameObject bridge,GameObject obj)
    {
        if (bridge == null)
        {
            return false;
        }
        if (obj == null)
        {
            return true;
        }
        float distanceBridge = Vector3.Distance(ori.transform.position, bridge.transform.position);
        float distanceCard = Vector3.Distance(ori.transform.position, obj.transform.position);

        if(distanceBridge<distanceCard)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any object whose name contains Bridge counts, which is how MoveTo tells a waypoint from a
    /// foe.
    /// </summary>
    private bool IsBridge(GameObject obj)
    {
        if(obj.name.Contains("Bridge"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes two candidates, a bridge for ground units and a foe from the other camp, then lets
    /// CheckTargetBrige choose; player cards search the enemy list and enemy cards search the owner
    /// list. Demo cards first try the IsFirst lookup and fall back to the closest foe when it
    /// yields null. Returns null when getInstance() is falsy.
    /// </summary>
    private GameObject FindAttackTarget()
    { 
        if (GameManager.getInstance())
        {
            //get target
            GameObject field1 = null;
            GameObject field2 = null;
            

            if (m_Enemy==false)
            {
                //player
                //field1为桥头,field2为攻击目标
                if (m_type == TYPE_ID.GROUND)
                {
                    field1 = FindClosedBridge(this.gameObject);
                }
                if (isDemocards())
                {
              
                    field2 = GameManager.getInstance().IsFirstEnemy(this.gameObject, m_target, m_viewrange);
                }

                if (field2 == null)
                {
                    field2 = GameManager.getInstance().FindClosedEnemy(this.gameObject, m_target, m_viewrange);
                }

            }
            else
            {
                //npc
                if (m_type == TYPE_ID.GROUND)
                {
                    field1 = FindClosedBridge(this.gameObject);
                }

                if (isDemocards())
                {
                    field2 = GameManager.getInstance().IsFirstOwner(this.gameObject, m_target, m_viewrange);
                }

                if (field2 == null)
                {
                    field2 = GameManager.getInstance().FindClosedOwner(this.gameObject, m_target, m_viewrange);
                }

            }

            // With no foe in view, a ground unit takes the bridge, so it keeps walking toward it.
            if(CheckTargetBrige(this.gameObject, field1, field2))
            {
                return field1;
                
            }

            return field2;
           

         }
        return null;
    }

    // Use this for initialization
    void Start()
    {
        // If initcard runs right after Instantiate, Start runs later and replaces the IDLE it set
        // with WALK.
        state = State.WALK;
    }

    /// <summary>
    /// Runs on disabling and on destruction. A dead unit leaves the owner or enemy list for its
    /// camp and takes its life bar with it; the labels are destroyed only in SetDamage's death
    /// path.
    /// </summary>
    private void OnDisable()
    {
        if (GameManager.getInstance())
        {
            if (m_Enemy==false)
            {
                GameManager.getInstance().RemoveOwner(this.gameObject);
            }
            else
            {
                GameManager.getInstance().RemoveEnemy(this.gameObject);
            }

        }


        if(m_bar)
        {
            Destroy(m_bar.gameObject);
        }
    }
    //uniqe cards
    private bool isDemocards()
    {
        // True for exactly four names. These units skip RotateTo, use the IsFirst target lookups
        // and take the slot-based branches of MoveTo.
        switch(m_Cardname)
        {
            case CardData.CardName.SINGLE_FAR:
                return true;
            case CardData.CardName.SINGLE_NEAR:
                return true;
            case CardData.CardName.MUTI_NEAR:
                return true;
            case CardData.CardName.MUTI_FAR:
                return true;
            default:
                break;
        }
        return false;
    }

    void Update()
    {
		// Nothing runs until initcard has filled the stats and created the labels and bar.
		if (!inited) {
			return;
		}
        this.updateTxt();

        // Retargeting every frame lets a closer bridge or foe take over. On null the unit stands
        // still and skips the rest of Update, including the click check.
        m_currentTarget = this.FindAttackTarget(); 

        if (m_currentTarget == null)
        {
            return;
        }

        // A changed target frees the side held on the old one and resets the chosen approach
        // side, so the next MoveTo call picks a free side around the new target.
        if(m_lastTarget!= m_currentTarget)
        {
            Debug.LogError("have changed object>>>>>>>>>>>>>>>>>>>>>"+"");
            ClearTargetInfo(m_lastTarget);
            m_direction = -1;
        }
        m_lastTarget = m_currentTarget;


        //m_currentTarget can not be assigned as null at this point

        if(isDemocards()==false)
        {
            // Demo cards keep their facing; other cards turn toward the target at a capped rate.
            this.RotateTo();
        }
        
        this.MoveTo();

        //update life bar position
        if (m_bar)
        {
            if (m_Enemy == false)
            {
                // Both camps use the same 2.5 offset above the unit.
                m_bar.SetPosition(this.transform.position, 2.5f);
            }
            else
            {
                m_bar.SetPosition(this.transform.position, 2.5f);
            }

         
        }

        // A left click whose raycast lands on this unit can trigger StartDaZhao. Only selections 1
        // and 3 pass, no boost may be running, and validCard is asked about the zero-based slot,
        // so selection 3 checks slot 2.
        if (Input.GetButtonDown("Fire1"))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(r, out hitInfo))
            {
                GameObject hitObject = hitInfo.transform.gameObject;

                if (hitObject == this.gameObject)
                {
                    int selectIndex = GameManager.getInstance().GetSelectCardIndex(true);
                    if (selectIndex == 1 || selectIndex == 3)
                    {
                        if (getDazhao() == false)
                        {
                            if (GameManager.getInstance().validCard(selectIndex - 1, true))
                            { 
                                StartDaZhao();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True while a damage boost from selection 1 or 2 runs; heals never set it.
    /// </summary>
    bool m_isUsingDazhao = false;
    /// <summary>
    /// Marker from GameManager.showSelect shown during a boost; destroyed when the boost ends or
    /// the unit dies.
    /// </summary>
    public GameObject m_dazhao;

    public bool getDazhao()
    {
        return m_isUsingDazhao;
    }

    public void setDazhao(bool r_is)
    {
        m_isUsingDazhao = r_is;

    }

    /// <summary>
    /// Undoes a boost: damage returns to the base value, scale becomes 4 on each axis, and the
    /// marker is destroyed before the flag clears.
    /// </summary>
    private void StopDaZhao()
    {
        m_damage = m_damage_old;
        this.transform.localScale = new Vector3(4, 4, 4);
        if (m_dazhao)
        {
            Destroy(m_dazhao);
            m_dazhao = null;
        }

        this.setDazhao(false);
    }
    /// <summary>
    /// Places both labels at the screen point above the unit each frame; the level label reuses the
    /// name label's screen y and z, so the two share one height.
    /// </summary>
    private void updateTxt()
    {
        // The label height is the collider's world height; bounds already take in the local scale.
        float txtUp = this.GetComponent<Collider>().bounds.size.y;
        float scaleTxtUp = this.transform.localScale.y;
        float unilyHeight = txtUp;

        float lvUp = this.GetComponent<Collider>().bounds.size.x;
        float lvUpScale = this.transform.localScale.x;
        float linlvUp = lvUp * lvUpScale;

        if (m_text)
        {
            Vector3 v3 = new Vector3(this.transform.position.x,
                 this.transform.position.y + unilyHeight,
                 this.transform.position.z);
            // Assigning parent keeps the world transform, so localScale is reset to one
            // afterwards.
            m_text.transform.parent = GameObject.Find("Canvas").transform;
            m_text.transform.localScale = Vector3.one;
            m_text.transform.position = Camera.main.WorldToScreenPoint(v3);
            m_text.transform.position = new Vector3(m_text.transform.position.x,
                 m_text.transform.position.y,
                 m_text.transform.position.z);
        }

        if (m_lv)
        {
            Vector3 v3 = new Vector3(this.transform.position.x,
                 this.transform.position.y + unilyHeight,
                 this.transform.position.z);
            m_lv.transform.parent = GameObject.Find("Canvas").transform;
            m_lv.transform.localScale = Vector3.one;
            m_lv.transform.position = Camera.main.WorldToScreenPoint(v3);
            m_lv.transform.position = new Vector3(m_lv.transform.position.x,
                 m_text.transform.position.y,
                 m_text.transform.position.z);
        }


    }

    /// <summary>
    /// Countdown length for the selection 1 boost, copied into m_dazhaotimes.
    /// </summary>
    public int getdefaultTimesDazhao1()
    {
        return 4;
    }

    /// <summary>
    /// Countdown length for the selection 2 boost.
    /// </summary>
    public int getdefaultTimesDazhao2()
    {
        return 2;
    }

    /// <summary>
    /// Applies the effect of the selected slot for this card's camp. Slots 1 and 2 multiply base
    /// damage by the camp's data entry 0 or 1 and start a 4- or 2-hit countdown. Slots 3 and 4 heal
    /// by entry 2 or 3 as a fraction of m_maxlife, clamped to the maximum. Slots 1 and 3 also spend
    /// 10 and 12 through subShenghui, while 2 and 4 spend nothing. The boost cases return early
    /// while a boost runs.
    /// </summary>
    public void StartDaZhao()
    {
        //0.defaultattack 1=first 2 = second 3 = third 4 = forth
        int index = 0;

        float oldlife = m_life;

        index = GameManager.getInstance().GetSelectCardIndex(!m_Enemy);

        switch (index)
        {
            case 1:
                {
                    if (getDazhao())
                    {
                        return;
                    }

                    this.setDazhao(true);
                    m_damage = m_damage_old * GameManager.getInstance().getPkPlayerData(m_Enemy, 0);
                    m_dazhaotimes = getdefaultTimesDazhao1();

                    GameManager.getInstance().subShenghui(10, !m_Enemy);


                    m_dazhao = GameManager.showSelect(this.gameObject);

                    // The popup shows the multiplier as a whole percent, so 1.5 reads as 150.
                    int showvalue = (int)(GameManager.getInstance().getPkPlayerData(m_Enemy, 0) * 100);
                    GameManager.showPopFlood("攻击X" + showvalue+"%", this.transform.position, true);
                  
                }
                break;
            case 2:
                {
                    if (getDazhao())
                    {
                        return;
                    }
                    this.setDazhao(true);
                    m_damage = m_damage_old * GameManager.getInstance().getPkPlayerData(m_Enemy, 1);
                    m_dazhaotimes = getdefaultTimesDazhao2();


                    m_dazhao = GameManager.showSelect(this.gameObject);

                    int showvalue = (int)(GameManager.getInstance().getPkPlayerData(m_Enemy, 1) * 100);

                    GameManager.showPopFlood("攻击X" + showvalue + "%", this.transform.position, true);
                }
                break;
            case 3:
                // Life 15 of 20 with entry 0.5 becomes 25 and is clamped to 20.
                m_life = m_life + m_maxlife * GameManager.getInstance().getPkPlayerData(m_Enemy, 2);
                if (m_life > m_maxlife)
                {
                    m_life = m_maxlife;
                }
                m_bar.UpdateLife(m_life, m_maxlife);
                GameManager.getInstance().subShenghui(12, !m_Enemy);

                break;
            case 4:
                m_life = m_life + m_maxlife * GameManager.getInstance().getPkPlayerData(m_Enemy, 3);
                if (m_life > m_maxlife)
                {
                    m_life = m_maxlife;
                }
                m_bar.UpdateLife(m_life, m_maxlife);
                break;
            default:
                break;
        }

        // The popup shows only life actually gained, so the example above shows +5; boosts leave
        // life unchanged and show nothing here.
        if (oldlife < m_life)
        {
            float value = m_life - oldlife;
            GameManager.showPopFlood("+" + value, m_bar.transform.position, true);
        }

    }

    /// <summary>
    /// Counts one incoming hit against a running boost and ends the boost at zero, so a countdown
    /// of 4 ends on the fourth call; with no countdown it does nothing.
    /// </summary>
    private void dazhaoCheck()
    {
        if(m_dazhaotimes>0)
        {
            m_dazhaotimes--;
            if(m_dazhaotimes==0)
            {
                StopDaZhao();
            }
        }
    }

    /// <summary>
    /// LookAt gives the full facing, then only its y angle is kept and the turn is limited to 120
    /// degrees per second. At 60 frames per second that is 2 degrees a frame, so a 90 degree turn
    /// takes 45 frames. Pitch and roll are forced to zero.
    /// </summary>
    public void RotateTo()
    {
        float from = transform.eulerAngles.y;
        this.transform.LookAt(m_currentTarget.transform);
        Vector3 eulerAngles = transform.eulerAngles;
        float to = Mathf.MoveTowardsAngle(from, eulerAngles.y, 120 * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, to, 0);
    }

    //move and attack
    IEnumerator CoroutineTimer(float waittime, System.Action rAction)
    {
        
        // Waits before each call, so the first shot comes waittime seconds after the timer starts,
        // and it repeats until StopCoroutine; waittime is captured once, so later m_attacktime
        // changes do not apply.
        while(true)
        {
            yield return new WaitForSeconds(waittime);
            rAction();   
        }
        
    }

    /// <summary>
    /// Fires one projectile per target. Multi cards hit every foe within m_range, but only after
    /// their first kill; every other case, including that first shot, uses m_currentTarget alone.
    /// Null entries are skipped.
    /// </summary>
    private void EmitWeapon()
    {
        m_currentTargetList = null;

        if (m_firstAttack == false)
        {
            if (m_Cardname == CardData.CardName.MUTI_FAR || m_Cardname == CardData.CardName.MUTI_NEAR)
            {
                if (m_Enemy == false)
                {
                    m_currentTargetList = GameManager.getInstance().FindAttackedEnemyList(this.gameObject, m_target, m_range);
                }
                else
                {
                    m_currentTargetList = GameManager.getInstance().FindAttackedOwnerList(this.gameObject, m_target, m_range);
                }
            }
        }

        GameObject obj = null;
        Weapon weapon = null;
        string name = string.Empty;

        if (m_currentTargetList == null)
        {
            m_currentTargetList = new List<GameObject>();
            m_currentTargetList.Add(m_currentTarget);
        }

        for (int i = 0; i < m_currentTargetList.Count; i++)
        {
            GameObject target = m_currentTargetList.ToArray()[i];
            if (target == null)
            {
                continue;
            }

            switch (m_Cardname)
            {
                case CardData.CardName.GIANT:
                    // Prefab and weapon name follow the card; shoot makes the defender's SetDamage
                    // show an explosion, while sword does not.
                    obj = Instantiate(Resources.Load("card_obj/FullRock01")) as GameObject;
                    break;
                case CardData.CardName.BABY_GRAGON:
                    obj = Instantiate(Resources.Load("card_obj/FullRock01")) as GameObject;
                    break;
                case CardData.CardName.SKELETONS:
                    obj = Instantiate(Resources.Load("card_obj/FullRock01")) as GameObject;
                    break;
              
                case CardData.CardName.BOMBER:
                    obj = Instantiate(Resources.Load("card_obj/FullRock01")) as GameObject;
                    break;
                case CardData.CardName.SINGLE_FAR:
                    obj = Instantiate(Resources.Load("card_obj/Fire01")) as GameObject;
                    name = "shoot";
                    break;
                case CardData.CardName.SINGLE_NEAR:
                    obj = Instantiate(Resources.Load("texiao/Slash10")) as GameObject;
                    name = "sword";
                    break;
                case CardData.CardName.MUTI_NEAR:
                    obj = Instantiate(Resources.Load("texiao/Slash03")) as GameObject;
                    name = "sword";
                    break;
                case CardData.CardName.MUTI_FAR:
                    obj = Instantiate(Resources.Load("card_obj/Fire01")) as GameObject;
                    name = "shoot";
                    break;

                default:
                    break;
            }


            // The tag marks the camp; the spawn point is 4 above the unit and 2 along z, plus for
            // player units and minus for enemy units.
            if (m_Enemy)
            {
                obj.gameObject.tag = "weaponEnemy";
                obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 4, this.transform.position.z - 2.0f);
            }
            else
            {
                obj.gameObject.tag = "weaponMy";
                obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 4, this.transform.position.z + 2.0f);
            }

            weapon = obj.GetComponent<Weapon>();
            if (weapon != null)
            {
                // Speed, damage and hit chance are read at the moment of firing, so a running
                // boost raises every projectile in the volley.
                weapon.emit(this.gameObject, obj,target, m_speed, m_Enemy, m_damage, m_hit, name);
            }
        }
    }

    private void TargetDamage()
    {
        EmitWeapon();
    }
    private IEnumerator m_attackTimer;
    public void StartAttackActionTimer()
    {
        // The enumerator is kept so StopAttacActionTimer can stop this coroutine.
        m_attackTimer = CoroutineTimer(m_attacktime, TargetDamage);
        StartCoroutine(m_attackTimer);
    }

    /// <summary>
    /// Stops the timer started last, if one was; state stays ATTACK, so the timer is not started a
    /// second time.
    /// </summary>
    public void StopAttacActionTimer()
    {
        if (m_attackTimer != null)
        {
            StopCoroutine(m_attackTimer);
        }
    }

    /// <summary>
    /// Set true by the demo-card stepping paths and false on arrival in range or at a bridge; other
    /// demo cards read it to hold back.
    /// </summary>
    public bool m_moving = false;

    /// <summary>
    /// Chooses each frame between arriving, attacking and stepping, with distances measured on the
    /// flat x-z plane. A bridge within 1.0 counts as reached but does not return, so the stepping
    /// code still runs. A foe within m_range starts the attack once and stops the unit.
    /// </summary>
    public void MoveTo()
    {
        //settings for staying attack pos
        Vector3 ori= this.gameObject.transform.position;
        Vector3 tar = m_currentTarget.transform.position;

        float oriAttacrange = Vector2.Distance(new Vector2(ori.x,ori.z), new Vector2( tar.x, tar.z));
        

        if(IsBridge(m_currentTarget.gameObject))
        {
            if(oriAttacrange<1.0f)
            {
                if(m_BridgeList.Count>=3)
                {
                    // Only this unit's own list shrinks, and never below two: with four bridges
                    // the first two arrivals remove bridges and later arrivals keep them.
                    m_BridgeList.Remove(m_currentTarget.gameObject);
                }
                m_moving = false;
            }
        }
        else if (oriAttacrange <= m_range)
        { 
            //is in attack range
            if (state != State.ATTACK)
            {
                state = State.ATTACK;
                this.StartAttackActionTimer();
            }

            m_moving = false;

            return;
        }
        

        //motion on
        if (isDemocards())
        {

            //targetCard is instance

            Card targetCard = m_currentTarget.GetComponent<Card>();

           


            // A demo card that has already killed waits while its Card target is itself moving.
            if (m_killedcount>0 && targetCard && targetCard.m_moving)
            {
                return;
               
            }



            // A held side slot is followed only while the target still lists this unit in it;
            // otherwise the slot is chosen again below.
            if(m_direction!=-1)
            {

                if(m_direction==1 && targetCard.direction_have_enemy[1] == this.gameObject)
                {
                    Vector3 targetpos;
                    if (this.transform.position.z <= m_currentTarget.transform.position.z)
                    {
                        // Side 1 stands m_range along z on this unit's side of the target, so
                        // target z 10, range 1 and own z 4 give z 9.
                        targetpos = new Vector3(m_currentTarget.transform.position.x, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z - m_range);
                    }
                    else
                    {
                        targetpos = new Vector3(m_currentTarget.transform.position.x, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z + m_range);
                    }

                    // The unit first closes the z gap alone and then moves straight to the point,
                    // giving an L-shaped path.
                    if (this.transform.position.z != targetpos.z)
                    {
                        this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                        new Vector3(this.transform.position.x, this.transform.position.y, targetpos.z), Time.deltaTime * m_speed);
                    }
                    else
                    {
                        this.transform.position = Vector3.MoveTowards(this.transform.position,
                           targetpos, Time.deltaTime * m_speed);
                    }

                    m_moving = true;
                    return;
                }
                else if(m_direction == 0 && targetCard.direction_have_enemy[0] == this.gameObject)
                {
                    Vector3 targetpos;
                    if (this.transform.position.x <= m_currentTarget.transform.position.x)
                    {
                        // Side 0 works the same way along x, so target x 10, range 2 and own x 14
                        // give x 12.
                        targetpos = new Vector3(m_currentTarget.transform.position.x - m_range, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z);
                    }
                    else
                    {
                        targetpos = new Vector3(m_currentTarget.transform.position.x + m_range, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z);
                    }


                    if (this.transform.position.x != targetpos.x)
                    {
                        this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                        new Vector3(targetpos.x, this.transform.position.y, this.transform.position.z), Time.deltaTime * m_speed);
                    }
                    else
                    {
                        this.transform.position = Vector3.MoveTowards(this.transform.position,
                           targetpos, Time.deltaTime * m_speed);
                    }




                    m_moving = true;
                    return;
                }

              
            }





          

           // Near cards without a slot claim one: slot 1 whenever it is free, slot 0 when only it
           // is free. With both taken the unit logs an error and stays put. Each branch takes one
           // step this frame and returns.
           if(m_Cardname==CardData.CardName.MUTI_NEAR || m_Cardname == CardData.CardName.SINGLE_NEAR)
            {
                //先确定那个空白方向是可以移动
                if(targetCard)
                {
                    //better move to free direction
                    if(targetCard.direction_have_enemy[0] == null && targetCard.direction_have_enemy[1]==null)
                    {
                        m_direction = 1;
                        targetCard.direction_have_enemy[1] = this.gameObject;
                        Vector3 targetpos;
                        if (this.transform.position.z <= m_currentTarget.transform.position.z)
                        {
                            targetpos = new Vector3(m_currentTarget.transform.position.x, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z - m_range);
                        }
                        else
                        {
                            targetpos = new Vector3(m_currentTarget.transform.position.x,m_currentTarget.transform.position.y,m_currentTarget.transform.position.z + m_range);
                        }

                        if (this.transform.position.z != targetpos.z)
                        {
                            this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                                                                          new Vector3(this.transform.position.x, this.transform.position.y,targetpos.z), Time.deltaTime * m_speed);
                        }
                        else
                        {
                            this.transform.position = Vector3.MoveTowards(this.transform.position,
                               targetpos, Time.deltaTime * m_speed);
                        }

                        m_moving = true;

                    }
                    else if (targetCard.direction_have_enemy[1] == null && targetCard.direction_have_enemy[0] != null)
                    {
                        m_direction = 1;
                        targetCard.direction_have_enemy[1] = this.gameObject;
                        Vector3 targetpos;
                        if (this.transform.position.z <= m_currentTarget.transform.position.z)
                        {
                        targetpos = new Vector3(m_currentTarget.transform.position.x, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z - m_range);
                        }
                        else
                        {
                        targetpos = new Vector3(m_currentTarget.transform.position.x, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z + m_range);
                        }

                        if (this.transform.position.z != targetpos.z)
                        {
                            this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                            new Vector3(this.transform.position.x, this.transform.position.y, targetpos.z), Time.deltaTime * m_speed);
                        }
                        else
                        {
                            this.transform.position = Vector3.MoveTowards(this.transform.position,
                               targetpos, Time.deltaTime * m_speed);
                        }

                        m_moving = true;

                    }
                    else if (targetCard.direction_have_enemy[0] == null && targetCard.direction_have_enemy[1] != null)
                    {
                        m_direction = 0;
                        targetCard.direction_have_enemy[0] = this.gameObject;
                        Vector3 targetpos;
                        if (this.transform.position.x <= m_currentTarget.transform.position.x)
                        {
                            targetpos = new Vector3(m_currentTarget.transform.position.x - m_range, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z);
                        }
                        else
                        {
                            targetpos = new Vector3(m_currentTarget.transform.position.x + m_range, m_currentTarget.transform.position.y, m_currentTarget.transform.position.z);
                        }


                        if (this.transform.position.x != targetpos.x)
                        {
                            this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                            new Vector3(targetpos.x, this.transform.position.y, this.transform.position.z), Time.deltaTime * m_speed);
                        }
                        else
                        {
                            this.transform.position = Vector3.MoveTowards(this.transform.position,
                               targetpos, Time.deltaTime * m_speed);
                        }

                        m_moving = true;

                    }
                    else
                    {
                        Debug.LogError("no handel..........mycard.direction_have_enemy[0]=" 
                                       + targetCard.direction_have_enemy[0] 
                                       + "mycard.direction_have_enemy[1]="
                                       + targetCard.direction_have_enemy[1]
                            );
                    }

                    return;
                }
            }

            // Far demo cards, and near cards whose target has no Card, align z first and then walk
            // to the target itself.
            if (this.transform.position.z != m_currentTarget.transform.position.z)
            {
                this.transform.position = Vector3.MoveTowards(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
                new Vector3(this.transform.position.x, this.transform.position.y, m_currentTarget.transform.position.z), Time.deltaTime * m_speed);
            }
            else
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position,
                   m_currentTarget.transform.position, Time.deltaTime * m_speed);
            }

            m_moving = true;

        }
        else
        {
            // Other cards walk straight at the target with no slot or alignment.
            this.transform.position = Vector3.MoveTowards(this.transform.position,
                               m_currentTarget.transform.position, Time.deltaTime * m_speed);
        }
    }
	
    //damage
    public bool SetDamage(float damage, float hit, string weapname)
    {
        // Applies one incoming hit and returns true only when it kills this unit. The boost
        // countdown ticks before the roll, so misses count too. The hit misses when the roll is
        // below 1 - hit, so with hit 0.8 any roll under 0.2 misses.
        float rnd = GameManager.randnum();

        this.dazhaoCheck();

        if(rnd < 1-hit)
        {
            return false;
        }

        // Damage is subtracted as given, and the popup shows that raw amount.
        m_life -= damage;

        GameManager.showPopFlood("-" + damage, m_bar.transform.position, false);

        if (weapname.Equals("shoot"))
        {
            GameManager.showTeXiao("WFX_Explosion_Small", this.transform.position);
        }

		// On death the unit leaves its camp list, drops its labels and marker, frees the side slot
		// it holds on its target, and is destroyed; the life bar goes in OnDisable.
		if (m_life <= 0)
		{

			if (m_Enemy == false) {
				GameManager.getInstance ().RemoveOwner (this.gameObject);
			} else {
				GameManager.getInstance ().RemoveEnemy (this.gameObject);
			}
			if (m_text) {
				Destroy (m_text);
			}
			if (m_lv) {
				Destroy (m_lv);   
			} 

			if (m_dazhao) {
				Destroy (m_dazhao);
			}

			ClearTargetInfo (m_currentTarget);
			Destroy (this.gameObject);
			return true;
		} else {
			m_bar.UpdateLife (m_life, m_maxlife);
		}

        return false;
    }

    /// <summary>
    /// Adds kills and ends first-attack mode, which lets multi cards hit groups and makes demo
    /// cards wait for moving targets.
    /// </summary>
    public void IncreaseDiedEmeCount(int ri_count)
    {
        m_killedcount = m_killedcount + ri_count;
        m_firstAttack = false;
    }

    public int getKilledCount()
    {
        return m_killedcount;
    }

    /// <summary>
    /// Frees the side slot this unit holds on the given target.
    /// </summary>
    private void ClearTargetInfo(GameObject target)
    {
        // A null target, or one without a Card, is ignored; both slots are checked because this
        // unit can hold only one of them.
        if(target != null)
        {
            Card targetCard = target.GetComponent<Card>();
            if (targetCard && targetCard.direction_have_enemy[0] == this.gameObject)
            {
                targetCard.direction_have_enemy[0] = null;
            }

            if (targetCard && targetCard.direction_have_enemy[1] == this.gameObject)
            {
                targetCard.direction_have_enemy[1] = null;
            }
        }
    }
    /// <summary>
    /// Kills credited through IncreaseDiedEmeCount.
    /// </summary>
    private int m_killedcount = 0;

    /// <summary>
    /// Two slots, indexed by m_direction: 0 holds the unit attacking along x and 1 the unit along
    /// z.
    /// </summary>
    private GameObject[] direction_have_enemy = new GameObject[2];
    /// <summary>
    /// Side slot held on the current target: -1 for none, 0 along x, 1 along z; reset in initcard
    /// and on each target change.
    /// </summary>
    private int m_direction = -1;

    private void SetTarInfo(int index)
    {
    }

}
