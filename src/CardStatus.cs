using UnityEngine;

/// <summary>
/// Plain mutable record; fields stay null or zero until assigned.
/// </summary>
public class CardStatus
{
    public string cardname;
    public int lockstatus;     //解鎖狀態
    public int unlockgameno;  //解鎖遊戲局數
    public int level;
}
