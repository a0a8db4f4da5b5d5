/*
 * Shows which tracked users occupy the custom dance areas and draws their skeletons. Start sets up
 * the dance logic. Each Update writes the first two area user ids to the depth renderers and
 * labels. It then shows each dancer's skeleton, coloured by area, or skeleton 3 in white when the
 * dancer has no area.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TestImiCustomLogic : MonoBehaviour {

    public List<ImiSkeletonCom> skecoms = new List<ImiSkeletonCom>(); 
    /// <summary>
    /// Indexed by Area_ID, and only values above 0 reach it, so entry 0 is never read.
    /// </summary>
    public List<Color> clrs = new List<Color> { Color.red, Color.blue, Color.green, Color.blue };

    public UILabel Lbs;
    public UILabel Lb1;
    public UILabel Lb2;
    public float maxspd;
    public ImiDepthRenderer Area0, Area1;

    void Start() {
        IMICustom.Ins.InitDanceLogic( 3 , 2 );
    }

    void Update() {

        if( IMICustom.Ins.GameAreas.Count > 1 ) {
            Area0.m_CustomID = IMICustom.Ins.GameAreas[0].User_Id;
            Area1.m_CustomID = IMICustom.Ins.GameAreas[1].User_Id;
            Lb1.text = "A1. "+ IMICustom.Ins.GameAreas[0].User_Id;
            Lb2.text = "A2. " + IMICustom.Ins.GameAreas[1].User_Id;
        }

        foreach( var tar in IMICustom.Ins.mayDancers.Values ) {
            // Each dancer overwrites this label, so it ends up showing only the last dancer.
            Lbs.text = string.Format( "{0} _ {1}>{2}", tar.player.GetUserId(),tar.Area_ID,tar.Area_Next );

            if ( tar.Area_ID > 0 ) {

                // All four skeletons are hidden before one is shown, so a later dancer with an
                // area hides what an earlier dancer showed; skecoms needs at least four entries.
                skecoms[0].Hide();skecoms[1].Hide();skecoms[2].Hide();skecoms[3].Hide();

                skecoms[tar.Area_ID].Show();
                skecoms[tar.Area_ID].RefreshBones( tar.player.GetPlayerJointsPos() , tar.player.GetUserId(), clrs[ tar.Area_ID ] );
            } else {
                skecoms[3].Show();
                skecoms[3].RefreshBones( tar.player.GetPlayerJointsPos(), tar.player.GetUserId(), Color.white );
            }


            
        }
    }

}
