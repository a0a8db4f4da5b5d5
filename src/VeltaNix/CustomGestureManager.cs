/*
 * Keeps one process-wide registry of gesture instances and drives them each update. Gestures are
 * keyed by Type in four dictionaries: main or sub player, crossed with per-update or fixed-update
 * checking. AddGesture builds instances by reflection and attaches listeners. UpdateGestures and
 * UpdateGesturesFixed visit each tracked player whose id is the main or sub player id, and run
 * every registered type through that player's instance with a timestamp in seconds. They then
 * translate the returned state into an event, notify the gesture's hook and listeners, and reset
 * the gesture after Complete or Cancel.
 */
using System;
using System.Collections.Generic;
using VeltaNix;

namespace VeltaNix
{
	public class CustomGestureManager
	{
		/// <summary>
		/// Lazily created singleton; mLocker guards its creation and also the add, remove and
		/// user-list methods.
		/// </summary>
		private static CustomGestureManager mInstance = null;
		private static System.Object mLocker = new System.Object();

		/// <summary>
		/// Main and sub players each get their own instance of a gesture type, so their state and
		/// startTime advance independently.
		/// </summary>
		private Dictionary<Type, CustomGesture> mMainPlayerGestures;
		private Dictionary<Type, CustomGesture> mSubPlayerGestures;
		
		/// <summary>
		/// Same layout as the two dictionaries above, but checked only by UpdateGesturesFixed.
		/// </summary>
		private Dictionary<Type, CustomGesture> mMainPlayerGesturesFixed;
		private Dictionary<Type, CustomGesture> mSubPlayerGesturesFixed;
		
		private DateTime mBaseTime;
		private List<int> mUserIds;

		private CustomGestureManager()
		{
			mMainPlayerGestures = new Dictionary<Type, CustomGesture> ();
			mSubPlayerGestures = new Dictionary<Type, CustomGesture> ();
			mMainPlayerGesturesFixed = new Dictionary<Type, CustomGesture> ();
			mSubPlayerGesturesFixed = new Dictionary<Type, CustomGesture> ();
			// Timestamps are computed as DateTime.Now minus this value in TotalSeconds, so
			// gestures see elapsed seconds as a double.
			mBaseTime = new DateTime (1970, 1, 1, 0, 0, 0);
			mUserIds = new List<int> ();
		}

		/// <summary>
		/// Double-checked locking: the outer test skips the lock once the instance exists, and the
		/// inner test stops two threads that both passed the outer test from each creating one.
		/// </summary>
		public static CustomGestureManager GetInstance()
		{
			if (mInstance == null) {
				lock (mLocker) {
					if (mInstance == null) {
						mInstance = new CustomGestureManager ();
					}
				}
			}

			return mInstance;
		}

		public void UpdateGestures(){
			CheckGestures ();
		}

		public void UpdateGesturesFixed(){
			CheckGesturesFixed ();
		}

		/// <summary>
		/// For each player slot, a type lives in either the fixed or the non-fixed dictionary,
		/// never both. If the type is already present in either, the call does nothing for that
		/// slot and its listener is not attached. For example, AddGesture(X, a, false) followed by
		/// AddGesture(X, b, true) leaves X non-fixed with only listener a. Activator.CreateInstance
		/// needs a public parameterless constructor.
		/// </summary>
		public void AddGesture(Type gesture, CustomGesture.OnGestureEvent listener, bool isfix)
		{
			lock(mLocker)
			{
				if (isfix) {
					if (!mMainPlayerGesturesFixed.ContainsKey (gesture) && !mMainPlayerGestures.ContainsKey (gesture)) {
						// A second, separate instance is created for the sub player so the two
						// players do not share state.
						mMainPlayerGesturesFixed.Add (gesture, (CustomGesture)Activator.CreateInstance (gesture));
						mMainPlayerGesturesFixed [gesture].GestureEventListeners += listener;
					}
					if (!mSubPlayerGesturesFixed.ContainsKey (gesture) && !mSubPlayerGestures.ContainsKey (gesture)) {
						mSubPlayerGesturesFixed.Add (gesture, (CustomGesture)Activator.CreateInstance (gesture));
						mSubPlayerGesturesFixed [gesture].GestureEventListeners += listener;
					}
				}
				else {
					if (!mMainPlayerGesturesFixed.ContainsKey (gesture) && !mMainPlayerGestures.ContainsKey (gesture)) {
						mMainPlayerGestures.Add (gesture, (CustomGesture)Activator.CreateInstance (gesture));
						mMainPlayerGestures [gesture].GestureEventListeners += listener;
					}
					if (!mSubPlayerGesturesFixed.ContainsKey (gesture) && !mSubPlayerGestures.ContainsKey (gesture)) {
						mSubPlayerGestures.Add (gesture, (CustomGesture)Activator.CreateInstance (gesture));
						mSubPlayerGestures [gesture].GestureEventListeners += listener;
					}
				}
			}
		}

