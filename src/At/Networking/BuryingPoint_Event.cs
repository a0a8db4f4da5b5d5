/*
 * Sends gameplay tracking events through four paths. First-time markers are kept in PlayerPrefs
 * and forwarded to MyUmeng. Dance start and end statistics are posted as JSON under
 * DanceNetwork.httpApi. Menu records are loaded from bundled resources and posted again. AR
 * feature counters are posted with explicit device and session headers. BuryingPointNewPlayer only
 * reports a point whose PlayerPrefs key is absent, so once InitBuryingPointNewPlayer runs on a day
 * other than the stored first-seen date, all eight points are suppressed;
 * ClearBuryingPointNewPlayer deletes the date and markers, so the next Init treats the current day
 * as the first.
 */
using System;
using System.Collections.Generic;
using At.Networking;
using LitJson;
using My_Umeng;
using UnityEngine;

namespace At.Networking
{
	public static class BuryingPointMgr
	{
		private static Action<UnityWebRequestNew> MenuSucCallBack = delegate
		{
		};

		private static Action<UnityWebRequestNew> BeginDanceSucCallBack = delegate
		{
		};

		private static Action<UnityWebRequestNew> EndDanceSucCallBack = delegate
		{
		};

		/// <summary>
		/// Holds the same eight point keys that InitBuryingPointNewPlayer and
		/// ClearBuryingPointNewPlayer handle, each mapped to 0.
		/// </summary>
		private static Dictionary<string, int> PutDic = new Dictionary<string, int>
		{
			{ "NewSetCamera", 0 },
			{ "NewLogin", 0 },
			{ "NewMainMenu", 0 },
			{ "NewDanceMenu", 0 },
			{ "NewReadyMenu", 0 },
			{ "NewDanceReady", 0 },
			{ "NewDanceEnd", 0 },
			{ "NewDanceStop", 0 }
		};

		private static Action<UnityWebRequestNew> ARBuryingPointSucCallBack = delegate
		{
		};

		private static Action<UnityWebRequestNew> ARBuryingPointFailCallBack;

		public static void BuryingPointMenu(string flag, string name)
		{
		}

