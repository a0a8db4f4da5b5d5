/*
 * Watches the main and sub players each frame and drops any player whose tracked position stops
 * changing. For each player it keeps a window of the last 10 positions in a field list, together
 * with the id it belongs to. When the full window holds no change, it writes -1 for the main id or
 * -2 for the sub id back to IMIPlayerManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TempMoveStaticPlayer : MonoBehaviour {

    public List<Vector3> mMainPos = new List<Vector3>();
    public List<Vector3> mSubPos = new List<Vector3>();

    /// <summary>
    /// These start at -1 and -2, the same values that are written back when a player is dropped.
    /// </summary>
    public int mMainId = -1;
    public int mSubId = -2;

    void Update() {

        Debug.Log( "TempMoveStaticPlayer" );

        int _mainid = IMIPlayerManager.Instance.GetMainPlayerId();
        int _subid = IMIPlayerManager.Instance.GetSubPlayerId();

        // Ids of 0 or below use Vector3.zero, which CheckPlayerMove then ignores.
        Vector3 _mpos = _mainid > 0 ? IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerPosition() : Vector3.zero;
        Vector3 _spos = _subid > 0 ? IMIPlayerManager.Instance.GetSubPlayerInfo().GetPlayerPosition() : Vector3.zero;

        if( ! CheckPlayerMove( _mainid, _mpos, ref mMainId, ref mMainPos ) ) {
            IMIPlayerManager.Instance.SetMainPlayerId( -1 );
        }

        if( ! CheckPlayerMove( _subid, _spos, ref mSubId, ref mSubPos ) ) {
            IMIPlayerManager.Instance.SetSubControlPlayerId( -2 );
        }

    }

    /// <summary>
    /// Returns false only when the same id has a full window of equal positions, under Unity's
    /// approximate Vector3 equality. For example, a new id 5 resets the list to one entry. The next
    /// nine calls fill it to 10 and return true. On the eleventh call the oldest entry is dropped
    /// and the 9 neighbouring pairs are compared.
    /// </summary>
    public bool CheckPlayerMove( int mId, Vector3 mPos, ref int tId, ref List<Vector3> PosList ) {

        if( mId > 0 ) {
            if( mId == tId ) {

                if( PosList.Count < 10 ) {
                    PosList.Add( mPos );
                    return true;
                }

                PosList.RemoveAt( 0 );
                PosList.Add( mPos );

                bool _isstatic = false;
                for( int i = 0; i < PosList.Count - 1; i++ ) {
                    if( PosList[i] != PosList[i + 1] ) { _isstatic = true; }
                }

                if( _isstatic ) {
                    return true;
                } else {
                    return false;
                }

            } else {
                tId = mId;
                PosList.Clear();
                PosList.Add( mPos );
                return true;
            }
        }
        return true;
    }

}
