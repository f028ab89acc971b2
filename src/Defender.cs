/*
 * Runs a combat unit that, each frame, picks the weakest opposing Card within range, turns toward
 * it and fires a projectile at a fixed interval. Update calls FindEnemy, RotateTo and Attack in
 * that order, so turning and attacking use the target chosen in that same frame. Attack counts
 * m_timer down and, at zero, starts a coroutine that emits a Fire01 weapon carrying this unit's
 * power, speed and hit values. Start creates a floating life bar, and SetDamage keeps it updated,
 * or at zero life removes the unit from its GameManager side list and destroys it.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 @brief 防禦者的類別
  */
public class Defender : MonoBehaviour
{
	/// <summary>
	/// Cleared and re-chosen on every FindEnemy call, so it is null whenever no living target is in
	/// range.
	/// </summary>
	private GameObject m_targetEnemy;	///!<目標
	public GameObject m_lifeBarObject;	///!<HP的指標
	protected LifeBar m_bar;			///!<自身的HP

	public float m_attackArea = 20f;	///!<攻擊範圍
	public int m_power = 500;			///!<power
	public float m_attackTime = 1f;		///!<攻擊間隔
	/// <summary>
	/// Counts down in Attack; a shot is started once it is zero or below, and it is then reset to
	/// m_attackTime.
	/// </summary>
	public float m_timer = 5f;			///!<刷新時間
	/// <summary>
	/// True makes this unit target the owner list and tag its shots weaponEnemy; false targets the
	/// enemy list.
	/// </summary>
	public bool m_isEnemy = true;		///!<是否為敵方
	public float m_life = 150f;			///!<生命
	public float m_maxlife = 150f;		///!<最大生命
	private int m_speed = 1;			///!<武器速度
	private float m_hit = 0.9f;			///!<命中率
	private IEnumerator m_attackTimer;	///!<攻擊計時器

	/**
	 *@brief 初始化防禦者
	 */
	void Start () {
		// lifebar_init
		GameObject go = Instantiate(m_lifeBarObject);
		
		go.transform.position = new Vector3(
			transform.position.x,
			transform.position.y + 10,
			transform.position.z
		);
		m_bar = go.GetComponent<LifeBar>();
		m_bar.Ini(
			m_life,
			m_maxlife,
			10, // height
			1   // yscale
		);
	}

	/**
	 *@brief 防禦者的情報更新
	 */
	void Update () {
		// search Attacker
		this.FindEnemy ();
		// let rotate to
		this.RotateTo ();
		// attack
		this.Attack ();
	}

	/**
	 * @brief 朝向目標
	 */
	public void RotateTo() {
		if (this.m_targetEnemy == null) {
			return;
		}
		
		// LookAt is used only to compute the wanted yaw; the original angles are kept so the turn
		// can be rate-limited.
		Vector3 vSaved = this.transform.eulerAngles;
		this.transform.LookAt(
			this.m_targetEnemy.transform
		);
		Vector3 vLookTo = this.transform.eulerAngles;
		
		// Turns at most 120 degrees per second; at 60 frames per second that is 2 degrees per
		// frame. Pitch and roll stay unchanged.
		float y = Mathf.MoveTowardsAngle(vSaved.y,vLookTo.y,
		                                 120 * Time.deltaTime);
		
		this.transform.eulerAngles = new Vector3(vSaved.x, y, vSaved.z);
	}
	
	/**
	 * @brief 尋找目標
	 */
	private void FindEnemy ()
	{
		this.m_targetEnemy = null;
		
		// HP最小をみつけます
		float shortHP = 0f;
		System.Collections.Generic.List<GameObject> list;
		if(m_isEnemy == true){
			list = GameManager.getInstance().GetOwnerLists();
		}else{
			list = GameManager.getInstance ().GetEnemyLists ();
		}

		foreach (GameObject go in list) {
			Card v = go.GetComponent<Card> ();
			if (v == null || v.m_life == 0)
				continue;
			
			Vector3 vMe = this.transform.position;
			Vector3 vTarget = go.transform.position;
			// Range is measured in the XZ plane only; for example (0,0,0) to (3,9,4) is 5,
			// whatever the height.
			float len = Vector2.Distance(new Vector2(vMe.x,vMe.z),new Vector2(vTarget.x,vTarget.z));
			if (len > m_attackArea)
				continue;
			
			// Keeps the lowest life: lives 80, 30 and 50 in range select the unit with 30.
			if (shortHP == 0 || shortHP > v.m_life) {
				this.m_targetEnemy = go;
				shortHP = v.m_life;
			}
		}
	}
	
	/**
	 * @brief ターゲットへの攻撃
	 */
	public void Attack()
	{
		this.m_timer -= Time.deltaTime;
		
		if (this.m_targetEnemy == null)
			return;
		
		
		Card v = m_targetEnemy.GetComponent<Card>();
		if (v == null)
			return;
		
		if (this.m_timer > 0)
			return;
		
		// The delay passed is m_timer's current value, zero or below here, and m_timer is reset
		// afterwards.
		StartAttackActionTimer ();
		this.m_timer = m_attackTime;
	}
	
	/**
	 * @brief ダメージの計算
	 */
	public bool  SetDamage (float damage, float hit, string weapname)
	{
		this.m_life -= damage;
		if (this.m_life <= 0f) {
			
			if(m_isEnemy == false){
				//味方
				GameManager.getInstance().RemoveOwner(this.gameObject);
			}else{
				//敵
				GameManager.getInstance().RemoveEnemy(this.gameObject);
			}
			
			// lifebar_destroy
			if (m_bar != null) {
				Destroy(m_bar.gameObject);
			}
			// destroy self
			Destroy(this.gameObject);
			// True tells the caller this unit died and its GameObject has been destroyed.
			return true;
		}
		
		// update lifebar
		m_bar.UpdateLife(
			m_life,
			m_maxlife
			);
		return false;
	}
	
	/**
	 * @brief timerでコールバック
	 */
	IEnumerator CoroutineTimer(float waittime, Action rAction)
	{
		yield return new WaitForSeconds(waittime);
		rAction ();
	}
	
	/**
	 * @brief 武器を発車
	 */
	private void EmitWeapon()
	{
		GameObject weap = null; // this is weap
		
		Weapon weapobj=null;
		
		weap = Instantiate (Resources.Load< GameObject >("card_obj/Fire01"));
		weap.transform.position = this.transform.position;
		
		if (m_isEnemy == true) {
			weap.gameObject.tag = "weaponEnemy";
		}else{
			weap.gameObject.tag = "weaponMy";	
		}
		
		weapobj = weap.GetComponent<Weapon>();
		if(weapobj != null)
		{
			weapobj.emit(
				this.gameObject,
				weap,
				this.m_targetEnemy,
				m_speed,
				m_isEnemy,
				m_power,
				m_hit,
				"shoot"
				);
		}
	}
	
	/**
	 * @brief 目標にダメージ
	 */
	private void TargetDamage()
	{
		EmitWeapon ();
	}
	
	/**
	 * @brief 攻撃タイマーを開始
	 */
	public void StartAttackActionTimer()
	{
		m_attackTimer = CoroutineTimer(m_timer, TargetDamage);
		StartCoroutine(m_attackTimer);
	}
	
	/**
	 * @brief ストップ
	 */
	public void StopAttacActionTimer()
	{
		if (m_attackTimer != null)
			StopCoroutine(m_attackTimer);
	}

}
