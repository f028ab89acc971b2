/*
 * Shows a game-time countdown: Awake copies totalSeconds into leaveSeconds and starts a coroutine
 * that subtracts one per second, while OnGUI draws the value in red at a fixed screen rectangle
 * each GUI pass.
 */
using UnityEngine;
using System.Collections;

public class TimeRecovery : MonoBehaviour {
	
	public int totalSeconds;
	
	private int leaveSeconds;

    //游戏刚开始，开始倒计时
    private bool onCountDown;
    private string countDownTitle = "Start";

    void Awake()
    {
        leaveSeconds = totalSeconds;
        onCountDown = true;
        StartCoroutine(DoCountDown());
    }

    void OnGUI()
    {
        GUIStyle tmpStyle = new GUIStyle();
        tmpStyle.normal.background = null;
        tmpStyle.normal.textColor = new Color(1, 0, 0);
        tmpStyle.fontSize = 50;

        GUI.Label(new Rect(900, 50, 180, 60), "游戏时间：" + leaveSeconds.ToString(), tmpStyle);
    }

    private void Start()
    {
    }


	private void Update()
	{
	}

    IEnumerator DoCountDown()
    {
        while (true)
        {

            // WaitForSeconds counts scaled time, so a Time.timeScale of 0 pauses the countdown.
            yield return new WaitForSeconds(1); // 1 second

            leaveSeconds--;
        } // end while 
        
    } // DoCountDown


} // TimeRecovery