		/// <summary>
		/// Removing a type discards its instances together with their attached listeners; a later
		/// AddGesture starts from a fresh instance.
		/// </summary>
		public void RemoveGesture(Type gesture)
		{
			lock (mLocker) {
				if (mMainPlayerGestures.ContainsKey(gesture)) {
					mMainPlayerGestures.Remove(gesture);
				}

				if (mSubPlayerGestures.ContainsKey(gesture)) {
					mSubPlayerGestures.Remove(gesture);
				}

				if (mMainPlayerGesturesFixed.ContainsKey (gesture)) {
					mMainPlayerGesturesFixed.Remove (gesture);
				}

				if (mSubPlayerGesturesFixed.ContainsKey (gesture)) {
					mSubPlayerGesturesFixed.Remove (gesture);
				}
			}
		}
		
		/// <summary>
		/// Clears every registration without taking mLocker.
		/// </summary>
		public void RemoveAllGestures()
		{
			mMainPlayerGestures.Clear ();
			mSubPlayerGestures.Clear ();
			mMainPlayerGesturesFixed.Clear ();
			mSubPlayerGesturesFixed.Clear ();
		}

		public void AddGestureUser(int userId) {
			lock (mLocker) {
				// Duplicate ids are ignored, so each id appears at most once in the list.
				if (!mUserIds.Contains(userId))
					mUserIds.Add(userId);
			}
		}

		public void RemoveGestureUser(int userId) {
			lock (mLocker) {
				if (mUserIds.Contains(userId))
					mUserIds.Remove(userId);
			}
		}

		private void CheckGestures() {
			Dictionary<int, IPlayerInfo> players = IMIPlayerManager.Instance.GetAllPlayerInfo ();

			foreach (int key in players.Keys) {
				IPlayerInfo player = players [key];

				if (player == null || !player.GetPlayerTracked())
					continue;

				// Only the current main and sub players are checked; other tracked players are
				// skipped.
				if (player.GetUserId() != IMIPlayerManager.Instance.GetMainPlayerId() && player.GetUserId() != IMIPlayerManager.Instance.GetSubPlayerId())
					continue;

				// The keys are copied into an array so that a listener removing a gesture during
				// checkGesture does not change the dictionary being enumerated; checkGesture
				// re-tests ContainsKey for that case.
				Type[] Gestures = new Type[mMainPlayerGestures.Count];
				int i = 0;
				foreach (Type type in mMainPlayerGestures.Keys) {
					Gestures[i] = type;
					i++;
				}
				for (i = 0; i < Gestures.Length; i++) {
					// The type list comes from the main-player dictionary for both players, and
					// checkGesture picks the sub-player instance when needed.
					checkGesture (player, Gestures [i]);
				}
			}
		}

