/*
 * Holds one shared game controller that keeps both sides' unit and tower lists, spawns units from
 * match data, answers stat lookups, runs two refilling meters and plays sounds and pop-up effects.
 * The static constructor builds the single instance on a persistent object the first time the type
 * is touched. InitManager must run before play: it loads CardData, registers towers, loads user
 * state and spawns units. Spawning also starts the repeating meter timers. Stat getters ask
 * getPKCard for a match card first and fall back to CardData tables indexed by level. Targeting
 * helpers scan m_EnemyList and m_OwnerList, which createCard fills and the Remove methods prune.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Result of getTargetID parsing a target string; BUILDING is the fallback when the string
	/// holds neither "Ground" nor "Air".
	/// </summary>
	public enum TARGET_ID{
		BUILDING,
		GROUND,
		AIR,
		GROUND_AIR,
	}

	/// <summary>
	/// Every enemy-side object, both towers added by InitObjLists and units made by createCard;
	/// targeting scans it in index order and expects each entry to carry a Card component.
	/// </summary>
	public List<GameObject> m_EnemyList = new List<GameObject>();
	public List<GameObject> m_OwnerList = new List<GameObject>();
	
	/// <summary>
	/// Subsets holding only towers, searched when the target kind is BUILDING; RemoveEnemy and
	/// RemoveOwner prune these as well as the main lists.
	/// </summary>
	public List<GameObject> m_EnemyBuildingsList = new List<GameObject>();
	public List<GameObject> m_OwnerBuildingsList = new List<GameObject>();
    /// <summary>
    /// Created once in the static constructor; play and playBg swap the clip on these objects'
    /// AudioSource rather than creating new sources.
    /// </summary>
    private static GameObject mAudioObj;
    private static GameObject mMusicObj;
	/// <summary>
	/// Cap that addShenghui enforces on m_shengshui, while subShenghui floors it at 0; the meter
	/// starts full at 20.
	/// </summary>
	private float m_maxshengshui = 20.0f;
    private float m_shengshui = 20.0f;
    private float m_shengshui_timer = 0.03f;// Restore and time
	/// <summary>
	/// Amount added on each timer tick, not per second: 0.02 every 0.03 s is about 0.67 a second,
	/// so an empty meter refills to 20 after 1000 ticks, about 30 s.
	/// </summary>
	private float m_restore_persecond = 0.02f;
    /// <summary>
    /// Enemy-side copies of the four meter fields above, with the same defaults, cap and refill
    /// rate.
    /// </summary>
    private float m_enemymaxshengshui = 20.0f;
    private float m_enemyshengshui = 20.0f;
    private float m_enemyshengshui_timer = 0.03f;
	private float m_enemyrestore_persecond = 0.02f;
	private float m_adust_hp = 1.0f;

	public royal_giant m_royal_giant;
	/// <summary>
	/// Set once by the static constructor and returned by getInstance.
	/// </summary>
	private static GameManager thiz;
	public bool m_debug;

    /// <summary>
    /// -1 means nothing is selected; the values are only stored and returned through
    /// SetSelectCardIndex and GetSelectCardIndex.
    /// </summary>
    private int m_SelectCardIndex = -1;
    private int m_EnemySelectCardIndex = -1;
	private bool m_isUsingDazhao;
	public UserState mUserMy;
	/// <summary>
	/// InitObjLists registers the six towers only while this is true; it starts false.
	/// </summary>
	private bool m_haveTower = false;
	/// <summary>
	/// Cached match data; calculate_adust_hp, getPKCard and InitDemoCards refetch it, while
	/// getPKLevel, getPKName, getPkPlayerData, play and playBg read the cached value, so those
	/// return defaults or stay silent until one of the refetching methods has run.
	/// </summary>
	private PkData m_PkData;

	/// <summary>
	/// Runs once, before the type is first used, so calling getInstance is enough to create the
	/// manager. It makes an object that survives scene loads, adds this component, stores it in
	/// thiz and instantiates the button-sound and music prefabs from Resources.
	/// </summary>
	static GameManager()
    {
		GameObject obj = new GameObject("GameManagerObj");
		DontDestroyOnLoad(obj);
		thiz = obj.AddComponent<GameManager> ();
        mAudioObj = Instantiate(Resources.Load<GameObject>("audio_pre/btn_sound"));
        mMusicObj = Instantiate(Resources.Load<GameObject>("audio_pre/music"));
    }

	public static GameManager getInstance()
	{
		return thiz;
	}

	public bool isDemoCards(){
		return true;
	}

	/// <summary>
	/// Returns a scale factor from match fight lengths. For each of my card kinds it computes how
	/// long the opposing card of that kind needs to kill mine (mytt) and the reverse (enemytt),
	/// takes each side's longest, then the shorter of those two. Times above 180 s scale up, times
	/// below 15 s scale down, anything between gives 1.0. Returns 1.0 when there is no match data.
	/// </summary>
	public float calculate_adust_hp()
	{
		m_PkData = android_api.getinstance ().getAndroidPK ();
		int i = 0;
		// Kinds with no matching card keep 180, so if any kind is missing that side's maximum is
		// at least 180 and the below-15 branch can only be reached when all four kinds are filled.
		float[] mytt=new float[4]{180.0f,180.0f,180.0f,180.0f};
		float[] enemytt=new float[4]{180.0f,180.0f,180.0f,180.0f};
		if (m_PkData == null) {
			return 1.0f;
		}

		// Slots are chosen only from my own cards, so an enemy-only kind never changes enemytt.
		for(i = 0; i < m_PkData.me.myCards.Count; i++)
		{
			// targetNum 0 or 1 picks single or multi, targetRange 0 or 1 picks near or far; this
			// is the same mapping getPKCard and InitDemoCards use.
			if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==0)
			{
				// Time to kill is life times attack interval divided by damage per hit: a 400 hp
				// card hit for 2 every 1.5 s lasts 400 × 1.5 / 2 = 300 s.
				mytt[0]=getLife(CardData.CardName.SINGLE_NEAR,1,false)* getAttacktime(CardData.CardName.SINGLE_NEAR,1,true) /getDamage(CardData.CardName.SINGLE_NEAR, 1,true);
				enemytt[0]=getLife(CardData.CardName.SINGLE_NEAR,1,true)* getAttacktime(CardData.CardName.SINGLE_NEAR,1,false) /getDamage(CardData.CardName.SINGLE_NEAR, 1,false);
			}
			else if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==1)
			{
				mytt[1]=getLife(CardData.CardName.SINGLE_FAR,1,false)* getAttacktime(CardData.CardName.SINGLE_FAR,1,true) /getDamage(CardData.CardName.SINGLE_FAR, 1,true);
				enemytt[1]=getLife(CardData.CardName.SINGLE_FAR,1,true)* getAttacktime(CardData.CardName.SINGLE_FAR,1,false) /getDamage(CardData.CardName.SINGLE_FAR, 1,false);
			}
			else if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==0)
			{
				mytt[2]=getLife(CardData.CardName.MUTI_NEAR,1,false)* getAttacktime(CardData.CardName.MUTI_NEAR,1,true) /getDamage(CardData.CardName.MUTI_NEAR, 1,true);
				enemytt[2]=getLife(CardData.CardName.MUTI_NEAR,1,true)* getAttacktime(CardData.CardName.MUTI_NEAR,1,false) /getDamage(CardData.CardName.MUTI_NEAR, 1,false);
			}
			else if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==1)
			{
				mytt[3]=getLife(CardData.CardName.MUTI_FAR,1,false)* getAttacktime(CardData.CardName.MUTI_FAR,1,true) /getDamage(CardData.CardName.MUTI_FAR, 1,true);
				enemytt[3]=getLife(CardData.CardName.MUTI_FAR,1,true)* getAttacktime(CardData.CardName.MUTI_FAR,1,false) /getDamage(CardData.CardName.MUTI_FAR, 1,false);
			}
		}
		// Longest fight among my four slots; the loop below does the same for the enemy slots.
		float mymaxtt=mytt[0];
		for(i=1;i<4;i++)
		{
			if(mytt[i]>mymaxtt)
			{
				mymaxtt=mytt[i];
			}
		}
		float enemymaxtt=enemytt[0];
		for(i=1;i<4;i++)
		{
			if(enemytt[i]>enemymaxtt)
			{
				enemymaxtt=enemytt[i];
			}
		}
		// Keeps the smaller of the two maxima, so the slower side does not set the scale.
		if(mymaxtt>enemymaxtt)
		{
			mymaxtt=enemymaxtt;
		}
		Debug.LogError("calculate_adust_hp time = "+mymaxtt);
		// Example: a time of 360 gives 360 / 180 = 2.0; a time of 6 gives 6 / 15 = 0.4; a time of
		// 90 gives 1.0.
		if (mymaxtt > 180.0f) {
			return mymaxtt/180.0f;		
		}
		else if(mymaxtt<15.0f)
		{
			return mymaxtt/15.0f;	
		}
		else {
			return 1.0f;
		}
	}


	/// <summary>
	/// Refetches match data, then returns the first card on the chosen side whose targetNum and
	/// targetRange match the name: SINGLE is targetNum 0 and MUTI is 1, NEAR is targetRange 0 and
	/// FAR is 1. Returns null when there is no match data, no card matches, or the name is not one
	/// of these four; level is not used in the lookup.
	/// </summary>
	private PkCard getPKCard(CardData.CardName name, int level,bool enemy)
    {
        m_PkData = android_api.getinstance().getAndroidPK();
        if (m_PkData == null)
        {
			return null;
        }
        int i = 0;

		if (name == CardData.CardName.SINGLE_FAR) {
			if (!enemy) {
				for(i = 0; i < m_PkData.me.myCards.Count; i++)
				{
					if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==1)
					{
						return m_PkData.me.myCards[i];
					}
				}
			}
			else
			{
				for(i = 0; i < m_PkData.enemy.myCards.Count; i++)
				{
					if(m_PkData.enemy.myCards[i].targetNum==0&&m_PkData.enemy.myCards[i].targetRange==1)
					{
						return m_PkData.enemy.myCards[i];
					}
				}
			}
		} else if (name == CardData.CardName.SINGLE_NEAR) {
			if (!enemy) {
				for(i = 0; i < m_PkData.me.myCards.Count; i++)
				{
					if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==0)
					{
						return m_PkData.me.myCards[i];
					}
				}
			}
			else
			{
				for(i = 0; i < m_PkData.enemy.myCards.Count; i++)
				{
					if(m_PkData.enemy.myCards[i].targetNum==0&&m_PkData.enemy.myCards[i].targetRange==0)
					{
						return m_PkData.enemy.myCards[i];
					}
				}
			}
		} else if (name == CardData.CardName.MUTI_FAR) {
			if (!enemy) {
				for(i = 0; i < m_PkData.me.myCards.Count; i++)
				{
					if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==1)
					{
						return m_PkData.me.myCards[i];
					}
				}
			}
			else
			{
				for(i = 0; i < m_PkData.enemy.myCards.Count; i++)
				{
					if(m_PkData.enemy.myCards[i].targetNum==1&&m_PkData.enemy.myCards[i].targetRange==1)
					{
						return m_PkData.enemy.myCards[i];
					}
				}
			}
		} else if (name == CardData.CardName.MUTI_NEAR) {
			if (!enemy) {
				for(i = 0; i < m_PkData.me.myCards.Count; i++)
				{
					if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==0)
					{
						return m_PkData.me.myCards[i];
					}
				}
			}
			else
			{
				for(i = 0; i < m_PkData.enemy.myCards.Count; i++)
				{
					if(m_PkData.enemy.myCards[i].targetNum==1&&m_PkData.enemy.myCards[i].targetRange==0)
					{
						return m_PkData.enemy.myCards[i];
					}
				}
			}
		} 
		return null;
	}
	/// <summary>
	/// Hands the platform string to android_api, reads back the parsed match data, starts the main
	/// music, then spawns one level-1 unit per match card at a fixed spot for its kind. Without
	/// match data it spawns a fixed set of eight units, one per kind and side. Last, it starts both
	/// meter timers with no delay.
	/// </summary>
	void InitDemoCards(){
		string platformParam = unityPlatform.platform_getAndroidData ();
		
		android_api.getinstance ().setAndroidData (platformParam);
		
		m_PkData = android_api.getinstance ().getAndroidPK ();
        // Placed after m_PkData is assigned because playBg plays nothing while m_PkData is null.
        playBgMain();

        if (m_PkData != null)
        {
			// My units go at z 42.5 to 47.5 and enemy units at z 62.5 to 67; two cards of the same
			// kind get the same position.
			for(int i = 0; i < m_PkData.me.myCards.Count; i++)
			{
				if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==0)
				{
					createCard(CardData.CardName.SINGLE_NEAR,1,false,new Vector3(47.5f,0f,47.5f), m_PkData.me.myCards[i].id);
				}
				else if(m_PkData.me.myCards[i].targetNum==0&&m_PkData.me.myCards[i].targetRange==1)
				{
					createCard(CardData.CardName.SINGLE_FAR,1,false,new Vector3(42.5f,0f,42.5f), m_PkData.me.myCards[i].id);
				}
				else if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==0)
				{
					createCard(CardData.CardName.MUTI_NEAR,1,false,new Vector3(52f,0f,47.5f), m_PkData.me.myCards[i].id);
				}
				else if(m_PkData.me.myCards[i].targetNum==1&&m_PkData.me.myCards[i].targetRange==1)
				{
					createCard(CardData.CardName.MUTI_FAR,1,false,new Vector3(57f,0f,42.5f), m_PkData.me.myCards[i].id);
				}
			}

			for(int i = 0; i < m_PkData.enemy.myCards.Count; i++)
			{
				if(m_PkData.enemy.myCards[i].targetNum==0&&m_PkData.enemy.myCards[i].targetRange==0)
				{
					createCard(CardData.CardName.SINGLE_NEAR,1,true,new Vector3(47.5f,0f,62.5f), m_PkData.enemy.myCards[i].id);
				}
				else if(m_PkData.enemy.myCards[i].targetNum==0&&m_PkData.enemy.myCards[i].targetRange==1)
				{
					createCard(CardData.CardName.SINGLE_FAR,1,true,new Vector3(42.5f,0f,67f), m_PkData.enemy.myCards[i].id);
				}
				else if(m_PkData.enemy.myCards[i].targetNum==1&&m_PkData.enemy.myCards[i].targetRange==0)
				{
					createCard(CardData.CardName.MUTI_NEAR,1,true,new Vector3(52f,0f,62.5f), m_PkData.enemy.myCards[i].id);
				}
				else if(m_PkData.enemy.myCards[i].targetNum==1&&m_PkData.enemy.myCards[i].targetRange==1)
				{
					createCard(CardData.CardName.MUTI_FAR,1,true,new Vector3(57f,0f,67f), m_PkData.enemy.myCards[i].id);
				}
			}
        }
        else
        {
			createCard(CardData.CardName.SINGLE_FAR,1,true,new Vector3(42.5f,0f,67f), "weapon_06");
			createCard(CardData.CardName.SINGLE_FAR,1,false,new Vector3(42.5f,0f,42.5f), "weapon_03");
			createCard(CardData.CardName.SINGLE_NEAR,1,true,new Vector3(47.5f,0f,62.5f), "weapon_04");
			createCard(CardData.CardName.SINGLE_NEAR,1,false,new Vector3(47.5f,0f,47.5f), "weapon_05");
			createCard(CardData.CardName.MUTI_NEAR,1,true,new Vector3(52f,0f,62.5f), "weapon_13");
			createCard(CardData.CardName.MUTI_NEAR,1,false,new Vector3(52f,0f,47.5f), "weapon_30");
			createCard(CardData.CardName.MUTI_FAR,1,true,new Vector3(57f,0f,67f), "weapon_43");
			createCard(CardData.CardName.MUTI_FAR,1,false,new Vector3(57f,0f,42.5f), "weapon_63");
        }

        // Unity finds these timers by method name through reflection, so renaming shenshuiTimerMy
        // or shenshuiTimerEnemy means they are silently never called.
        InvokeRepeating("shenshuiTimerMy", 0, m_shengshui_timer);
        InvokeRepeating("shenshuiTimerEnemy", 0, m_enemyshengshui_timer);
	}

	/// <summary>
	/// Looks up six towers by exact object name, adds each to its side's main and tower lists and
	/// retags it. GameObject.Find returns only active objects and null when none matches, so every
	/// name must exist and be active in the scene or setting the tag throws.
	/// </summary>
	void InitObjLists()
	{
		if (m_haveTower) {
			GameObject obj = GameObject.Find ("building_Me_Center");
			m_OwnerList.Add (obj);
			m_OwnerBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendMy";
			
			obj = GameObject.Find ("building_Me_left");
			m_OwnerList.Add (obj);
			m_OwnerBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendMy";
			
			obj = GameObject.Find ("building_Me_right");
			m_OwnerList.Add (obj);
			m_OwnerBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendMy";
			
			obj = GameObject.Find ("building_Enemy_center");
			m_EnemyList.Add (obj);
			m_EnemyBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendEnemy";
			
			obj = GameObject.Find ("building_Enemy_left");
			m_EnemyList.Add (obj);
			m_EnemyBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendEnemy";
			
			obj = GameObject.Find ("building_Enemy_right");
			m_EnemyList.Add (obj);
			m_EnemyBuildingsList.Add (obj);
			obj.gameObject.tag = "DefendEnemy";
		}
	}

	/// <summary>
	/// These return the live lists, not copies, so callers that add or remove entries change what
	/// every targeting method sees.
	/// </summary>
	public List<GameObject> GetEnemyLists(){

		return m_EnemyList;
	}
	public List<GameObject> GetOwnerLists(){
		
		return m_OwnerList;
	}
	
	/// <summary>
	/// Adds to the unit list only, so the object is never a candidate for BUILDING targeting;
	/// duplicates are not checked.
	/// </summary>
	public void AddEnemy(GameObject obj){
		m_EnemyList.Add (obj);
	}

	public void AddOwner(GameObject obj){
		m_OwnerList.Add (obj);
	}

	/// <summary>
	/// List.Remove drops only the first occurrence and does nothing when the object is absent, so
	/// calling it for a unit that was never a tower is harmless.
	/// </summary>
	public void RemoveEnemy(GameObject obj){
		m_EnemyList.Remove (obj);
		m_EnemyBuildingsList.Remove (obj);
	}
	public void RemoveOwner(GameObject obj){
		m_OwnerList.Remove (obj);
		m_OwnerBuildingsList.Remove (obj);
	}
	
	/// <summary>
	/// Drops the object from the tower list only; it stays in m_EnemyList and can still be picked
	/// by unit targeting.
	/// </summary>
	public void RemoveBuildingEnemy(GameObject obj){
		m_EnemyBuildingsList.Remove (obj);
	}
	public void RemoveBuildingOwner(GameObject obj){
		m_OwnerBuildingsList.Remove (obj);
	}




	/// <summary>
	/// Linear scan for the tower nearest to ori. The strict less-than keeps the earliest entry on a
	/// tie. Returns null when the list is empty or ori is null.
	/// </summary>
	public GameObject FindClosedEnemyBuildings(GameObject ori)
	{
		if (m_EnemyBuildingsList.Count <= 0 || ori == null) {
			return null;		
		}
		
		int index = 0;
		GameObject tgt = m_EnemyBuildingsList.ToArray () [0];
        Debug.Log("[FindClosedEnemy]obj = " + tgt);
        float mindist = Vector3.Distance(ori.transform.position,tgt.transform.position);
		index = 0;
		for (int i=1; i<m_EnemyBuildingsList.Count; i++) {
			tgt = m_EnemyBuildingsList.ToArray () [i];
			float tempdist = Vector3.Distance(ori.transform.position,tgt.transform.position);
			if(tempdist<mindist)
			{
				mindist = tempdist;
				index = i;
			}
		}
		
		return m_EnemyBuildingsList.ToArray () [index];
	}

	/// <summary>
	/// Same nearest-tower scan as FindClosedEnemyBuildings, run over m_OwnerBuildingsList.
	/// </summary>
	public GameObject FindClosedOwnerBuildings(GameObject ori)
	{
		if (m_OwnerBuildingsList.Count <= 0) {
			return null;		
		}
		
		int index = 0;
		float mindist = Vector3.Distance(ori.transform.position,m_OwnerBuildingsList.ToArray () [0].transform.position);
		index = 0;
		for (int i=1; i<m_OwnerBuildingsList.Count; i++) {
			GameObject tgt=m_OwnerBuildingsList.ToArray () [i];
			float tempdist = Vector3.Distance(ori.transform.position,tgt.transform.position);
			if(tempdist<mindist)
			{
				mindist = tempdist;
				index = i;
			}
		}
		
		return m_OwnerBuildingsList.ToArray () [index];
	}



	/// <summary>
	/// Case-sensitive substring tests: "Air &amp; Ground" gives GROUND_AIR, "Ground" gives GROUND
	/// and "Buildings" gives BUILDING. target must be non-null, since Contains is called on it;
	/// getTarget returns null for SKELETONS and unlisted names.
	/// </summary>
	TARGET_ID getTargetID(string target)
	{
		if (target.Contains ("Ground")&&target.Contains("Air")) {
			return TARGET_ID.GROUND_AIR;		
		} else if (target.Contains ("Ground")) {
				return TARGET_ID.GROUND;
		} else if (target.Contains ("Air")) {
				return TARGET_ID.AIR;
		} else {
				return TARGET_ID.BUILDING;
		}
	}

	/// <summary>
	/// Returns the first enemy whose x coordinate exactly equals ori's, compared as floats with ==,
	/// or null if none does.
	/// </summary>
	public GameObject IsFirstEnemy(GameObject ori,string target,int viewrange)
	{
		GameObject tgt;
		for(int i=0;i<m_EnemyList.Count;i++)
		{
			tgt=m_EnemyList.ToArray () [i];
			if(tgt.transform.position.x==ori.transform.position.x)
			{
				return tgt;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every enemy within viewrange whose Card type fits the target kind; a BUILDING
	/// target matches no unit type and so yields an empty list. Returns null, not an empty list,
	/// when there are no enemies or ori is null. Example: target "Ground", range 10, a ground unit
	/// at 8 is kept and an air unit at 5 is not.
	/// </summary>
	public List<GameObject> FindAttackedEnemyList(GameObject ori,string target,int viewrange)
	{
		List<GameObject> mylist=new List<GameObject>();
		GameObject tgt;
		TARGET_ID tgtid;
		if (m_EnemyList.Count <= 0 || ori == null) {
			return null;		
		}
		tgtid = getTargetID (target);
		for (int i=0; i<m_EnemyList.Count; i++) {

			tgt = m_EnemyList.ToArray () [i];
			Card tgt_cardinfo = tgt.GetComponent<Card> ();
			
			float tempdist = Vector3.Distance (ori.transform.position, tgt.transform.position);

			if (tgt_cardinfo.m_type == Card.TYPE_ID.AIR&&(tgtid==TARGET_ID.AIR || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
				mylist.Add(tgt);
				// Skips the ground test so an entry that already matched is added at most once.
				continue;
			} 
			if (tgt_cardinfo.m_type == Card.TYPE_ID.GROUND&&(tgtid==TARGET_ID.GROUND || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
				mylist.Add(tgt);
			}

		}
		
		return mylist;
	}

	/// <summary>
	/// Two passes. The first stops at the earliest entry that is either a Defender, whatever its
	/// distance, or a unit of a matching type within viewrange; if none qualifies the result is
	/// null. The second pass moves to any later entry that is closer and is either within viewrange
	/// or a Defender. Example, range 10: a match at index 0 at distance 8, then entries at 6 and 4
	/// that are in range, ends on the one at 4. BUILDING targets go to the tower search.
	/// </summary>
	public GameObject FindClosedEnemy(GameObject ori,string target,int viewrange)
	{
		int index = 0;
		GameObject tgt;
		TARGET_ID tgtid;
		if (m_EnemyList.Count <= 0 || ori == null) {
			return null;		
		}
		tgtid = getTargetID (target);
		if (tgtid == TARGET_ID.BUILDING) {
			return FindClosedEnemyBuildings (ori);		
		}
		index = 0;
		for (; index<m_EnemyList.Count; index++) {

			tgt = m_EnemyList.ToArray () [index];
			Defender defenderinfo = tgt.GetComponent<Defender> ();
			Card tgt_cardinfo = tgt.GetComponent<Card> ();
			if (defenderinfo!=null) {
					break;
			}

			float tempdist = Vector3.Distance (ori.transform.position, tgt.transform.position);

			if (tgt_cardinfo.m_type == Card.TYPE_ID.AIR&&(tgtid==TARGET_ID.AIR || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
					break;
			} 
			if (tgt_cardinfo.m_type == Card.TYPE_ID.GROUND&&(tgtid==TARGET_ID.GROUND || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
					break;
			}

		}
		if (index >= m_EnemyList.Count) {
			return null;		
		}
		tgt = m_EnemyList.ToArray () [index];
		float mindist = Vector3.Distance (ori.transform.position, tgt.transform.position);
		
		// The second pass checks only distance and the Defender component, not the Card type.
		for (int i=index+1; i<m_EnemyList.Count; i++) {
			tgt = m_EnemyList.ToArray () [i];

			Defender tmp = tgt.GetComponent<Defender> ();
			float tempdist = Vector3.Distance(ori.transform.position,tgt.transform.position);
			if (tempdist < mindist ) {
				if (tempdist <= viewrange || tmp!=null){
					mindist = tempdist;
					index = i;
				}
			}
		}
		
		return m_EnemyList.ToArray () [index];
	}






	/// <summary>
	/// Same exact-x check as IsFirstEnemy, run over m_OwnerList.
	/// </summary>
	public GameObject IsFirstOwner(GameObject ori,string target,int viewrange)
	{
		GameObject tgt;
		for (int i=0; i<m_OwnerList.Count; i++) {
			tgt = m_OwnerList.ToArray () [i];
			if(tgt.transform.position.x==ori.transform.position.x)
			{
				return tgt;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Mirrors FindAttackedEnemyList over m_OwnerList, with the same null and empty-list results.
	/// </summary>
	public List<GameObject> FindAttackedOwnerList(GameObject ori,string target,int viewrange)
	{
		List<GameObject> mylist=new List<GameObject>();
		GameObject tgt;
		TARGET_ID tgtid;
		if (m_OwnerList.Count <= 0 || ori == null) {
			return null;		
		}
		tgtid = getTargetID (target);
		for (int i=0; i<m_OwnerList.Count; i++) {
			
			tgt = m_OwnerList.ToArray () [i];
			Card tgt_cardinfo = tgt.GetComponent<Card> ();
			
			float tempdist = Vector3.Distance (ori.transform.position, tgt.transform.position);
			
			if (tgt_cardinfo.m_type == Card.TYPE_ID.AIR&&(tgtid==TARGET_ID.AIR || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
				mylist.Add(tgt);
				continue;
			} 
			if (tgt_cardinfo.m_type == Card.TYPE_ID.GROUND&&(tgtid==TARGET_ID.GROUND || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
				mylist.Add(tgt);
			}
			
		}
		
		return mylist;
	}
	


	/// <summary>
	/// Mirrors FindClosedEnemy over m_OwnerList: first pass finds a Defender or an in-range unit of
	/// a matching type, second pass moves to closer entries in range or with a Defender.
	/// </summary>
	public GameObject FindClosedOwner(GameObject ori,string target,int viewrange)
	{
		int index = 0;
		GameObject tgt;
		TARGET_ID tgtid;
		if (m_OwnerList.Count <= 0) {
			return null;		
		}
		tgtid = getTargetID (target);
		if (tgtid == TARGET_ID.BUILDING) {
			return FindClosedOwnerBuildings (ori);		
		}
		index = 0;
		for (; index<m_OwnerList.Count; index++) {

			tgt = m_OwnerList.ToArray () [index];
			Defender defenderinfo = tgt.GetComponent<Defender> ();
			Card tgt_cardinfo = tgt.GetComponent<Card> ();
			if (defenderinfo!=null) {
					break;
			}

			float tempdist = Vector3.Distance (ori.transform.position, tgt.transform.position);
			
			if (tgt_cardinfo.m_type == Card.TYPE_ID.AIR&&(tgtid==TARGET_ID.AIR || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
					break;
			} 
			if (tgt_cardinfo.m_type == Card.TYPE_ID.GROUND&&(tgtid==TARGET_ID.GROUND || tgtid==TARGET_ID.GROUND_AIR)&&tempdist<=viewrange) {
					break;
			}

		}
		if (index >= m_OwnerList.Count) {
			return null;		
		}
		tgt = m_OwnerList.ToArray () [index];
		float mindist = Vector3.Distance (ori.transform.position, tgt.transform.position);
		
		for (int i=index+1; i<m_OwnerList.Count; i++) {
			tgt = m_OwnerList.ToArray () [i];
			Defender tmp = tgt.GetComponent<Defender> ();
			float tempdist = Vector3.Distance(ori.transform.position,tgt.transform.position);
			if (tempdist < mindist ) {
				if (tempdist <= viewrange || tmp!=null){
					mindist = tempdist;
					index = i;
				}
			}
		}
		
		return m_OwnerList.ToArray () [index];
	}

	
	/// <summary>
	/// Order matters: CardData must be loaded before any stat getter reads it, towers are
	/// registered before units so they come first in scan order, and InitDemoCards runs last
	/// because it spawns units and starts the meter timers. Each call spawns another set of units.
	/// </summary>
	public void InitManager () {
		CardData.init ();
		InitObjLists ();

		mUserMy = UserState.load ();
		mUserMy.init ();

		InitDemoCards();
	}
	
	// Update is called once per frame
	void Update () {
	}

	#region GUI
	public void SetWave(int wave)
	{
	}

	public void SetDamage(int damage)
	{
	}

	public void SetPoint(int point)
	{
	}
	#endregion

	void OnGUI()
	{
		
	}
	
	void OnDrawGizmos()
	{
	}

	/// <summary>
	/// Picks a texture from the digits after the first seven characters of picid, whatever those
	/// characters are. For example "weapon_3" and "weapon_03" both parse to 3 and load "weapon/03",
	/// while "weapon_63" loads "weapon/63". A picid of seven or fewer characters, or a tail that is
	/// not an integer, returns without change, and so does a texture that fails to load. Assigning
	/// through material gives the renderer its own material instance.
	/// </summary>
	public void changeCardPic(GameObject obj,string picid)
	{
		if(picid==null)
		{
			return;
		}
		Debug.LogError ("=======picid>>>>>>"+picid);
		if(picid==null||picid.Length<7)
		{
			return;
		}
		string tmp=picid.Substring(7);
		int tmp_int;
		if (int.TryParse (tmp, out tmp_int)) {
		}else
		{
			return;
		}
		Texture tex;
		if (tmp_int < 10) {
			tex= (Texture)Resources.Load ("weapon/0" + tmp_int);		
		} else {
			tex= (Texture)Resources.Load ("weapon/" + tmp);		
		}
		
		if (tex) {
			obj.GetComponent<Renderer> ().material.mainTexture=tex;
		}
	}

	/// <summary>
	/// Instantiates the prefab for the kind and side, with a "_B" suffix for enemy units of the
	/// four single and multi kinds; GIANT, BABY_GRAGON and BOMBER use one prefab for both sides.
	/// SKELETONS and unlisted names return null and register nothing. A spawned unit gets its
	/// texture, position, side list entry and tag, then Card.initcard. It is never added to a tower
	/// list.
	/// </summary>
	public GameObject createCard(CardData.CardName name,int level,bool enemy,Vector3 pos,string idname)
	{
		GameObject obj=null;
		switch (name) {
		case CardData.CardName.SINGLE_FAR:
			{
				if(!enemy)
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/single_far"));
				}else
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/single_far_B"));	
				}
			}
			break;
		case CardData.CardName.SINGLE_NEAR:
			{
				if(!enemy)
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/single_near"));
				}else
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/single_near_B"));	
				}
			}
			break;
		case CardData.CardName.MUTI_FAR:
			{
				if(!enemy)
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/muti_far"));
				}else
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/muti_far_B"));	
				}
			}
			break;
		case CardData.CardName.MUTI_NEAR:
			{
				if(!enemy)
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/muti_near"));
				}else
				{
					obj=Instantiate(Resources.Load<GameObject>("card_obj/muti_near_B"));	
				}
			}
			break;
		case CardData.CardName.GIANT:
			obj=Instantiate(Resources.Load<GameObject>("card_obj/NPC_Builder3"));
			break;
		case CardData.CardName.BABY_GRAGON:
			obj=Instantiate(Resources.Load<GameObject>("card_obj/owner_air"));
			break;
		case CardData.CardName.SKELETONS:
			break;
		case CardData.CardName.BOMBER:
			obj=Instantiate(Resources.Load<GameObject>("card_obj/NPC_Porter1"));
			break;
			
		default:
			break;
		}
		if (obj == null) {
			return obj;		
		}
        changeCardPic(obj, idname);
		obj.transform.position = pos;


		if(enemy)
		{
			m_EnemyList.Add (obj);
			obj.gameObject.tag = "CardEnemy";
		}else
		{
			m_OwnerList.Add (obj);
			obj.gameObject.tag = "CardMy";
		}
		// GetComponentInChildren also checks the object itself; the label is moved to the spawn
		// point along with the unit.
		Text txt=obj.GetComponentInChildren<Text>();
		
		if(txt)
		{
			txt.transform.position=pos;
		}
		
		Card tmpinfo=obj.GetComponent<Card> ();
		
		if (tmpinfo != null) {
			tmpinfo.initcard(name,level,enemy);					
		}

		return obj;
	}
	
	/// <summary>
	/// Level must be 1 to 12 or the cost is 0. Inside that range the cost comes from the kind's
	/// CardData entry, not from the level, and SKELETONS or an unlisted name gets 2.
	/// </summary>
	public int getCost(CardData.CardName name,int level,bool enemy)
	{
		if (level <= 0 || level > 12) {
				return 0;		
		}
		switch (name) {
			case CardData.CardName.GIANT:
					return CardData.mGiant.cost;
			case CardData.CardName.BABY_GRAGON:
					return CardData.mDragon.cost;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
					return CardData.mBomber.cost;
			case CardData.CardName.SINGLE_FAR:
					return CardData.mSingleFar.cost;
			case CardData.CardName.SINGLE_NEAR:
					return CardData.mSingleNear.cost;
			case CardData.CardName.MUTI_FAR:
					return CardData.mMutiFar.cost;
			case CardData.CardName.MUTI_NEAR:
					return CardData.mMutiNear.cost;
		default:
			break;
		}
		return 2;
	}

	/// <summary>
	/// Same level gate as getCost; SKELETONS and unlisted names fall through to a sight range of
	/// 10.
	/// </summary>
	public int getviewRange(CardData.CardName name,int level,bool enemy)
	{
		if (level <= 0 || level > 12) {
				return 0;		
		}
		switch (name) {
			case CardData.CardName.GIANT:
				return CardData.mGiant.sightrange;
			case CardData.CardName.BABY_GRAGON:
				return CardData.mDragon.sightrange;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
				return CardData.mBomber.sightrange;
			case CardData.CardName.SINGLE_FAR:
				return CardData.mSingleFar.sightrange;
			case CardData.CardName.SINGLE_NEAR:
				return CardData.mSingleNear.sightrange;
			case CardData.CardName.MUTI_FAR:
				return CardData.mMutiFar.sightrange;
			case CardData.CardName.MUTI_NEAR:
				return CardData.mMutiNear.sightrange;
		default:
			break;
		}
		return 10;
	}

	/// <summary>
	/// Same level gate; SKELETONS and unlisted names fall through to a range of 10.
	/// </summary>
	public int getRange(CardData.CardName name,int level,bool enemy)
	{
		if (level <= 0 || level > 12) {
				return 0;		
		}
		switch (name) {
			case CardData.CardName.GIANT:
				return CardData.mGiant.range;
			case CardData.CardName.BABY_GRAGON:
				return CardData.mDragon.range;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
				return CardData.mBomber.range;
			case CardData.CardName.SINGLE_FAR:
				return CardData.mSingleFar.range;
			case CardData.CardName.SINGLE_NEAR:
				return CardData.mSingleNear.range;
			case CardData.CardName.MUTI_FAR:
				return CardData.mMutiFar.range;
			case CardData.CardName.MUTI_NEAR:
				return CardData.mMutiNear.range;
		default:
			break;
		}
		return 10;
	}

	/// <summary>
	/// Uses the matching match card's name, or "test" when getPKCard finds none.
	/// </summary>
	public string getCardName(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			return crd.name;			
		}

		return "test";
	}	

	/// <summary>
	/// Formats the match card's level, so level 5 gives "Lv.5"; without a match card it gives
	/// "Lv.1" whatever level was passed.
	/// </summary>
	public string getCardLevel(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			return "Lv."+crd.level;			
		}
		
		return "Lv.1";
	}		





	/// <summary>
	/// A match card's hp string wins; the int cast drops any fraction, so 120.9 becomes 120. Only
	/// the CardData fallback checks level, returning 0 outside 1 to 12 and otherwise reading
	/// levels[level - 1]; SKELETONS and unlisted names give 0.
	/// </summary>
	public int getLife(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			return (int) Translator.StrToFloat(crd.hp);			
		}


		
		if (level <= 0 || level > 12) {
				return 0;		
		}
		switch (name) {
			case CardData.CardName.GIANT:
				return CardData.mGiant.levels[level-1].hitpoints;
			case CardData.CardName.BABY_GRAGON:
				return CardData.mDragon.levels[level-1].hitpoints;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
				return CardData.mBomber.levels[level-1].hitpoints;
			case CardData.CardName.SINGLE_FAR:
				return CardData.mSingleFar.levels[level-1].hitpoints;
			case CardData.CardName.SINGLE_NEAR:
				return CardData.mSingleNear.levels[level-1].hitpoints;
			case CardData.CardName.MUTI_FAR:
				return CardData.mMutiFar.levels[level-1].hitpoints;
			case CardData.CardName.MUTI_NEAR:
				return CardData.mMutiNear.levels[level-1].hitpoints;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Match card hit value, or 0.8 when there is no match card.
	/// </summary>
	public float gethit(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			Debug.LogError("==============>pkdata.hit="+crd.hit);
			return Translator.StrToFloat(crd.hit);			
		}
		return 0.8f;
	}

	/// <summary>
	/// Reads CardData only and never consults the match card; same 1 to 12 level gate, with 0 for
	/// SKELETONS and unlisted names.
	/// </summary>
	public int getSpeed(CardData.CardName name,int level,bool enemy)
	{
		if (level <= 0 || level > 12) {
				return 0;		
		}
		switch (name) {
			case CardData.CardName.GIANT:
				return CardData.mGiant.speed;
			case CardData.CardName.BABY_GRAGON:
				return CardData.mDragon.speed;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
				return CardData.mBomber.speed;
			case CardData.CardName.SINGLE_FAR:
				return CardData.mSingleFar.speed;
			case CardData.CardName.SINGLE_NEAR:
				return CardData.mSingleNear.speed;
			case CardData.CardName.MUTI_FAR:
				return CardData.mMutiFar.speed;
			case CardData.CardName.MUTI_NEAR:
				return CardData.mMutiNear.speed;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// No level check and no match-card lookup; returns null for SKELETONS and unlisted names, and
	/// getTargetID needs a non-null string.
	/// </summary>
	public string getTarget(CardData.CardName name,int level,bool enemy)
	{
		switch (name) {
			case CardData.CardName.GIANT:
				return CardData.mGiant.target;
			case CardData.CardName.BABY_GRAGON:
				return CardData.mDragon.target;
			case CardData.CardName.SKELETONS:
					break;
			case CardData.CardName.BOMBER:
				return CardData.mBomber.target;
			case CardData.CardName.SINGLE_FAR:
				return CardData.mSingleFar.target;
			case CardData.CardName.SINGLE_NEAR:
				return CardData.mSingleNear.target;
			case CardData.CardName.MUTI_FAR:
				return CardData.mMutiFar.target;
			case CardData.CardName.MUTI_NEAR:
				return CardData.mMutiNear.target;
		default:
			break;
		}
		return null;
	}

	/// <summary>
	/// Returns the match card's cd value when there is one. Otherwise it derives the interval from
	/// CardData as damage per hit over damage per second: 100 damage at 50 per second gives 2.0 s.
	/// BABY_GRAGON reads damage_per_second for both values, and SKELETONS keeps 1 / 1. The fallback
	/// path indexes levels[level - 1] without a range check, so level must be at least 1 and within
	/// the table.
	/// </summary>
	public float getAttacktime(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			return Translator.StrToFloat(crd.cd);			
		}
		float damage = 1.0f;
		float damagePerSecond = 1.0f;


		switch (name) {
		case CardData.CardName.GIANT:
				damage=CardData.mGiant.levels[level-1].damage;
				damagePerSecond= CardData.mGiant.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.BABY_GRAGON:
				damage=CardData.mDragon.levels[level-1].damage_per_second;
				damagePerSecond=CardData.mDragon.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.SKELETONS:

				break;
		case CardData.CardName.BOMBER:
				damage=CardData.mBomber.levels[level-1].damage;
				damagePerSecond= CardData.mBomber.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.SINGLE_FAR:
				damage=CardData.mSingleFar.levels[level-1].damage;
				damagePerSecond= CardData.mSingleFar.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.SINGLE_NEAR:
				damage=CardData.mSingleNear.levels[level-1].damage;
				damagePerSecond= CardData.mSingleNear.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.MUTI_FAR:
				damage=CardData.mMutiFar.levels[level-1].damage;
				damagePerSecond= CardData.mMutiFar.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.MUTI_NEAR:
				damage=CardData.mMutiNear.levels[level-1].damage;
				damagePerSecond= CardData.mMutiNear.levels[level-1].damage_per_second;
				break;
			default:
				damage=1.0f;
				damagePerSecond=1.0f;
				break;
		}
		return damage/damagePerSecond;
	}
	/// <summary>
	/// Match card dmg truncated to an int, otherwise the level's damage from CardData; BABY_GRAGON
	/// reads damage_per_second. The fallback indexes levels[level - 1] with no range check, so the
	/// same level rule as getAttacktime applies.
	/// </summary>
	public int getDamage(CardData.CardName name,int level,bool enemy)
	{
		PkCard crd = getPKCard (name,level,enemy);
		if(crd != null){
			return (int) Translator.StrToFloat(crd.dmg);			
		}
		int damage = 1;

		switch (name) {
		case CardData.CardName.GIANT:
				damage=CardData.mGiant.levels[level-1].damage;
				break;
		case CardData.CardName.BABY_GRAGON:
				damage=CardData.mDragon.levels[level-1].damage_per_second;
				break;
		case CardData.CardName.SKELETONS:
				break;
		case CardData.CardName.BOMBER:
				damage=CardData.mBomber.levels[level-1].damage;
				break;
		case CardData.CardName.SINGLE_FAR:
				damage=CardData.mSingleFar.levels[level-1].damage;
				break;
		case CardData.CardName.SINGLE_NEAR:
				damage=CardData.mSingleNear.levels[level-1].damage;
				break;
		case CardData.CardName.MUTI_FAR:
				damage=CardData.mMutiFar.levels[level-1].damage;
				break;
		case CardData.CardName.MUTI_NEAR:
				damage=CardData.mMutiNear.levels[level-1].damage;
				break;
			default:
				damage=1;
				break;
		}
		return damage;
	}

	void OnApplicationQuit()
	{
		Debug.Log("OnApplicationQuit.........");
	}


	/// <summary>
	/// my set to false selects the enemy's index; the value is -1 until SetSelectCardIndex stores
	/// one.
	/// </summary>
	public int GetSelectCardIndex(bool my)
	{
		if(!my)
		{
			return m_EnemySelectCardIndex;
		}
		return m_SelectCardIndex;
	}
	
	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int SetSelectCardIndex(int i_index,bool my)
	{
		if(!my)
		{
			m_EnemySelectCardIndex = i_index;
		}else
		{
			m_SelectCardIndex = i_index;	
		}
		return 0;
	}

	/// <summary>
	/// Called every m_enemyshengshui_timer seconds by InvokeRepeating; it adds only while the meter
	/// is below its cap, and addShenghui clamps the final step.
	/// </summary>
	private void shenshuiTimerEnemy()
    {
        if (m_enemyshengshui < m_enemymaxshengshui)
        {
            addShenghui(m_enemyrestore_persecond, false);
        }
    }

    private void shenshuiTimerMy()
    {
        if (m_shengshui < m_maxshengshui)
        {
            addShenghui(m_restore_persecond, true);
        }
    }

	/// <summary>
	/// Subtracts and floors at 0, so 5 minus 7 leaves 0.
	/// </summary>
	public void subShenghui (float r_number,bool my)
	{
		if (my) {
			m_shengshui = m_shengshui - r_number;
			if (m_shengshui < 0.0f)
				m_shengshui = 0.0f;
		} else {
			m_enemyshengshui = m_enemyshengshui - r_number;
			if (m_enemyshengshui < 0.0f)
				m_enemyshengshui = 0.0f;		
		}
	}

	/// <summary>
	/// Adds and clamps at the side's cap, so 19.99 plus 0.02 becomes 20.
	/// </summary>
	public void addShenghui (float r_number,bool my)
	{
		if (my) {
			m_shengshui = m_shengshui + r_number;
			
			if (m_shengshui > m_maxshengshui)
				m_shengshui = m_maxshengshui;	
		} else {
			m_enemyshengshui = m_enemyshengshui + r_number;		
			if (m_enemyshengshui > m_enemymaxshengshui)
				m_enemyshengshui = m_enemymaxshengshui;		
		}
	}
	
	public float getMaxShenghui(bool my)
	{
		if (my) {
			return m_maxshengshui;			
		} else {
			return m_enemymaxshengshui;
		}
	}

	public float getShenghui(bool my)
	{
		if (my) {
			return m_shengshui;			
		} else {
			return m_enemyshengshui;
		}
	}
	
	/// <summary>
	/// Only indexes 0 to 3 are valid; each needs at least 10, 12, 12 or 14 in the chosen side's
	/// meter. With 11 in the meter, index 0 gives 1.1 and passes, while index 1 gives about 0.92
	/// and fails. It only checks the meter and does not subtract anything.
	/// </summary>
	public bool validCard(int i_index,bool my)
	{
		float tmpsh = getShenghui(my);
		if (i_index < 0 || i_index >= 4) {
			return false;			
		}
		float tempfloat = 0.0f;
		switch (i_index) {
		case 0:
			tempfloat=tmpsh/10.0f;
		break;
		case 1:
			tempfloat=tmpsh/12.0f;
		break;
		case 2:
			tempfloat=tmpsh/12.0f;
		break;
		case 3:
			tempfloat=tmpsh/14.0f;
		break;
		default:
			break;	
        }
        if (tempfloat < 1.0f){
            return false;
        }
        else
        {
            return true;
        }
	}

    /// <summary>
    /// Puts the text pop-up prefab under the scene object named "Canvas" and places it at the main
    /// camera's screen point for the world position; its TxtdonghuatipsManager, if present, runs
    /// startAnimate3.
    /// </summary>
    public static void showPopTxt(string msg,Vector3 pos)
    {

        GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("txt_donghuatips"));
        obj.GetComponent<Text>().text = msg;
        obj.transform.parent = GameObject.Find("Canvas").transform;
        obj.transform.position = Camera.main.WorldToScreenPoint(pos);
        TxtdonghuatipsManager tmp = obj.GetComponent<TxtdonghuatipsManager>();
        if (tmp != null)
        {
            tmp.startAnimate3();

        }
    }

    /// <summary>
    /// Returns null for a null target; otherwise it parents a "select" prefab to "Canvas", hands
    /// the target to its UIMovie when present and returns the new object.
    /// </summary>
    public static GameObject showSelect(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        GameObject newobj = Instantiate(Resources.Load<GameObject>("select"));
        
        newobj.transform.parent = GameObject.Find("Canvas").transform;
        UIMovie tmp = newobj.GetComponent<UIMovie>();
        if (tmp != null)
        {
            tmp.enable_show(obj);
        }
        return newobj;
    }

	/// <summary>
	/// Same setup as showPopTxt, but it starts startAnimate1.
	/// </summary>
	public static void showPop(string msg,Vector3 pos)
	{
		
		GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("txt_donghuatips"));
		obj.GetComponent<Text>().text = msg;
		obj.transform.parent = GameObject.Find("Canvas").transform;
		obj.transform.position = Camera.main.WorldToScreenPoint(pos);
		TxtdonghuatipsManager tmp = obj.GetComponent<TxtdonghuatipsManager>();
		if (tmp != null) {
			tmp.startAnimate1();
			
		}
	}	

	/// <summary>
	/// Same setup as showPop; the text uses only the red channel when add is false and only green
	/// when add is true, and add is passed on to startAnimate2.
	/// </summary>
	public static void showPopFlood(string msg,Vector3 pos,bool add)
	{
		
		GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("txt_donghuatips"));
		obj.GetComponent<Text>().text = msg;
		if (!add) {
			obj.GetComponent<Text>().color=new Color(255.0f,0.0f,0.0f);
		} else {
			obj.GetComponent<Text>().color=new Color(0.0f,255.0f,0.0f);
		}

		obj.transform.parent = GameObject.Find("Canvas").transform;
		obj.transform.position = Camera.main.WorldToScreenPoint(pos);
		TxtdonghuatipsManager tmp = obj.GetComponent<TxtdonghuatipsManager>();
		if (tmp != null) {
			tmp.startAnimate2(add);
			
		}
	}

	public static float randnum() {
		Rand r = new Rand ();
		double result = r.NextDouble ();
		return (float)result;
	}

	/// <summary>
	/// Spawns the effect prefab at "texiao/" plus the name, 5 units above pos, and destroys it
	/// after 2 seconds.
	/// </summary>
	public static void showTeXiao(string texiao,Vector3 pos)
	{
		GameObject obj = Instantiate (Resources.Load<GameObject> ("texiao/"+texiao));
		if (obj) {
			obj.transform.position=new Vector3(pos.x,pos.y+5,pos.z);
			Destroy(obj,2.0f);
		}
	}


	/// <summary>
	/// Reads the cached m_PkData without refetching; returns 0 when it is null.
	/// </summary>
	public int getPKLevel(bool enemy)
	{
		if(m_PkData == null )
		{
			return 0;
		}
		if (enemy) {
			return m_PkData.enemy.level;			
		} else {
			return m_PkData.me.level;		
		}
	}

	public string getPKName(bool enemy)
	{
		if(m_PkData == null )
		{
			return null;
		}
		if (enemy) {
			return m_PkData.enemy.name;			
		} else {
			return m_PkData.me.name;		
		}
	}

	/// <summary>
	/// Index 0 to 3 picks critBonus, multiCritBonus, healPoint or multiHealPoints for the chosen
	/// side; any other index, or missing match data, gives 0.
	/// </summary>
	public float getPkPlayerData(bool enemy,int index)
	{

		if(m_PkData == null )
		{
			return 0;
		}
		if (enemy) {
			switch (index) {
			case 0:
				return Translator.StrToFloat(m_PkData.enemy.critBonus);					
			case 1:
				return Translator.StrToFloat(m_PkData.enemy.multiCritBonus);					
			case 2:
				return Translator.StrToFloat(m_PkData.enemy.healPoint);					
			case 3:
				return Translator.StrToFloat(m_PkData.enemy.multiHealPoints);					
			}
		} else {
			switch (index) {
			case 0:
				return Translator.StrToFloat(m_PkData.me.critBonus);					
			case 1:
				return Translator.StrToFloat(m_PkData.me.multiCritBonus);					
			case 2:
				return Translator.StrToFloat(m_PkData.me.healPoint);					
			case 3:
				return Translator.StrToFloat(m_PkData.me.multiHealPoints);	
			}
		}
		return 0;
	}
    #region sound
    /// <summary>
    /// Plays only once match data is cached and its mute field is 0. All effects share one
    /// AudioSource, so a new sound stops the one that was playing.
    /// </summary>
    public void play(string soundId)
    {
        if (mAudioObj != null && m_PkData!= null && m_PkData.mute  == 0)
        {
			mAudioObj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("audio/"+soundId);
			mAudioObj.GetComponent<AudioSource>().Play();
        }
    }

    public void playBtnOK()
    {
        play("btn1");
    }

    public void playBtnError()
    {
        play("btn_failed");
    }

    public void playActionError()
    {
        play("action_failed");
    }

    /// <summary>
    /// Same gating as play, on the separate music AudioSource, so the background track is not cut
    /// off by sound effects.
    /// </summary>
    public void playBg(string soundId)
    {
        if (mMusicObj != null && m_PkData != null && m_PkData.mute == 0)
        {
            Translator.Log("playBg ....");
			mMusicObj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("audio/"+soundId);
			mMusicObj.GetComponent<AudioSource>().Play();
        }
    }

    public void playBgMain()
    {
        playBg("bg_main");
    }

    public void playBgMap()
    {
        playBg("bg_map");
    }

    public void playBgFight()
    {
        playBg("bg_fight");
    }

    public void playMove()
    {
        play("move");
    }

    public void playWin()
    {
        play("win2");
    }

    public void playLost()
    {
        play("die2");
    }

    public void playHurt()
    {
        play("hurt");
    }

    /// <summary>
    /// Verbs are matched exactly and case-sensitively: "shoot" and "blast" play "gun", "lob" plays
    /// "bomb", and every other verb, including null, plays "sword".
    /// </summary>
    public void playAttack(string verb)
    {
        string name = "sword";
        if ("enemy".Equals(verb))
        {
            name = "sword";
        }else if("punch".Equals(verb))
        {
            name = "sword";
        }else if("stab".Equals(verb))
        {
            name = "sword";
        }else if("swing".Equals(verb))
        {
            name = "sword";
        }else if("slash".Equals(verb))
        {
            name = "sword";
        }else if("thrust".Equals(verb))
        {
            name = "sword";
        }else if("shoot".Equals(verb))
        {
            name = "gun";
        }else if("blast".Equals(verb))
        {
            name = "gun";
        }else if("lob".Equals(verb))
        {
            name = "bomb";
        }else
        {
            name = "sword";
        }
        play(name);
    }

    public void playFire()
    {
        play("fire");
    }

    public void playEncounter()
    {
        play("meetnpc");
    }

    #endregion
}
