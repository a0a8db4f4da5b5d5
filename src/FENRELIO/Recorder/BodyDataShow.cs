/*
 * Holds the recorder's display references: colour and depth UI textures, two BodyCom skeletons, an
 * interval input and the VideoPlayer that BodyDataPlayerTool drives. SetSkeletonsPos makes raw
 * positions relative to a reference joint kept in GameData before handing them to a skeleton.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENRELIO.Recorder
{
    public class BodyDataShow : MonoSingleton<BodyDataShow>
    {
        /// <summary>
        /// 彩色图
        /// </summary>
        public UITexture m_ClrTex;
        /// <summary>
        /// 深度图
        /// </summary>
        public UITexture m_DepthTex;
        /// <summary>
        /// 骨骼表演
        /// </summary>
        public BodyCom m_bodyShow;
        public BodyCom m_bodyShow2;
        public UIInput m_input;

        public UnityEngine.Video.VideoPlayer vixPlayer;

        public void SetClrTex(Texture clr)
        {
            m_ClrTex.mainTexture = clr;
        }
        public void SetDepthTex(Texture depth)
        {
            m_DepthTex.mainTexture = depth;
        }
        public void SetSkeletonsPos(SkeletonCom skeleton, List<Vector3> opos, bool isReset = false)
        {
            if (isReset)
            {
                // Vector3.zero marks an unset reference. Recording clears it, so the first reset
                // call afterwards fixes the first joint of that frame as the reference.
                if (GameData.NormalizationBone == Vector3.zero)
                {
                    GameData.NormalizationBone = opos[0];
                }
            }
            List<Vector3> pos = StaticFunc.NormalizationVector3(GameData.NormalizationBone, opos);
            skeleton.SetPos(pos);
        }

        /// <summary>
        /// 设置帧率
        /// </summary>
        public void FuncSetGap()
        {
            // Non-numeric text throws FormatException; zero or negative values keep the previous
            // RecordGap.
            double gap = System.Convert.ToDouble(m_input.value);
            if (gap > 0)
            {
                GameData.RecordGap = (float)gap;
            }
        }
    }
}
