/*
 * Drives the opposing side: each frame it refreshes the collectable card list from the player's
 * user data, then rolls for a special attack. A roll below 0.25 plays card 1 on a random enemy
 * unit, below 0.5 plays card 2 on the unit at index 2 modulo the list size, and anything else
 * plays card 4, subtracts 14 and triggers every enemy unit. A separate timed path spawns one of
 * four named unit types at a random point in a fixed area.
 */
using UnityEngine;
using System.Collections;

/**
 @brief 相手をインスタンス
 */
public class EnemySpawner : MonoBehaviour
{
	/// <summary>
	/// -1 means no roll is pending; being static, the pending roll is shared by every spawner
	/// instance.
	/// </summary>
	private static float rand_value = -1;
	private ArrayList m_enemylist;///!<生成可能な相手
	private float m_timer;		 ///!<生成間隔のタイマー
	private int m_index;		 ///!<相手のindex
	public int m_liveEnemy;		///!<生存可能な相手
	
	private System.Collections.Generic.List<CardStatus> mCardLists; ///!<カード一覧

	/**
	 *  @brief カードの初期化
	 */
	void Start () {

	}
	
	/**
	 *  @brief 相手を生成
	 */
	void Update () {

		if (GameManager.getInstance () == null)
			return;

		// 生成可能なカードを取得する
		if (GameManager.getInstance ().mUserMy != null)
		{
			mCardLists = GameManager.getInstance ().mUserMy.GetCollectLists ();
		}


		// 相手を生成
		SpawnDemoCard();
	}

	void startDazhaoAll()
	{
		// Calls StartDaZhao on each enemy unit that has a Card component.
		System.Collections.Generic.List<GameObject> list = GameManager.getInstance ().GetEnemyLists ();

		if(list != null){
			for(int i = 0; i < list.Count; i++){
				GameObject obj = list.ToArray()[i];

				Card v = obj.GetComponent<Card>();
				if(v != null){
					v.StartDaZhao();
				}
			}
		}
	}
	
	/**
	 *  @brief カードの初期化
	 */
	private void SpawnDemoCard()
	{
		
		// The roll is kept until a special attack actually starts, so the same branch is retried
		// every frame while validCard is false or no enemy unit is left.
		if (rand_value == -1) {
			rand_value = GameManager.randnum ();
		}
		
		//test
		int card_index = 0;
		// validCard receives card_index minus one, so card 1 is checked at index 0.
		int myindex = GameManager.getInstance ().GetSelectCardIndex (false);
		
		if (rand_value >= 0 && rand_value < 0.25f) {
			card_index = 1;
			
			if(GameManager.getInstance().validCard(card_index-1,false) && GameManager.getInstance().GetEnemyLists().Count > 0){
				
				System.Collections.Generic.List<GameObject> list = GameManager.getInstance ().GetEnemyLists ();
				// Scales the roll to a list position; with 0.6 and three units the index is 1.
				int target_index = (int)(GameManager.randnum() * list.Count);
				GameObject obj = list.ToArray()[target_index];
				
				Card v = obj.GetComponent<Card>();
				if(v != null){
					
					GameManager.getInstance().SetSelectCardIndex(card_index,false);
					v.StartDaZhao();
					rand_value = -1;
				}
			}
		} else if (rand_value >= 0.25f && rand_value < 0.5f) {
			card_index = 2;
			if(GameManager.getInstance().validCard(card_index-1,false) && GameManager.getInstance().GetEnemyLists().Count > 0){
				
				Debug.LogError("rand select 3333333333333333333");

				System.Collections.Generic.List<GameObject> list = GameManager.getInstance ().GetEnemyLists ();
				// With three units this gives index 2; with two units, index 0.
				int target_index = (card_index%list.Count);
				GameObject obj = list.ToArray()[target_index];
				
				Card v = obj.GetComponent<Card>();
				if(v != null){
					GameManager.getInstance().SetSelectCardIndex(card_index,false);
					v.StartDaZhao();
					rand_value = -1;
				}
			}
		} else{
			
			card_index = 4;
			if(GameManager.getInstance().validCard(card_index-1,false)){

				// Card 4 is the only branch that calls subShenghui here, with a fixed 14, and it
				// does so before setting the selected card.
				GameManager.getInstance().subShenghui(14,false);

				GameManager.getInstance().SetSelectCardIndex(card_index,false);

				startDazhaoAll();
				rand_value = -1;
			}
		}
	}

	/**
	 *@brief 相手を生成
	 */
	private void SpawnEnemy ()
	{
		// Spawns at most once every 4 seconds, the value set just before spawning.
		m_timer -= Time.deltaTime;
		
		if (m_timer > 0)
			return;
		
		// 乱数を生成
		float randval = GameManager.randnum ();
		
		//card_desktop_init
		m_index = (int) (randval * mCardLists.Count);
		
		//test
		if(m_index >= mCardLists.Count)
		{
			return;
		}

		CardStatus value = mCardLists [m_index];

		// Nothing is spawned while the owner side has no units, and the timer is not reset, so it
		// retries on the next call.
		if (GameManager.getInstance().GetOwnerLists().Count <= 0) {
			return;
		}
		
		m_timer = 4;
		SpawnEnemy (value.cardname, value.level);
	}
	
	/**
	 * @brief レベル付きの相手を生成
	 */ 
	private void SpawnEnemy (string enemyname,  int level)
	{
		int z;int x;
		CardData.CardName name;

		// Only these four names map to a unit type; any other name spawns nothing.
		if(enemyname.Equals("royal-giant"))
		{
			name = CardData.CardName.GIANT;
		}else if(enemyname.Equals("baby-dragon"))
		{
			name = CardData.CardName.BABY_GRAGON;
		}else if(enemyname.Equals("skeletons"))
		{
			name = CardData.CardName.SKELETONS;
		}else if(enemyname.Equals("bomber"))
		{
			name = CardData.CardName.BOMBER;
		}else
		{
			return;
		}

		//值是延 y = 1
		x = 45+(int)(GameManager.randnum () * 20);
		z = 65-(int)(GameManager.randnum () * 15);


		// true places the new card on the enemy side, at height 1.
		GameManager.getInstance().createCard(name,level, true,new Vector3(x,1,z),string.Empty);
	}
	
	
	/**
	 * gizmos
	 */ 
	void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (transform.position,
		                 "spawner.tif"
		                 );
	}
}
