/*
 * Holds one shared table, created on first use, that maps integer keys to PlayerDirection values,
 * each pairing an X and a Z PlayerPositionInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPosition
{
    private static PlayerPosition ins = null;

    public static PlayerPosition Ins
    {
        get
        {
            // Created on first access and shared from then on.
            if (ins == null)
            {
                ins = new PlayerPosition();
            }
            return ins;
        }
    }

    private Dictionary<int, PlayerDirection> playerPositionDic = new Dictionary<int, PlayerDirection>();

    public Dictionary<int, PlayerDirection> PlayerPositionDic { get => playerPositionDic; set => playerPositionDic = value; }

    //UI分配到的位置
    public void Init()
    {
        // Empties the table in place, so references taken from PlayerPositionDic stay valid;
        // assigning to the property replaces the table instead.
        PlayerPositionDic.Clear();
    }
}

public class PlayerDirection
{
    /// <summary>
    /// A new direction defaults to Center on both axes.
    /// </summary>
    public PlayerDirection()
    {
        X_Direction = PlayerPositionInfo.Center;
        Z_Direction = PlayerPositionInfo.Center;
    }

    public PlayerDirection(PlayerPositionInfo xDirection, PlayerPositionInfo zDirection)
    {
        X_Direction = xDirection;
        Z_Direction = zDirection;
    }
    public PlayerPositionInfo X_Direction { get; set; }
    public PlayerPositionInfo Z_Direction { get; set; }
}