		/// <summary>
		/// Must run before BuryingPointNewPlayer on each launch for the per-day suppression to take
		/// effect.
		/// </summary>
		public static void InitBuryingPointNewPlayer()
		{
			if (!PlayerPrefs.HasKey("NewPTime"))
			{
				// Year, month and day are joined with no padding or separator. On the first run
				// this matches today, so the check below finds it and marks nothing.
				PlayerPrefs.SetString("NewPTime", string.Concat(DateTime.Today.Year, string.Empty, DateTime.Today.Month, string.Empty, DateTime.Today.Day));
				PlayerPrefs.Save();
			}
			string @string = PlayerPrefs.GetString("NewPTime");
			string value = string.Concat(DateTime.Today.Year, string.Empty, DateTime.Today.Month, string.Empty, DateTime.Today.Day);
			// On any later day the stored string no longer contains today's, so every point key is
			// set to 1, which BuryingPointNewPlayer reads as already reported.
			if (!@string.Contains(value))
			{
				PlayerPrefs.SetInt("NewSetCamera", 1);
				PlayerPrefs.SetInt("NewLogin", 1);
				PlayerPrefs.SetInt("NewMainMenu", 1);
				PlayerPrefs.SetInt("NewDanceMenu", 1);
				PlayerPrefs.SetInt("NewReadyMenu", 1);
				PlayerPrefs.SetInt("NewDanceReady", 1);
				PlayerPrefs.SetInt("NewDanceEnd", 1);
				PlayerPrefs.SetInt("NewDanceStop", 1);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Removes the first-seen date and all eight markers, skipping keys that are absent, then
		/// saves once, so the next Init stores a new first-seen date and every point can report
		/// again.
		/// </summary>
		public static void ClearBuryingPointNewPlayer()
		{
			if (PlayerPrefs.HasKey("NewPTime"))
			{
				PlayerPrefs.DeleteKey("NewPTime");
			}
			if (PlayerPrefs.HasKey("NewSetCamera"))
			{
				PlayerPrefs.DeleteKey("NewSetCamera");
			}
			if (PlayerPrefs.HasKey("NewLogin"))
			{
				PlayerPrefs.DeleteKey("NewLogin");
			}
			if (PlayerPrefs.HasKey("NewMainMenu"))
			{
				PlayerPrefs.DeleteKey("NewMainMenu");
			}
			if (PlayerPrefs.HasKey("NewDanceMenu"))
			{
				PlayerPrefs.DeleteKey("NewDanceMenu");
			}
			if (PlayerPrefs.HasKey("NewReadyMenu"))
			{
				PlayerPrefs.DeleteKey("NewReadyMenu");
			}
			if (PlayerPrefs.HasKey("NewDanceReady"))
			{
				PlayerPrefs.DeleteKey("NewDanceReady");
			}
			if (PlayerPrefs.HasKey("NewDanceEnd"))
			{
				PlayerPrefs.DeleteKey("NewDanceEnd");
			}
			if (PlayerPrefs.HasKey("NewDanceStop"))
			{
				PlayerPrefs.DeleteKey("NewDanceStop");
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Reports only when the key is missing, then sets it to 1 and saves, so each point reaches
		/// MyUmeng under the "NewPlayer" event at most once until the keys are cleared.
		/// </summary>
		public static void BuryingPointNewPlayer(string point)
		{
			if (!PlayerPrefs.HasKey(point))
			{
				PlayerPrefs.SetInt(point, 1);
				MyUmeng.Instance.AddEvent("NewPlayer", point);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Wraps the material id, name and starting count in a BeginDance payload and posts it to
		/// the shared material submit endpoint, with Post_Recv_BuryingPoint as the response
		/// handler.
		/// </summary>
		public static void BuryingPointBeginDance(int Id, string name, int count)
		{
			string json = JsonMapper.ToJson(new BeginDance
			{
				materialId = Id,
				materialName = name,
				startingCount = count
			});
			MyUnityWebRequest.Instance.DebugLog("进入跳舞打点：" + json);
			MyUnityWebRequest.Instance.PostBurying(DanceNetwork.httpApi + "burying/dance/material/submit", json, Post_Recv_BuryingPoint, null);
		}

		/// <summary>
		/// The single-player and multi-player results share one endpoint and handler. The server
		/// sees the difference only through singlePlayerCount or doublePlayerCount in the payload.
		/// </summary>
		public static void BuryingPointEndDance(EndDance ed)
		{
			string json = JsonMapper.ToJson(ed);
			MyUnityWebRequest.Instance.DebugLog("跳舞结算单人打点：" + json);
			MyUnityWebRequest.Instance.PostBurying(DanceNetwork.httpApi + "burying/dance/material/submit", json, Post_Recv_BuryingPoint, null);
		}

		public static void BuryingPointEndDanceDouble(EndDanceDouble edd)
		{
			string json = JsonMapper.ToJson(edd);
			MyUnityWebRequest.Instance.DebugLog("跳舞结算多人打点：" + json);
			MyUnityWebRequest.Instance.PostBurying(DanceNetwork.httpApi + "burying/dance/material/submit", json, Post_Recv_BuryingPoint, null);
		}

		/// <summary>
		/// Only logs the URL, response code and body. It branches on nothing, so success and
		/// failure are handled alike.
		/// </summary>
		public static void Post_Recv_BuryingPoint(UnityWebRequestNew wr)
		{
			MyUnityWebRequest.Instance.DebugLog("打点统一回调======================================================");
			MyUnityWebRequest.Instance.DebugLog(wr.url);
			MyUnityWebRequest.Instance.DebugLog(wr.responseCode);
			MyUnityWebRequest.Instance.DebugLog(wr.text);
		}

		public static void BuryingPointMenuReSendRun()
		{
		}

		public static void BuryingPointMenuReSendSave(string PointType)
		{
		}

		/// <summary>
		/// Reads the bundled text asset "MenuDancePack/DS" plus PointType and parses it with
		/// Newtonsoft.Json. It then wraps the record in a one-element list and posts it with
		/// LitJson to the plural submits endpoint. If the asset does not exist, Resources.Load
		/// returns null and the .text access throws.
		/// </summary>
		public static void BuryingPointMenuReSend(string PointType)
		{
			MenuDance menuDance = (MenuDance)Newtonsoft.Json.JsonConvert.DeserializeObject(Resources.Load<TextAsset>("MenuDancePack/DS" + PointType).text, typeof(MenuDance));
			string json = JsonMapper.ToJson(new List<MenuDance> { menuDance });
			ClientLogger.Debug("菜单打点：" + json);
			MyUnityWebRequest.Instance.PostBurying(DanceNetwork.httpApi + "burying/dance/submits", json, Post_Recv_BuryingPointReSend);
		}

		public static void Post_Recv_BuryingPointReSend(UnityWebRequestNew wr)
		{
			// Codes listed in DanceNetwork.errorCodes log the URL and code. Any other response
			// logs the body.
			if (DanceNetwork.errorCodes.Contains(wr.responseCode))
			{
				ClientLogger.Debug(wr.url + "  ::  " + wr.responseCode);
			}
			else
			{
				ClientLogger.Debug("菜单打点返回数据" + wr.text);
			}
		}

		public static void Post_ARBuryingPoint(int type)
		{
			ARBuryingPointData aRBuryingPointData = new ARBuryingPointData();
			// Type 0, 1 or 2 sets exactly one of the three counters to 1. Any other value leaves
			// all three at their default of 0 and is still posted.
			switch (type)
			{
			case 0:
				aRBuryingPointData.arTurnOnCount = 1;
				aRBuryingPointData.arColorCount = 0;
				aRBuryingPointData.arDepthCount = 0;
				break;
			case 1:
				aRBuryingPointData.arTurnOnCount = 0;
				aRBuryingPointData.arColorCount = 1;
				aRBuryingPointData.arDepthCount = 0;
				break;
			case 2:
				aRBuryingPointData.arTurnOnCount = 0;
				aRBuryingPointData.arColorCount = 0;
				aRBuryingPointData.arDepthCount = 1;
				break;
			}
			string json = JsonMapper.ToJson(aRBuryingPointData);
			// This request goes to an absolute endpoint outside DanceNetwork.httpApi, so it
			// carries its own content type, device id, MAC, token and tenant id taken from
			// MyUnityWebRequest.
			List<HandlerList> list = new List<HandlerList>
			{
				new HandlerList("Content-Type", "application/json"),
				new HandlerList("device-id", SystemInfo.deviceUniqueIdentifier),
				new HandlerList("device-mac", MyUnityWebRequest.mMac),
				new HandlerList("token", MyUnityWebRequest.token),
				new HandlerList("tenant-id", MyUnityWebRequest.tenantId)
			};
			MyUnityWebRequest.Instance.PostBurying("https://api.solvedex.example/interface/risen/ar/burying/submit", json, Post_RecvARBuryingPoint, null, trustCert: false, list);
		}

		/// <summary>
		/// Error-listed codes go to the warning log and every other response is logged at error
		/// level, including normal replies.
		/// </summary>
		public static void Post_RecvARBuryingPoint(UnityWebRequestNew wr)
		{
			if (DanceNetwork.errorCodes.Contains(wr.responseCode))
			{
				Debug.LogWarning(wr.url + "  ::  " + wr.responseCode);
			}
			else
			{
				Debug.LogError("AR彩色打点返回数据" + wr.text);
			}
		}
	}
}
namespace At.Networking
{
	public class BeginDance
	{
		public int materialId;

		public string materialName;

		public int startingCount;
	}

	public class MenuDance
	{
		public string viewFlag;

		public string viewName;

		public int visitCount;
	}

	public class EndDance
	{
		public int materialId;

		public string materialName;

		public string materialNo;

		public int singlePlayerCount;

		public int star1Total;

		public int star2Total;

		public int star3Total;

		public int star4Total;

		public int star5Total;

		public star1ScoreJSONs star1ScoreJSON;

		public star2ScoreJSONs star2ScoreJSON;

		public star3ScoreJSONs star3ScoreJSON;

		public star4ScoreJSONs star4ScoreJSON;

		public star5ScoreJSONs star5ScoreJSON;

		/// <summary>
		/// Creates all five per-star breakdowns up front so callers can increment their counts
		/// without null checks; the totals start at 0.
		/// </summary>
		public EndDance()
		{
			star1ScoreJSON = new star1ScoreJSONs();
			star2ScoreJSON = new star2ScoreJSONs();
			star3ScoreJSON = new star3ScoreJSONs();
			star4ScoreJSON = new star4ScoreJSONs();
			star5ScoreJSON = new star5ScoreJSONs();
			star1Total = 0;
			star2Total = 0;
			star3Total = 0;
			star4Total = 0;
			star5Total = 0;
		}
	}

	public class star1ScoreJSONs
	{
		public int missingCount;

		public int okCount;

		public int goodCount;

		public int greatCount;

		public int perfectCount;
	}

	public class star2ScoreJSONs
	{
		public int missingCount;

		public int okCount;

		public int goodCount;

		public int greatCount;

		public int perfectCount;
	}

	public class star3ScoreJSONs
	{
		public int missingCount;

		public int okCount;

		public int goodCount;

		public int greatCount;

		public int perfectCount;
	}

	public class star4ScoreJSONs
	{
		public int missingCount;

		public int okCount;

		public int goodCount;

		public int greatCount;

		public int perfectCount;
	}

	public class star5ScoreJSONs
	{
		public int missingCount;

		public int okCount;

		public int goodCount;

		public int greatCount;

		public int perfectCount;
	}

	/// <summary>
	/// Mirrors EndDance field for field, except that doublePlayerCount replaces singlePlayerCount.
	/// </summary>
	public class EndDanceDouble
	{
		public int materialId;

		public string materialName;

		public string materialNo;

		public int doublePlayerCount;

		public int star1Total;

		public int star2Total;

		public int star3Total;

		public int star4Total;

		public int star5Total;

		public star1ScoreJSONs star1ScoreJSON;

		public star2ScoreJSONs star2ScoreJSON;

		public star3ScoreJSONs star3ScoreJSON;

		public star4ScoreJSONs star4ScoreJSON;

		public star5ScoreJSONs star5ScoreJSON;

		public EndDanceDouble()
		{
			star1ScoreJSON = new star1ScoreJSONs();
			star2ScoreJSON = new star2ScoreJSONs();
			star3ScoreJSON = new star3ScoreJSONs();
			star4ScoreJSON = new star4ScoreJSONs();
			star5ScoreJSON = new star5ScoreJSONs();
			star1Total = 0;
			star2Total = 0;
			star3Total = 0;
			star4Total = 0;
			star5Total = 0;
		}
	}

	/// <summary>
	/// Post_ARBuryingPoint fills this so that at most one counter is 1 per request.
	/// </summary>
	public class ARBuryingPointData
	{
		public int arTurnOnCount;

		public int arColorCount;

		public int arDepthCount;
	}
}
