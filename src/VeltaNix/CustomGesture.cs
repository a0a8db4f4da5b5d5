/*
 * Base for all gestures. It holds the shared state fields and the listener delegate that the
 * manager reads and fires. It defines index constants into the joint arrays and into the
 * limb-angular array, plus the state and event enums. Subclasses implement CheckGesture, and the
 * manager maps its result to an event, then calls Reset after Complete or Cancel.
 */
using VeltaNix;

namespace VeltaNix
{
	public abstract class CustomGesture
	{
		/// <summary>
		/// gestureCheckTime and gestureProgress are read and written only by CheckGestureComplete.
		/// </summary>
		public double gestureCheckTime;
		public double gestureProgress;
		public string name;
		public GestureState state;
		public double startTime;

		public OnGestureEvent GestureEventListeners;

		/// <summary>
		/// Indices into the arrays from GetPlayerJointsTracked, GetPlayerJointsPos and
		/// GetPlayerJointsSpeed.
		/// </summary>
		public const int leftHandIndex 	= 0x07;
		public const int rightHandIndex = 0x0B;

		public const int leftWristIndex = 0x06;
		public const int rightWristIndex = 0x0A;

		public const int leftElbowIndex = 0x05;
		public const int rightElbowIndex = 0x09;

		public const int leftShoulderIndex = 0x04;
		public const int rightShoulderIndex = 0x08;

		public const int headIndex = 0x03;

		public const int hipCenterIndex = 0x00;

		public const int shoulderCenterIndex = 0x02;

		public const int spineIndex = 0x01;

		public const int leftHipIndex = 0x0c;
		public const int rightHipIndex = 0x10;

		public const int leftFootIndex = 0x0f;
		public const int rightFootIndex = 0x13;

		public const int leftAnkleIndex = 0x0e;
		public const int rightAnkleIndex = 0x012;

		public const int leftKneeIndex = 0x0d;
		public const int rightKneeIndex = 0x011;

		/// <summary>
		/// These index the separate GetPlayerLimbsAngular array, so sharing a value with a joint
		/// constant, such as 0 with hipCenterIndex, is not a clash.
		/// </summary>
		public const int leftForearmIndex = 0x00;
		public const int leftPostbrachiumIndex = 0x02;
		public const int rightForearmIndex = 0x03;
		public const int rightPostbrachiumIndex = 0x05;

		//左小腿
		public const int leftCalfIndex = 0x06;
		//左大腿
		public const int leftThighIndex = 0x08;

		//右小腿
		public const int rightCalfIndex = 0x09;
		//右大腿
		public const int rightThighIndex = 0x0b;

		//躯干
		public const int spineAngularIndex = 0x0c;

		public enum GestureState
		{
			UNCHECKED,
			CHECKING,
			FINISHED,
			CANCELED
		}

		public enum GestureEvent
		{
			Complete,
			Cancel,
			Checking,
			EnterChecking,
			/// <summary>
			/// Success has the same underlying value as Complete, so the two compare equal.
			/// </summary>
			Success = Complete
		}
		
		public delegate void OnGestureEvent(CustomGesture gesture, IPlayerInfo player, CustomGesture.GestureEvent gevent);

		/// <summary>
		/// An empty virtual hook; notifyListeners calls it before the delegate listeners.
		/// </summary>
		public virtual void GestureEventCallback(CustomGesture gesture, IPlayerInfo player, GestureEvent gevent)
		{
			
		}

		public abstract GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp);

		protected CustomGesture()
		{
			
		}

		///<summary>
		/// Check a continuous action of a gesture
		///</summary>
		public void CheckGestureComplete(double timeStamp, float timeDetection)
		{
			float timeDif = (float)(timeStamp - gestureCheckTime);

			float progress = timeDif / timeDetection;
			// For example, with timeDetection 2, a timeDif of 1 gives 0.5 and a timeDif of 3 is
			// clamped to 1; a timeDetection of zero or less gives 1 directly.
			gestureProgress = timeDetection > 0 ? progress > 1 ? 1 : progress : 1;

			if (timeDif >= timeDetection)
			{
				// Moving gestureCheckTime forward restarts the measurement, so the next progress
				// count begins from this call.
				gestureCheckTime = timeStamp;
				state = GestureState.FINISHED;
			}
		}

		public void Reset()
		{
			// Only state and startTime are cleared; gestureCheckTime, gestureProgress and any
			// subclass fields keep their values.
			state = GestureState.UNCHECKED;
			startTime = 0;
		}

	}
}
