/*
 * Drives a battle screen's on-screen controls, binding card buttons on a Unity canvas to a shared
 * GameManager singleton and redrawing a resource gauge, per-card cover panels and an elapsed-time
 * label from its values. Start initialises the manager, finds widgets by exact object name, wires
 * button listeners and launches a one-second counter coroutine. OnGUI polls the two unit lists for
 * a win or loss, animates the matching banner, reports the result through unityPlatform once after
 * a delay, and refreshes the gauge on every call. Update lets a mouse drag move this object while
 * a card is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class uGUIMain : MonoBehaviour
{
	private GameManager mGameManager;

	private Vector3 m_lastMousePos;

	private bool m_move;

	private int i_result;

	private Text txt_shenshui;

	private Text txt_timer;

	private bool exit;

	/// <summary>
	/// Card slots in on-screen order; a 1-based selection index n from GameManager maps to element
	/// n-1.
	/// </summary>
	private GameObject[] mImage = new GameObject[4];

	/// <summary>
	/// Element 1 is the gauge foreground whose x scale is set in displayProcess; element 0 is only
	/// stored.
	/// </summary>
	private GameObject[] mProcess = new GameObject[2];

	private CardData.CardName[] cards = new CardData.CardName[4];

	/// <summary>
	/// Resting x positions for the four slots; a deselected card returns to xpos[n-1] with y 0.
	/// </summary>
	private float[] xpos = new float[]
	{
		-600f,
		-200f,
		200f,
		600f
	};

	/// <summary>
	/// Incremented once per second by DoCountDown and shown by updateCard; it is 0 when Start first
	/// writes the label.
	/// </summary>
	private int totalSeconds;

	private GameObject m_success;

	private GameObject m_fail;

	/// <summary>
	/// Counts showResult calls; the count picks the per-call scale step, so the banner grows fast
	/// at first and then slower.
	/// </summary>
	private int m_steptimes;

	private float m_stepms = 0.001f;

	private bool m_add = true;

	private void Start()
	{
		this.cards[0] = CardData.CardName.GIANT;
		this.mGameManager = GameManager.getInstance();
		this.mGameManager.InitManager();
		// GetComponentsInChildren returns the Canvas itself and every active descendant, so names
		// are matched across the whole hierarchy, not just direct children.
		Transform canvas = GameObject.Find("Canvas").transform;
		foreach (Transform child in canvas.GetComponentsInChildren<Transform>())
		{
			if (child.name.CompareTo("Eneny_Name") == 0)
			{
				Text enemyName = child.gameObject.GetComponent<Text>();
				enemyName.text = GameManager.getInstance().getPKName(true) + " lv" + GameManager.getInstance().getPKLevel(true);
			}
			else if (child.name.CompareTo("timer") == 0)
			{
				this.txt_timer = child.gameObject.GetComponentInChildren<Text>();
				this.txt_timer.text = "时间：" + this.totalSeconds;
			}
			else if (child.name.CompareTo("success") == 0)
			{
				this.m_success = child.gameObject;
				this.m_success.SetActive(false);
			}
			else if (child.name.CompareTo("fail") == 0)
			{
				this.m_fail = child.gameObject;
				this.m_fail.SetActive(false);
			}
			else if (child.name.CompareTo("Panel_card") == 0)
			{
				foreach (Transform cardChild in child.GetComponentsInChildren<Transform>())
				{
					// Two wirings follow: the demo one selects cards by raising them and can spend
					// the resource, while the other spawns units straight away and stores no gauge
					// objects, leaving mProcess null.
					if (GameManager.getInstance().isDemoCards())
					{
						if (cardChild.name.CompareTo("btn_img1") == 0)
						{
							this.mImage[0] = cardChild.gameObject;
							Button button = this.mImage[0].GetComponentInChildren<Button>();
							button.onClick.RemoveAllListeners();
							button.onClick.AddListener(delegate()
							{
								int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
								// Clicking the card already selected does nothing; otherwise the
								// previous card, if any, drops back to its slot and this one rises
								// to y 80.
								if (selectCardIndex != 1)
								{
									if (selectCardIndex != -1)
									{
										this.mImage[selectCardIndex - 1].transform.localPosition = new Vector3(this.xpos[selectCardIndex - 1], 0f, this.mImage[selectCardIndex - 1].transform.localPosition.z);
									}
									GameManager.getInstance().SetSelectCardIndex(1, true);
									this.mImage[0].transform.localPosition = new Vector3(this.mImage[0].transform.localPosition.x, 80f, this.mImage[0].transform.localPosition.z);
								}
							});
						}
						else if (cardChild.name.CompareTo("btn_img2") == 0)
						{
							this.mImage[1] = cardChild.gameObject;
							Button button = this.mImage[1].GetComponentInChildren<Button>();
							button.onClick.RemoveAllListeners();
							button.onClick.AddListener(delegate()
							{
								int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
								if (selectCardIndex != 2)
								{
									if (selectCardIndex != -1)
									{
										this.mImage[selectCardIndex - 1].transform.localPosition = new Vector3(this.xpos[selectCardIndex - 1], 0f, this.mImage[selectCardIndex - 1].transform.localPosition.z);
									}
									GameManager.getInstance().SetSelectCardIndex(2, true);
									this.mImage[1].transform.localPosition = new Vector3(this.mImage[1].transform.localPosition.x, 80f, this.mImage[1].transform.localPosition.z);
									// validCard takes a 0-based slot here (1 for the second card)
									// while the selection is 1-based; when it passes, every owned
									// unit starts its StartDaZhao and 12 is subtracted, matching
									// the divisor used for this card's cover in updateCard.
									if (GameManager.getInstance().validCard(1, true))
									{
										this.startDazhaoAll();
										GameManager.getInstance().subShenghui(12f, true);
									}
								}
								else if (GameManager.getInstance().validCard(1, true))
								{
									this.startDazhaoAll();
									GameManager.getInstance().subShenghui(12f, true);
								}
							});
						}
						else if (cardChild.name.CompareTo("btn_img3") == 0)
						{
							this.mImage[2] = cardChild.gameObject;
							Button button = this.mImage[2].GetComponentInChildren<Button>();
							button.onClick.RemoveAllListeners();
							button.onClick.AddListener(delegate()
							{
								int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
								if (selectCardIndex != 3)
								{
									if (selectCardIndex != -1)
									{
										this.mImage[selectCardIndex - 1].transform.localPosition = new Vector3(this.xpos[selectCardIndex - 1], 0f, this.mImage[selectCardIndex - 1].transform.localPosition.z);
									}
									GameManager.getInstance().SetSelectCardIndex(3, true);
									this.mImage[2].transform.localPosition = new Vector3(this.mImage[2].transform.localPosition.x, 80f, this.mImage[2].transform.localPosition.z);
								}
							});
						}
						else if (cardChild.name.CompareTo("btn_img4") == 0)
						{
							this.mImage[3] = cardChild.gameObject;
							Button button = this.mImage[3].GetComponentInChildren<Button>();
							button.onClick.RemoveAllListeners();
							button.onClick.AddListener(delegate()
							{
								int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
								if (selectCardIndex != 4)
								{
									if (selectCardIndex != -1)
									{
										this.mImage[selectCardIndex - 1].transform.localPosition = new Vector3(this.xpos[selectCardIndex - 1], 0f, this.mImage[selectCardIndex - 1].transform.localPosition.z);
									}
									GameManager.getInstance().SetSelectCardIndex(4, true);
									this.mImage[3].transform.localPosition = new Vector3(this.mImage[3].transform.localPosition.x, 80f, this.mImage[3].transform.localPosition.z);
									// Same as the second card but checks slot 3 and subtracts 14,
									// the divisor for this card's cover.
									if (GameManager.getInstance().validCard(3, true))
									{
										this.startDazhaoAll();
										GameManager.getInstance().subShenghui(14f, true);
									}
								}
								else if (GameManager.getInstance().validCard(3, true))
								{
									this.startDazhaoAll();
									GameManager.getInstance().subShenghui(14f, true);
								}
							});
						}
						else if (cardChild.name.CompareTo("shengshui_bg") == 0)
						{
							this.mProcess[0] = cardChild.gameObject;
						}
						else if (cardChild.name.CompareTo("shengshui_fg") == 0)
						{
							this.mProcess[1] = cardChild.gameObject;
						}
						else if (cardChild.name.CompareTo("txt_shenshi") == 0)
						{
							this.txt_shenshui = cardChild.gameObject.GetComponent<Text>();
						}
					}
					else if (cardChild.name.CompareTo("btn_img1") == 0)
					{
						this.mImage[0] = cardChild.gameObject;
						Button button = this.mImage[0].GetComponentInChildren<Button>();
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener(delegate()
						{
							int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
							// Selection changes only when something other than the first card is
							// already selected; from -1 this button leaves it unselected.
							if (selectCardIndex != 1 && selectCardIndex != -1)
							{
								GameManager.getInstance().SetSelectCardIndex(1, true);
								this.mImage[0].transform.localPosition = new Vector3(this.mImage[0].transform.localPosition.x, 1f, this.mImage[0].transform.localPosition.z);
							}
						});
					}
					else if (cardChild.name.CompareTo("btn_img2") == 0)
					{
						this.mImage[1] = cardChild.gameObject;
						Button button = this.mImage[1].GetComponentInChildren<Button>();
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener(delegate()
						{
							// Each of these buttons spawns a fixed unit type at the same position
							// (50, 0, 40) on every click, with no cost check in this class.
							GameManager.getInstance().createCard(CardData.CardName.BOMBER, 1, false, new Vector3(50f, 0f, 40f), string.Empty);
						});
					}
					else if (cardChild.name.CompareTo("btn_img3") == 0)
					{
						this.mImage[2] = cardChild.gameObject;
						Button button = this.mImage[2].GetComponentInChildren<Button>();
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener(delegate()
						{
							GameManager.getInstance().createCard(CardData.CardName.GIANT, 1, false, new Vector3(50f, 0f, 40f), string.Empty);
						});
					}
					else if (cardChild.name.CompareTo("btn_img4") == 0)
					{
						this.mImage[3] = cardChild.gameObject;
						Button button = this.mImage[3].GetComponentInChildren<Button>();
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener(delegate()
						{
							GameManager.getInstance().createCard(CardData.CardName.SKELETONS, 1, false, new Vector3(50f, 0f, 40f), string.Empty);
						});
					}
					else if (cardChild.name.CompareTo("txt_shenshi") == 0)
					{
						this.txt_shenshui = cardChild.gameObject.GetComponent<Text>();
					}
				}
			}
		}
		// The counter runs for the life of this component and never stops on a win or loss.
		base.StartCoroutine(this.DoCountDown());
	}

	private void updateCard()
	{
		float shengshui = GameManager.getInstance().getShenghui(true);
		// Truncates half the resource and caps it at 10; for example 13.5 shows 6, and 25 shows
		// 10.
		int shown = (int)(shengshui / 2f);
		if (shown > 10)
		{
			shown = 10;
		}
		this.txt_shenshui.text = string.Empty + shown;
		this.txt_timer.text = "时间：" + this.totalSeconds;
		for (int i = 0; i < 4; i++)
		{
			if (this.mImage[i])
			{
				Transform cover = this.mImage[i].transform.FindChild("Panel");
				if (cover != null)
				{
					float fill = 0f;
					// The divisor is the amount each card needs; the cover's y scale is 1 minus
					// the filled fraction, so 6 on the fourth card gives fill 0.43 and a cover at
					// 0.57, and any value at or above the divisor hides it.
					switch (i)
					{
					case 0:
						fill = shengshui / 10f;
						break;
					case 1:
						fill = shengshui / 12f;
						break;
					case 2:
						fill = shengshui / 12f;
						break;
					case 3:
						fill = shengshui / 14f;
						break;
					}
					if (fill > 1f)
					{
						fill = 1f;
					}
					cover.localScale = new Vector3(1f, 1f - fill, 1f);
				}
			}
		}
	}

	private void displayProcess()
	{
		float shengshui = GameManager.getInstance().getShenghui(true);
		float maxShengshui = GameManager.getInstance().getMaxShenghui(true);
		// Fraction of the maximum, used as the foreground bar's x scale; nothing clamps it here.
		float x = shengshui / maxShengshui;
		if (this.mProcess[1])
		{
			this.mProcess[1].gameObject.transform.localScale = new Vector3(x, 1f, 1f);
		}
		// Runs updateCard, so every OnGUI call also refreshes the number, timer text and covers.
		this.updateCard();
	}

	private void startDazhaoAll()
	{
		List<GameObject> ownerLists = GameManager.getInstance().GetOwnerLists();
		if (ownerLists != null)
		{
			// Logs each index at error level and calls StartDaZhao on every owned object that has
			// a Card component, skipping the others.
			for (int i = 0; i < ownerLists.Count; i++)
			{
				Debug.LogError("ostartDazhaoAll = " + i);
				GameObject obj = ownerLists.ToArray()[i];
				Card card = obj.GetComponent<Card>();
				if (card != null)
				{
					card.StartDaZhao();
				}
			}
		}
	}

	private void quitgame()
	{
		// OnGUI schedules this call again on every pass once a result exists, so the flag makes
		// SetResult run only once.
		if (!this.exit)
		{
			unityPlatform.SetResult(this.i_result);
			this.exit = true;
		}
	}

	private void showResult(bool sucess)
	{
		// With the element starting at y 0, each call lifts it 5 units, so the thirtieth call
		// reaches 150 and both movement and growth stop, while the counter keeps rising.
		this.m_steptimes++;
		if (this.m_steptimes < 30)
		{
			// Calls 1 to 29 use 0.02, 30 to 79 use 0.001, and later ones 0.0005; the first call
			// overwrites the field's initial value.
			this.m_stepms = 0.02f;
		}
		else if (this.m_steptimes < 80)
		{
			this.m_stepms = 0.001f;
		}
		else
		{
			this.m_stepms = 0.0005f;
		}
		if (sucess)
		{
			this.m_success.SetActive(true);
			if (this.m_success.transform.localPosition.y < 150f)
			{
				this.m_success.transform.localPosition = new Vector3(this.m_success.transform.localPosition.x, this.m_success.transform.localPosition.y + 5f, this.m_success.transform.localPosition.z);
				this.m_success.transform.localScale = new Vector3(this.m_success.transform.localScale.x + this.m_stepms, this.m_success.transform.localScale.y + this.m_stepms, this.m_success.transform.localScale.z + this.m_stepms);
			}
		}
		else
		{
			this.m_fail.SetActive(true);
			if (this.m_fail.transform.localPosition.y < 150f)
			{
				this.m_fail.transform.localPosition = new Vector3(this.m_fail.transform.localPosition.x, this.m_fail.transform.localPosition.y + 5f, this.m_fail.transform.localPosition.z);
				this.m_fail.transform.localScale = new Vector3(this.m_fail.transform.localScale.x + this.m_stepms, this.m_fail.transform.localScale.y + this.m_stepms, this.m_fail.transform.localScale.z + this.m_stepms);
			}
		}
	}

	private void OnGUI()
	{
		// OnGUI may be called several times per frame, so each pass after the game ends repeats
		// the banner step and queues another quitgame three seconds out.
		int result = this.CheckResult();
		if (result == 1)
		{
			Translator.exitgame = true;
			this.showResult(true);
			// The value reported to unityPlatform is 1 for a win and 2 for a loss; it stays 0 if
			// quitgame never runs.
			this.i_result = 1;
			base.Invoke("quitgame", 3f);
		}
		else if (result == -1)
		{
			Translator.exitgame = true;
			this.showResult(false);
			this.i_result = 2;
			base.Invoke("quitgame", 3f);
		}
		// Runs whether or not the game has ended.
		this.displayProcess();
	}

	private void Update()
	{
		int selectCardIndex = GameManager.getInstance().GetSelectCardIndex(true);
		// Dragging is enabled only while a card is selected.
		if (selectCardIndex == -1)
		{
			return;
		}
		if (Input.touchCount > 1)
		{
			// Multi-touch input is ignored.
		}
		else if (Input.GetMouseButtonDown(0))
		{
			this.m_lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.m_move = false;
		}
		else if (Input.GetMouseButton(0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			float dx = mousePos.x - this.m_lastMousePos.x;
			float dy = mousePos.y - this.m_lastMousePos.y;
			if (dx != 0f || dy != 0f)
			{
				// The object moves opposite to the pointer's world-space delta, and the reference
				// point is re-read after the move so the next frame measures only new motion.
				base.transform.position = new Vector3(base.transform.position.x - dx, base.transform.position.y - dy, base.transform.position.z);
				this.m_lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				this.m_move = true;
			}
		}
		else if (Input.GetMouseButtonUp(0) && !this.m_move)
		{
			this.m_lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}

	private int CheckResult()
	{
		List<GameObject> list = GameManager.getInstance().GetEnemyLists();
		// Enemies are checked first, so if both lists are empty the result is a win; a null list
		// counts as still playing.
		if (list != null && list.Count == 0)
		{
			return 1;
		}
		list = GameManager.getInstance().GetOwnerLists();
		if (list != null && list.Count == 0)
		{
			return -1;
		}
		return 0;
	}

	private System.Collections.IEnumerator DoCountDown()
	{
		// Yields for one second before each increment, so the first tick lands a second after
		// Start.
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			this.totalSeconds++;
		}
	}
}