		private void CheckGesturesFixed() {
			Dictionary<int, IPlayerInfo> players = IMIPlayerManager.Instance.GetAllPlayerInfo ();

			foreach (int key in players.Keys) {
				IPlayerInfo player = players [key];

				if (player == null || !player.GetPlayerTracked())
					continue;

				if (player.GetUserId() != IMIPlayerManager.Instance.GetMainPlayerId() && player.GetUserId() != IMIPlayerManager.Instance.GetSubPlayerId())
					continue;

				// Same snapshot as in CheckGestures, but taken from the fixed main-player
				// dictionary.
				Type[] Gestures = new Type[mMainPlayerGesturesFixed.Count];
				int i = 0;
				foreach (Type type in mMainPlayerGesturesFixed.Keys) {
					Gestures[i] = type;
					i++;
				}
				for (i = 0; i < Gestures.Length; i++) {
					checkGestureFixed (player, Gestures [i]);
				}
			}
		}

		private void checkGesture(IPlayerInfo player, Type gestureType)
		{
			if (!mMainPlayerGestures.ContainsKey (gestureType))
				return;

			CustomGesture gestureInstance = null;
			// If the main and sub ids are equal, the main-player instance wins.
			if (player.GetUserId() == IMIPlayerManager.Instance.GetMainPlayerId()) {
				gestureInstance = mMainPlayerGestures [gestureType];
			} else if (player.GetUserId() == IMIPlayerManager.Instance.GetSubPlayerId()) {
				gestureInstance = mSubPlayerGestures [gestureType];
			}

			if (gestureInstance == null)
				return;

			CustomGesture.GestureState state = gestureInstance.CheckGesture (player, (DateTime.Now - mBaseTime).TotalSeconds);

			// FINISHED raises Complete and then resets, so the next call begins from UNCHECKED.
			// CHECKING raises Checking on every call while it lasts. CANCELED raises Cancel and
			// resets. UNCHECKED raises nothing.
			if (state == CustomGesture.GestureState.FINISHED) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Complete);
				gestureInstance.Reset ();
			} else if (state == CustomGesture.GestureState.CHECKING) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Checking);
			} else if (state == CustomGesture.GestureState.CANCELED) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Cancel);
				gestureInstance.Reset ();
			} else if (state == CustomGesture.GestureState.UNCHECKED) {

			}
		}

		private void checkGestureFixed(IPlayerInfo player, Type gestureType)
		{
			// Types registered only as non-fixed return here, so a gesture is never checked by
			// both update paths.
			if (!mMainPlayerGesturesFixed.ContainsKey (gestureType))
				return;

			CustomGesture gestureInstance = null;
			if (player.GetUserId() == IMIPlayerManager.Instance.GetMainPlayerId()) {
				gestureInstance = mMainPlayerGesturesFixed [gestureType];
			} else if (player.GetUserId() == IMIPlayerManager.Instance.GetSubPlayerId()) {
				gestureInstance = mSubPlayerGesturesFixed [gestureType];
			}

			if (gestureInstance == null)
				return;

			// The fixed path produces the same timestamp and performs the same state-to-event
			// mapping as checkGesture.
			CustomGesture.GestureState state = gestureInstance.CheckGesture (player, (DateTime.Now - mBaseTime).TotalSeconds);

			if (state == CustomGesture.GestureState.FINISHED) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Complete);
				gestureInstance.Reset ();
			} else if (state == CustomGesture.GestureState.CHECKING) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Checking);
			} else if (state == CustomGesture.GestureState.CANCELED) {
				notifyListeners (player, gestureInstance, CustomGesture.GestureEvent.Cancel);
				gestureInstance.Reset ();
			} else if (state == CustomGesture.GestureState.UNCHECKED) {

			}
		}

		private void notifyListeners(IPlayerInfo player, CustomGesture gesture, CustomGesture.GestureEvent eventType)
		{
			// The subclass hook runs first; the delegate is invoked only when at least one
			// listener is attached.
			gesture.GestureEventCallback (gesture, player, eventType);
			if (gesture.GestureEventListeners != null) {
				gesture.GestureEventListeners (gesture, player, eventType);
			}
		}
	}
}
