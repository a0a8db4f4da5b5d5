using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one classic-mode dance through its states: creates the comparers (one per area) when the
/// dance gets ready, starts, pauses and removes them, pairs DataMgr.Init/End, and settles the
/// round when it finishes. InterlockingMgr.ChangeStatus is the rhythm-mode counterpart.
/// </summary>
public class GameProcessMgr
{
    /// <summary>
    /// Indexed by area: GameDataMgr.AddScore reads comparers[area] for the base score.
    /// </summary>
    public List<DanceComparer> comparers = new List<DanceComparer>();

    public GameStatus m_CurStatus = GameStatus.InMenu;

    /// <summary>
    /// Raised once when a dance plays to its end (not when it is broken off).
    /// </summary>
    public static event Action OnGameFinished;

    // True between DataMgr.Init and DataMgr.End, so the two stay paired.
    private bool isDataStarted;

    public void ChangeState(GameStatus gameStatus)
    {
        switch (gameStatus)
        {
            case GameStatus.Ready:
                RemoveComparers();
                EndData();
                CreateComparers();
                m_CurStatus = GameStatus.Ready;
                break;
            case GameStatus.Playing:
                if (m_CurStatus == GameStatus.Ready)
                {
                    GameManager.DataMgr.Init();
                    isDataStarted = true;
                    foreach (DanceComparer comparer in comparers)
                    {
                        comparer.StartComparer();
                    }
                    GameManager.VideoMgr.StartDance();
                }
                else if (m_CurStatus == GameStatus.Paused)
                {
                    foreach (DanceComparer comparer in comparers)
                    {
                        comparer.StartComparer();
                    }
                    GameManager.VideoMgr.Resume();
                }
                else
                {
                    // Playing is reached only from Ready or Paused.
                    break;
                }
                m_CurStatus = GameStatus.Playing;
                break;
            case GameStatus.Paused:
                if (m_CurStatus == GameStatus.Playing)
                {
                    foreach (DanceComparer comparer in comparers)
                    {
                        comparer.PauseComparer();
                    }
                    GameManager.VideoMgr.Pause();
                    m_CurStatus = GameStatus.Paused;
                }
                break;
            case GameStatus.Finished:
                // The comparers report the end every frame once the video is complete; only the
                // first report from Playing counts.
                if (m_CurStatus == GameStatus.Playing)
                {
                    m_CurStatus = GameStatus.Finished;
                    RemoveComparers();
                    if (OnGameFinished != null)
                    {
                        OnGameFinished();
                    }
                    EndData();
                    MenuInGame menuInGame = GameManager.UIMgr.Get<MenuInGame>();
                    if (menuInGame != null)
                    {
                        menuInGame.GetDataFromServer(ShowSettlement);
                    }
                    else
                    {
                        ShowSettlement();
                    }
                }
                break;
            case GameStatus.Break:
                if (m_CurStatus == GameStatus.Playing || m_CurStatus == GameStatus.Paused || m_CurStatus == GameStatus.Ready)
                {
                    RemoveComparers();
                    EndData();
                    GameManager.VideoMgr.Stop();
                    m_CurStatus = GameStatus.Break;
                }
                break;
            case GameStatus.Loading:
            case GameStatus.InMenu:
                RemoveComparers();
                EndData();
                m_CurStatus = gameStatus;
                break;
        }
    }

    /// <summary>
    /// One comparer per area, fed with that area's body and event data from the dance detail. A
    /// dance that is not a server dance has no data: a single comparer only ends the dance when
    /// its video completes.
    /// </summary>
    private void CreateComparers()
    {
        DanceStaticConfig dance = GameManager.m_DanceSelect;
        if (dance == null)
        {
            return;
        }
        if (!dance.IsServerDance || GameManager.m_BodyData == null || GameManager.m_EventData == null)
        {
            DanceComparer comparer = NewComparer(0);
            comparer.NoCompareInit();
            comparers.Add(comparer);
            return;
        }
        bool isSingle = "single_people".Equals(dance.playNumberPeople);
        int areaCount = Mathf.Min(GameManager.m_BodyData.Length, GameManager.m_EventData.Length);
        for (int i = 0; i < areaCount; i++)
        {
            DanceComparer comparer = NewComparer(i);
            comparer.Init(isSingle, i, GameManager.m_BodyData[i], GameManager.m_EventData[i]);
            comparers.Add(comparer);
        }
    }

    private DanceComparer NewComparer(int areaIndex)
    {
        GameObject go = new GameObject("DanceComparer_" + areaIndex);
        return go.AddComponent<DanceComparer>();
    }

    private void RemoveComparers()
    {
        foreach (DanceComparer comparer in comparers)
        {
            // A comparer destroyed with its scene compares equal to null.
            if (comparer != null)
            {
                comparer.RemoveComparer();
            }
        }
        comparers.Clear();
    }

    private void EndData()
    {
        if (isDataStarted)
        {
            GameManager.DataMgr.End();
            isDataStarted = false;
        }
    }

    /// <summary>
    /// Runs once the round's results are on the server: the in-game screen gives way to the
    /// settlement screen (MenuSettlement, holding ItemSettlement).
    /// </summary>
    private void ShowSettlement()
    {
        GameManager.UIMgr.Close<MenuInGame>();
        GameManager.UIMgr.Add<MenuSettlement>();
    }
}
