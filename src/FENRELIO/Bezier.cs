/*
 * Static helpers that evaluate linear, quadratic and cubic Bezier curves at a parameter t by
 * weighting each point with its Bernstein term. GetBeizerList samples the quadratic form at evenly
 * spaced t values.
 */
using UnityEngine;
using System;

namespace FENRELIO
{
	/// <summary>
	/// 贝塞尔曲线(Beizer)
	/// </summary>
	[Serializable]
	public class Bezier
	{

		/// <summary>
		/// 一次方贝塞尔曲线的公式
        /// P0,P1:起点、终点
        /// t 取值[0.0f,1.0f];
		/// </summary>
		public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, float t)
		{
            Vector3 auctualPoint = Vector3.zero;
			// At t = 0.25 this yields 0.75 * P0 + 0.25 * P1.
			float times = 1 - t;
            auctualPoint = (times * P0) + (P1 * t);
            return auctualPoint;
        }

        /// <summary>
        /// 二次方贝塞尔曲线的公式
        /// P0, P1,P2;起点、控制点、终点
        /// t 取值[0.0f,1.0f];
        /// </summary>
        public static Vector3 BezierCurve(Vector3 P0, Vector3 P1,Vector3 P2,float t)
        {
            Vector3 auctualPoint = Vector3.zero;
            float times0 =( 1 - t) * (1 - t);
            // This holds t(1 - t), and the next step doubles it to give the 2t(1 - t) weight. At t
            // = 0.5 the three weights are 0.25, 0.5 and 0.25.
            float times1 = t * (1 - t);
            float times2 = t * t;
            auctualPoint = (P0 * times0) + (2 * times1 * P1) + times2 * P2;
            return auctualPoint;
        }

        /// <summary>
        /// 三次方贝塞尔曲线的公式,2个控制点
        /// t 取值[0.0f,1.0f];
        /// </summary>
        public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3,float t)
        {
            Vector3 auctualPoint=Vector3.zero;
            float times0 =( 1 - t)*( 1 - t)*(1 - t);//(1-t)^3
            float times1 = (1 - t) *(1 - t) *t;//(1-t)^2*t
            float times2 = t *t* (1 - t); //t^2*(1-t)
            float times3 = t * t * t; //t^3
            // The four weights always sum to 1. At t = 0.5 they are 0.125, 0.375, 0.375 and 0.125,
            // so the result is an average of the four points.
            auctualPoint = (P0 * times0) + (3 * times1 * P1) +(3 *times2* P2) + P3*times3;
            return auctualPoint;
        }

        /// <summary>
        /// 根据点坐标实时更新贝塞尔曲线位置
        /// </summary>
        /// <param name="startPoint">起点</param>
        /// <param name="controlPoint">控制点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="segmentNum">贝塞尔曲线的完整度</param>
        /// <returns></returns>
        public static Vector3[] GetBeizerList(Vector3 startPoint,Vector3 controlPoint,Vector3 endPoint,int segmentNum)
        {            
            // A segmentNum of zero returns an empty array, and a negative one throws when the
            // array is created.
            Vector3[] path = new Vector3[segmentNum];
            // Counting from 1 makes t run from 1/segmentNum up to 1, so the start point is left
            // out and the end point is included. With segmentNum = 4, t takes the values 0.25,
            // 0.5, 0.75 and 1.
            for (int i = 1; i <= segmentNum; i++)
            {
                float t = i / (float)segmentNum;
                Vector3 pixel = BezierCurve(startPoint, controlPoint, endPoint, t);
                path[i-1] = pixel;
                // Every sampled point is also written to the Unity console.
                Debug.Log(path[i-1]);
            }            

            return path;
        }   
	}
}
