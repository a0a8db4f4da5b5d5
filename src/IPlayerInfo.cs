/*
 * Keeps the state of one tracked player: per-joint skeleton data copied from an ImiSkeletonData
 * frame, smoothed joint speeds, limb angles, a running calibration of the standing pose, and a
 * check for whether the player has been lost. SetSkeletons remaps the raw positions into skeletons
 * each frame. CalcJointsSpeed and CalcLimbsAngular then derive values from those positions, and
 * FixNeedPos reads the angles through standStraight. The getters copy from skeletons into reused
 * arrays. standStill reads playerJointsSpeed, which only GetPlayerJointsSpeed refreshes. lastTime
 * is shared by the constructor, SetPlayerPosition and GetIsLostTime.
 */
using System;
using System.Collections.Generic;
using HjStream;
using UnityEngine;

public class IPlayerInfo
	{
		private int userId;

		private bool playerTracked;

		private bool isOrigFixRec;

		private ImiSkeletonTrackingState trackingState;

		
		/// <summary>
		/// Calibration averages kept by FixNeedPos; fixFrameCount is the sample count that the
		/// incremental means divide by.
		/// </summary>
		private JointInfo jointInfo;

		private Vector3 playerPosition;

		private Vector3 playerGround;

		/// <summary>
		/// One entry per Limb value (13). (-1,-1,-1) marks a limb that has not been computed or
		/// whose joints were untracked.
		/// </summary>
		private Vector3[] playerLimbsAngular;

		/// <summary>
		/// Indexed by joint number (20 entries); every getter and calculation reads from here.
		/// </summary>
		private ImiSkeleton[] skeletons;

		private Vector3[] normalizedSkeletonPos;

		private Vector3[] playerJointsPos;

		private Vector3[] playerJointsSpeed;

		private Quaternion[] playerJointsOri;

		private bool[] playerJointsTracked;

		private const int TOTAL_JOINTS = 20;

		private const int USER_NUM = 10;
		
		private Vector3 mLastPlayerPos = new Vector3(0, 0, 0);



		/// <summary>
		/// Ring of the last 100 standStraight results; confidenceP (below) is the next slot to
		/// write.
		/// </summary>
		private bool[] confidenceArr = new bool[100];

		/// <summary>
		/// Chooses which axis flips GetQuaternion applies; nothing shown sets it to anything but
		/// true.
		/// </summary>
		private bool isMirror = true;

		/// <summary>
		/// Number of per-frame displacement samples summed before a joint speed is produced.
		/// </summary>
		public int speedFrameLimit = 5;

		public IPlayerInfo()
		{
			userId = 0;
			playerTracked = false;
			isOrigFixRec = false;
			trackingState = ImiSkeletonTrackingState.Untracked;
			// Zeroed so that the first calibration sample (count 1) replaces these values
			// outright.
			jointInfo.fixPosZ = 0f;
			jointInfo.fixHipPosY = 0f;
			jointInfo.fixLeftKneePosY = 0f;
			jointInfo.fixRightKneePosY = 0f;
			jointInfo.fixFrameCount = 0L;
			playerPosition = default(Vector3);
			playerGround = default(Vector3);
			playerLimbsAngular = new Vector3[13];
			for (int i = 0; i < 13; i++)
			{
				// Same sentinel that CalcLimbAngular returns for untracked joints.
				playerLimbsAngular[i] = new Vector3(-1f, -1f, -1f);
			}
			int num = 20;
			normalizedSkeletonPos = new Vector3[num];
			playerJointsPos = new Vector3[num];
			playerJointsSpeed = new Vector3[num];
			playerJointsTracked = new bool[num];
			playerJointsOri = new Quaternion[num];
			skeletons = new ImiSkeleton[num];
			for (int j = 0; j < num; j++)
			{
				// Each entry's id equals its array index; SetSkeletons reassigns the same ids
				// every frame.
				skeletons[j].id = (ImiSkeleton.Index)j;
			}
			// Per-joint rolling buffers for CalcJointsSpeed; all 20 must exist because that loop
			// indexes every joint.
			distanceDatas = new List<Vector3>[TOTAL_JOINTS];
			speedDatas = new List<Vector4>[TOTAL_JOINTS];
			timeDatas = new List<DateTime>[TOTAL_JOINTS];
			for (int k = 0; k < TOTAL_JOINTS; k++)
			{
				distanceDatas[k] = new List<Vector3>();
				speedDatas[k] = new List<Vector4>();
				timeDatas[k] = new List<DateTime>();
			}
			// Starting the clock here means GetIsLostTime stays false for 3 seconds after
			// construction.
			lastTime = Time.time;
		}

		/// <summary>
		/// Returns the internal array itself, so changes made by a caller alter this player's
		/// state.
		/// </summary>
		public ImiSkeleton[] GetSkeletons()
		{
			return skeletons;
		}
		/// <summary>
		/// isKW and isYD are set by SetSkeletons and never cleared; when both are true, the isYD
		/// branch wins.
		/// </summary>
		bool isKW = false;
		bool isYD = false;
		int skeletonWidth;
		int skeletonHeight;
		bool  needMirror;
		int confidenceP = 0;

		/// <summary>
		/// The loop assumes userSkeletons holds at least 20 joints. z is fixed at 1.8 for every
		/// joint and only positionV4 carries w. A rotation value outside 0–3 in YD or KW mode
		/// leaves the previous frame's x and y in place.
		/// </summary>
		public void SetSkeletons(ImiSkeletonData userSkeletons)
		{
			 
			if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
			{
				isYD = true; 
			}
			else if(GameManager.Ins.CurDeviceType == DeviceType.KWHelloStudio)
			{
				isKW = true;
			}
			
			skeletonWidth = DeviceController.Instance.SkeletonWidth;
			skeletonHeight = DeviceController.Instance.SkeletonHeight;
			needMirror = DeviceController.Instance.NeedMirror;

			for (int i = 0; i < skeletonCount; i++)
			{
				skeletons[i].id = (ImiSkeleton.Index)i;
				
				skeletons[i].isTracked = (userSkeletons.skeletonPositionTrackingState[i] == ImiSkeletonPositionTrackingState.Tracked);
               
				skeletons[i].jointTrackingState = userSkeletons.skeletonPositionTrackingState[i];

				// YD mode: rotation 0 swaps x and y, 2 swaps and flips both, 1 flips y, 3 flips x.
				// Example, rotation 2 with height 480 and width 640: raw (200,100) becomes
				// (380,440).
				if (isYD)
				{
					if (IMICustom.Ins.rotation == 0)
					{
					skeletons[i].position.x =   userSkeletons.skeletonPositions[i].y;
					skeletons[i].position.y =   userSkeletons.skeletonPositions[i].x ;
					skeletons[i].position.z = 1.8f;
					skeletons[i].positionV4.x =   userSkeletons.skeletonPositions[i].y ;
					skeletons[i].positionV4.z = 1.8f;
					skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
					skeletons[i].positionV4.y = userSkeletons.skeletonPositions[i].x ;
				}
					else if (IMICustom.Ins.rotation == 2)
				{

					skeletons[i].position.x = skeletonHeight - userSkeletons.skeletonPositions[i].y;
					skeletons[i].position.y = skeletonWidth - userSkeletons.skeletonPositions[i].x;
					skeletons[i].position.z = 1.8f;
					skeletons[i].positionV4.x = skeletonHeight - userSkeletons.skeletonPositions[i].y;
					skeletons[i].positionV4.y = skeletonWidth - userSkeletons.skeletonPositions[i].x;
					skeletons[i].positionV4.z = 1.8f;
					skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
				}
					else if (IMICustom.Ins.rotation == 1)
					{

						skeletons[i].position.x =  userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.y =   skeletonHeight-userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x =  userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.y =   skeletonHeight-userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
					}
					else if (IMICustom.Ins.rotation == 3)
					{

						skeletons[i].position.x = skeletonWidth - userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.y = userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x = skeletonWidth - userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.y = userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;

					}	
				}
				else if (isKW)
				{
				  if (IMICustom.Ins.rotation == 0)
					{
						skeletons[i].position.x = userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.y = skeletonHeight - userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x = userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
						skeletons[i].positionV4.y = skeletonHeight - userSkeletons.skeletonPositions[i].y;
					}
					else if (IMICustom.Ins.rotation == 2)
					{

						skeletons[i].position.x = skeletonWidth - userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.y =  userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x = skeletonWidth -userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.y = userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
					}
					else if (IMICustom.Ins.rotation == 1)
					{

						skeletons[i].position.x = skeletonHeight - userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.y =   skeletonWidth-userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x =  skeletonHeight -userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.y = skeletonWidth-userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
					}
					else if (IMICustom.Ins.rotation == 3)
					{

						skeletons[i].position.x =   userSkeletons.skeletonPositions[i].y;
						skeletons[i].position.y= userSkeletons.skeletonPositions[i].x;
						skeletons[i].position.z = 1.8f;
						skeletons[i].positionV4.x = userSkeletons.skeletonPositions[i].y  ;
						skeletons[i].positionV4.z = 1.8f;
						skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w; 
						skeletons[i].positionV4.y = userSkeletons.skeletonPositions[i].x  ;

					}	
				}
				else
				{
					// Other devices: x is mirrored against the width when NeedMirror is set, and y
					// is flipped against the height only for the new camera model.
					skeletons[i].position.z = 1.8f;
					skeletons[i].positionV4.z = 1.8f;
					skeletons[i].positionV4.w = userSkeletons.skeletonPositions[i].w;
					if (needMirror)
					{
						skeletons[i].position.x = skeletonWidth - userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.x = skeletonWidth - userSkeletons.skeletonPositions[i].x;
					}
					else
					{
						skeletons[i].position.x = userSkeletons.skeletonPositions[i].x;
						skeletons[i].positionV4.x = userSkeletons.skeletonPositions[i].x;
					}

					if (GlobalGameConfig.Ins.IsNewCameraModel)
					{
						skeletons[i].position.y = skeletonHeight - userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.y = skeletonHeight - userSkeletons.skeletonPositions[i].y;
					}
					else
					{
						skeletons[i].position.y = userSkeletons.skeletonPositions[i].y;
						skeletons[i].positionV4.y = userSkeletons.skeletonPositions[i].y;
					}

				}
			}	
		}

 		private float lastTime;

		/// <summary>
		/// Packs a displacement together with its elapsed time in w, so that CalcDisTime can sum
		/// both at once.
		/// </summary>
		private Vector4 VecVector4(Vector3 v3, float seconds)
		{
			var v4 = new Vector4(v3.x, v3.y, v3.z, seconds);
			return v4;
		}

		/// <summary>
		/// Sums each component over the window; an empty list gives a zero vector.
		/// </summary>
		private Vector4 CalcDisTime(List<Vector4> datas)
		{
			float sumx = 0, sumy = 0, sumz = 0, sums = 0;
			for (int i = 0; i < datas.Count; i++)
			{
				sumx += datas[i].x;
				sumy += datas[i].y;
				sumz += datas[i].z;
				sums += datas[i].w;
			}

			var v4 = new Vector4(sumx, sumy, sumz, sums);
			return v4;
		}

		#region 计算速度
		/// <summary>
		/// speedDatas holds (displacement, time) samples per joint; distanceDatas and timeDatas
		/// hold the last two positions and their timestamps.
		/// </summary>
		private List<Vector4>[] speedDatas;
		private List<Vector3>[] distanceDatas;
		private List<DateTime>[] timeDatas;

		const int skeletonCount = 20;

		/// <summary>
		/// A joint's first two tracked frames only fill the position pair. Each later tracked frame
		/// measures the stored pair and then shifts in the current position, so the measured
		/// displacement trails by one frame. Untracked joints keep their old buffers and speed.
		/// </summary>
		public void CalcJointsSpeed()
		{
			for (int i = 0; i < skeletonCount; i++)
			{
				if (skeletons[i].isTracked)
				{
					if (distanceDatas[i].Count < 2)
					{
						distanceDatas[i].Add(skeletons[i].position);
						timeDatas[i].Add(DateTime.Now);
						continue;
					}

					var ts = timeDatas[i][1] - timeDatas[i][0]; //计算时间的时候乘以10扩大10倍
					// Dividing milliseconds by 100 gives tenths of a second: 33 ms becomes 0.33.
					var dis = VecVector4(distanceDatas[i][1] - distanceDatas[i][0], (float) (ts.TotalMilliseconds / 100));

					distanceDatas[i].RemoveAt(0);
					distanceDatas[i].Add(skeletons[i].position);

					timeDatas[i].RemoveAt(0);
					timeDatas[i].Add(DateTime.Now);


					// Speed is reported only once the window is full, and it is taken before the
					// newest sample is added. Example: five samples of x 0.01 over 0.33 sum to
					// (0.05, 1.65), giving x speed ≈ 0.0303 per tenth of a second.
					if (speedDatas[i].Count < speedFrameLimit)
					{
						speedDatas[i].Add(dis);
					}
					else
					{
						var total = CalcDisTime(speedDatas[i]);
						skeletons[i].speed = new Vector3(total.x / total.w, total.y / total.w, total.z / total.w);
						speedDatas[i].RemoveAt(0);
						speedDatas[i].Add(dis);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// GetPlayerJointsTracked, GetPlayerJointsPos and GetPlayerJointsSpeed refill and return
		/// the same array on every call.
		/// </summary>
		public bool[] GetPlayerJointsTracked()
		{
			for (int i = 0; i < skeletons.Length; i++)
			{
				playerJointsTracked[i] = skeletons[i].isTracked;
			}
			return playerJointsTracked;
		}

		public Vector3[] GetPlayerJointsPos()
		{
			for (int i = 0; i < skeletons.Length; i++)
			{
				playerJointsPos[i] = skeletons[i].position;
			}
			return playerJointsPos;
		}

		public Vector3[] GetPlayerJointsSpeed()
		{
			for (int i = 0; i < skeletons.Length; i++)
			{
				playerJointsSpeed[i] = skeletons[i].speed;
			}
			return playerJointsSpeed;
		}

		/// <summary>
		/// Converts the given matrix through GetQuaternion; no stored joint data is used.
		/// </summary>
		public Quaternion GetPlayerJointsOri(Matrix4x4 rotationMatrix)
		{
			return GetQuaternion(rotationMatrix);
		}
		/// <summary>
		/// limb must be 0–12, the length of playerLimbsAngular.
		/// </summary>
		internal void SetPlayerLimbsAngular(int limb, Vector3 angular)
		{
			playerLimbsAngular[limb] = angular;
		}

		public Vector3[] GetPlayerLimbsAngular()
		{
			return playerLimbsAngular;
		}

		internal void SetUserId(int id)
		{
			userId = id;
		}

		public int GetUserId()
		{
			return userId;
		}

		internal void SetPlayerTracked(bool tracked)
		{
			playerTracked = tracked;
		}

		public bool GetPlayerTracked()
		{
			return playerTracked;
		}

		internal void SetPlayerPosition(float x, float y, float z)
		{
			playerPosition.x = x;
			playerPosition.y = y;
			playerPosition.z = z;
			// Besides the constructor, this is the only place that refreshes the lost-player
			// clock.
			lastTime = Time.time;
		}

		public Vector3 GetPlayerPosition()
		{
			return playerPosition;
		}

		public void SetTrackingState(ImiSkeletonTrackingState trackingS)
		{
			trackingState = trackingS;
		}

		public ImiSkeletonTrackingState GetTrackingState()
		{
			return trackingState;
		}

		public void SetOrigFixRec(bool bOrigFixRec)
		{
			isOrigFixRec = bOrigFixRec;
		}

		public bool GetOrigFixRec()
		{
			return isOrigFixRec;
		}

		public void SetJointInfo(JointInfo jInfo)
		{
			jointInfo = jInfo;
		}

		public JointInfo GetJointInfo()
		{
			return jointInfo;
		}

		/// <summary>
		/// A frame counts when joints 12, 13, 16 and 17 are tracked, 12 and 16 are within 0.04 in
		/// z, and limbs 8 and 11 have negative y angles, or when both of those limbs exceed 83
		/// degrees. The result is true only after more than 90 of the last 100 calls passed, so at
		/// least 91 calls are needed after construction.
		/// </summary>
		private bool standStraight()
		{
			bool curConfidence = (   skeletons[12].isTracked
			                      && skeletons[13].isTracked
			                      && skeletons[16].isTracked
			                      && skeletons[17].isTracked
			                      && Math.Abs(skeletons[12].position.z - skeletons[16].position.z) < 0.04F
			                      && playerLimbsAngular[8].y < 0 && playerLimbsAngular[11].y < 0)
			                  ||
			                     (Math.Abs(playerLimbsAngular[8].y) > 83 && Math.Abs(playerLimbsAngular[11].y) > 83);

			// Each call advances the ring, so calling it more than once per frame weights that
			// frame more.
			confidenceArr[confidenceP++] = curConfidence;
			if (confidenceP == 100)
			{
				confidenceP = 0;
			}
			int confidenceCount = 0;
			for (int i = 0; i < 100; i++)
			{
				if (confidenceArr[i])
				{
					confidenceCount += 1;
				}
			}
			if (confidenceCount > 90)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads playerJointsSpeed, which holds whatever GetPlayerJointsSpeed last copied, not
		/// skeletons[].speed directly.
		/// </summary>
		private bool standStill()
		{
			return skeletons[0].isTracked && Math.Abs(playerJointsSpeed[0].z) < 0.05F && Math.Abs(playerJointsSpeed[0].y) < 0.05F;
		}

		/// <summary>
		/// Before the first record, a qualifying frame starts the average. Afterwards the record
		/// resets when the count passes 1000 or z drifts more than 0.2 from fixPosZ; otherwise
		/// qualifying frames keep averaging. The mean updates as (old·(n−1)+x)/n: fixPosZ 2.0 at
		/// n=1 plus z 2.1 gives 2.05 at n=2. The &amp;&amp; order means standStraight's ring only
		/// advances when z exceeds 1.2.
		/// </summary>
		public void FixNeedPos()
		{
			if (!isOrigFixRec)
			{
				if (playerPosition.z > 1.2F && standStraight() && standStill())
				{
					jointInfo.fixFrameCount++;
					isOrigFixRec = true;
					jointInfo.fixPosZ = (jointInfo.fixPosZ * (jointInfo.fixFrameCount - 1) + playerPosition.z) / jointInfo.fixFrameCount;
					jointInfo.fixHipPosY = (jointInfo.fixHipPosY * (jointInfo.fixFrameCount - 1) + skeletons[0].position.y) / jointInfo.fixFrameCount;
					jointInfo.fixLeftKneePosY = (jointInfo.fixLeftKneePosY * (jointInfo.fixFrameCount - 1) + skeletons[13].position.y) / jointInfo.fixFrameCount;
					jointInfo.fixRightKneePosY = (jointInfo.fixRightKneePosY * (jointInfo.fixFrameCount - 1) + skeletons[17].position.y) / jointInfo.fixFrameCount;
				}
			}
			else if (jointInfo.fixFrameCount > 1000 || Mathf.Abs(playerPosition.z - jointInfo.fixPosZ) > 0.2f)
			{
				// The fix values stay in place, but with the count at 0 the next sample (n=1)
				// overwrites them.
				jointInfo.fixFrameCount = 0;
				isOrigFixRec = false;
			}
			else if (playerPosition.z > 1.2F && standStraight() && standStill())
			{
				jointInfo.fixFrameCount++;
				jointInfo.fixPosZ = (jointInfo.fixPosZ * (jointInfo.fixFrameCount - 1) + playerPosition.z) / jointInfo.fixFrameCount;
				jointInfo.fixHipPosY = (jointInfo.fixHipPosY * (jointInfo.fixFrameCount - 1) + skeletons[0].position.y) / jointInfo.fixFrameCount;
				jointInfo.fixLeftKneePosY = (jointInfo.fixLeftKneePosY * (jointInfo.fixFrameCount - 1) + skeletons[13].position.y) / jointInfo.fixFrameCount;
				jointInfo.fixRightKneePosY = (jointInfo.fixRightKneePosY * (jointInfo.fixFrameCount - 1) + skeletons[17].position.y) / jointInfo.fixFrameCount;
			}
		}

		/// <summary>
		/// The vertical angle is atan(dy/dx); the two z-based angles are atan(dy/dz) and
		/// atan(dx/dz), all in degrees, in the order (dy/dx, dy/dz, dx/dz). Example: dy 1 and dx 1
		/// give 45. A zero denominator gives an infinite quotient, and Atan returns ±90; 0/0 gives
		/// NaN. Since SetSkeletons sets every z to 1.8, dz is 0 for positions it writes.
		/// </summary>
		private Vector3 CalcLimbAngular(int joint1, int joint2)
		{
			if (skeletons[joint1].isTracked && skeletons[joint2].isTracked)
			{
				float verticalValue = (skeletons[joint1].position.y - skeletons[joint2].position.y) /(skeletons[joint1].position.x - skeletons[joint2].position.x);
				float verticalAngle = (float) (Math.Atan(verticalValue) * 180 / Math.PI);

				float horizontalValue = (skeletons[joint1].position.x - skeletons[joint2].position.x) /(skeletons[joint1].position.z - skeletons[joint2].position.z);
				float horizontalAngle = (float) (Math.Atan(horizontalValue) * 180 / Math.PI);

				//用y坐标和z坐标 姿势标定的时候用的
				float horizontalValueZ = (skeletons[joint1].position.y - skeletons[joint2].position.y) /(skeletons[joint1].position.z - skeletons[joint2].position.z);
				float horizontalAngleZ = (float) (Math.Atan(horizontalValueZ) * 180 / Math.PI);
	 
				return new Vector3(verticalAngle, horizontalAngleZ, horizontalAngle);
			}
		 
			return new Vector3(-1, -1, -1);
		}

		/// <summary>
		/// Converts each index 0–12 to a Limb and maps it to a joint pair. An index with no case
		/// stores (-1,-1,-1) through SetPlayerLimbsAngular.
		/// </summary>
		public void CalcLimbsAngular()
		{
			int num = 13;
			for (int i = 0; i < num; i++)
			{
				Vector3 calcResult = new Vector3(-1, -1, -1);
 
				switch ((Limb) Enum.ToObject(typeof(Limb), i))
				{
					case Limb.Left_Forearm:
					calcResult = CalcLimbAngular(7, 5);
					break;
					case Limb.Left_Forearm_Wrist:
					calcResult = CalcLimbAngular(6, 5);
					break;
					case Limb.Left_Postbrachium:
					calcResult = CalcLimbAngular(5, 4);
					break;
					case Limb.Left_Calf:
					calcResult = CalcLimbAngular(15, 13);						
					break;
					case Limb.Left_Calf_Ankle:
					calcResult = CalcLimbAngular(14, 13);					
					break;
					case Limb.Left_Thigh:
					calcResult = CalcLimbAngular(13, 12);
					break;
					case Limb.Right_Forearm:
					calcResult = CalcLimbAngular(11, 9);						
					break;
					case Limb.Right_Forearm_Wrist:
					calcResult = CalcLimbAngular(10, 9);						
					break;
					case Limb.Right_Postbrachium:
					calcResult = CalcLimbAngular(9, 8);
					break;
					case Limb.Right_Calf:
					calcResult = CalcLimbAngular(19, 17);							
					break;
					case Limb.Right_Calf_Ankle:
					calcResult = CalcLimbAngular(18, 17);						
					break;
					case Limb.Right_Thigh:
					calcResult = CalcLimbAngular(17, 16);						
					break;
					case Limb.Spine:
					calcResult = CalcLimbAngular(1, 2);
					break;
				}
				SetPlayerLimbsAngular(i, calcResult);
			}
		}
 
		/// <summary>
		/// Uses column 2 as forward and column 1 as up, negating components to suit the mirror
		/// setting. Identity is returned when either vector fails IsLegal or equals zero;
		/// LookRotation receives them as Vector3, dropping w.
		/// </summary>
		private Quaternion GetQuaternion(Matrix4x4 jointMatrix4x4)
		{
			var z = jointMatrix4x4.GetColumn(2);
			var y = jointMatrix4x4.GetColumn(1);
			if (isMirror)
			{
				z.y = -z.y;
				y.x = -y.x; y.z = -y.z;
			}
			else
			{
				z.x = -z.x;
				z.y = -z.y;
				y.z = -y.z;
			} 
			if (!IsLegal(z) || !IsLegal(y))
			{
				return Quaternion.identity;
			}

			if (z == Vector4.zero || y == Vector4.zero)
			{
				return Quaternion.identity;
			}
			return Quaternion.LookRotation(z, y);
		}

		/// <summary>
		/// Rejects any component that is NaN, infinite or beyond ±100000.
		/// </summary>
		public static bool IsLegal(Vector4 v)
		{
			if (float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z) || float.IsNaN(v.w) ||
				float.IsInfinity(v.x) || float.IsInfinity(v.y) || float.IsInfinity(v.z) || float.IsInfinity(v.w) ||
				v.x > 100000 || v.y > 100000 || v.z > 100000 || v.w > 100000 ||
				v.x < -100000 || v.y < -100000 || v.z < -100000 || v.w < -100000)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when more than 3 seconds of Time.time have passed since SetPlayerPosition or
		/// construction.
		/// </summary>
		public bool GetIsLostTime()
		{
			if (Time.time - lastTime > 3f)
				return true;
			return false;
		}
	}
