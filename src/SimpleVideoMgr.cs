/*
 * Hides two playback backends behind one set of controls. Type 1 uses the ImiMediaView singleton,
 * and every other type uses a VixVideoPlayer. Init has to come first; until it runs, most members
 * do nothing or return 0 or NONE. Each control then switches on the stored type, and media view
 * positions are converted from milliseconds to seconds.
 */
using UnityEngine;

public class SimpleVideoMgr : MonoBehaviour
{
	public VixVideoPlayer mVideoPlayer;

	public ImiMediaView mMediaView;

	private int m_VideoType = 0;

	private int m_preloadPercent = 100;

	public string m_url;

	private bool hasInit;

	public string curVideoFormat;

	public string Url()
	{
		return m_url;
	}

	/// <summary>
	/// Type 1 fetches the media view and sets both volume channels to 1. Type 2 only makes sure a
	/// player exists. Any other type also points the player at the URL and renders it to the camera
	/// far plane.
	/// </summary>
	public void Init(int videoType, string url, int preload)
	{
		hasInit = true;
		m_VideoType = videoType;
		m_url = url;
		m_preloadPercent = preload;
		switch (m_VideoType)
		{
		default:
			if (mVideoPlayer == null)
			{
				GameObject gameObject = new GameObject("VixVideoPlayer");
				mVideoPlayer = NGUITools.AddMissingComponent<VixVideoPlayer>(gameObject);
			}
			mVideoPlayer.Set(UnityEngine.Video.VideoSource.Url, m_url, UnityEngine.Video.VideoRenderMode.CameraFarPlane);
			break;
		case 1:
			if (mMediaView == null)
			{
				ImiMediaView instance = ImiMediaView.Instance;
				float num = 1f;
				instance.SetVolumn(num, num);
				mMediaView = instance;
			}
			break;
		case 2:
			if (mVideoPlayer == null)
			{
				GameObject playerObject = new GameObject("VixVideoPlayer");
				mVideoPlayer = NGUITools.AddMissingComponent<VixVideoPlayer>(playerObject);
			}
			break;
		}
	}

	public void Play()
	{
		if (!hasInit)
		{
			return;
		}
		// The format is picked on every Play, so curVideoFormat follows the current game mode at
		// the moment playback starts.
		SelectVideoFormat();
		switch (m_VideoType)
		{
		default:
			Debug.LogError("video Play");
			mVideoPlayer.Play();
			break;
		case 1:
			Debug.LogError("mediaView Play");
			if (GameManager.Ins.IsCached2Play)
			{
				// The preload percent is scaled to a fraction: 100 gives 1.0 and 50 gives 0.5. The
				// cached variant is chosen when GameManager.Ins.IsCached2Play is set.
				mMediaView.StartPlayAfterCache(Url(), (float)m_preloadPercent * 0.01f);
			}
			else
			{
				mMediaView.StartPlay(Url(), (float)m_preloadPercent * 0.01f);
			}
			break;
		}
	}

	/// <summary>
	/// Only the media view has state to reset; types 0 and others do nothing here.
	/// </summary>
	public void Reset()
	{
		if (!hasInit)
		{
			return;
		}
		switch (m_VideoType)
		{
		case 1:
			mMediaView.ResetSTATE();
			break;
		case 0:
			break;
		}
	}

	public void Pause()
	{
		if (!hasInit)
		{
			return;
		}
		switch (m_VideoType)
		{
		default:
			Debug.LogError("video Pause");
			mVideoPlayer.Pause();
			break;
		case 1:
			Debug.LogError("mediaView Pause");
			mMediaView.Pause();
			break;
		}
	}

	public void Resume()
	{
		if (!hasInit)
		{
			return;
		}
		switch (m_VideoType)
		{
		default:
			mVideoPlayer.Play();
			break;
		case 1:
			mMediaView.Resume();
			break;
		}
	}

	public void Stop()
	{
		if (!hasInit)
		{
			return;
		}
		switch (m_VideoType)
		{
		default:
			mVideoPlayer.Stop();
			break;
		case 1:
			mMediaView.StopPlay();
			break;
		}
	}

	public double Time
	{
		get
		{
			if (!hasInit)
			{
				return 0.0;
			}
			switch (m_VideoType)
			{
			default:
				return mVideoPlayer.Time;
			case 1:
				return (double)mMediaView.GetCurrentPosition() / 1000.0;
			}
		}
		set
		{
			if (hasInit)
			{
				switch (m_VideoType)
				{
				default:
					mVideoPlayer.Time = value;
					break;
				case 1:
					// Seconds are turned into whole milliseconds by truncation: 12.3456 becomes
					// 12345.
					mMediaView.SeekPosition((int)(value * 1000.0));
					break;
				}
			}
		}
	}

	public double Length
	{
		get
		{
			if (!hasInit)
			{
				return 0.0;
			}
			switch (m_VideoType)
			{
			default:
				return mVideoPlayer.Length;
			case 1:
				return (double)mMediaView.GetDuration() / 1000.0;
			}
		}
	}

	/// <summary>
	/// Unlike the other members, this reads and writes the player without checking hasInit; type 1
	/// always reports 1.0 and ignores writes.
	/// </summary>
	public double Speed
	{
		get
		{
			switch (m_VideoType)
			{
			default:
				return mVideoPlayer.video.playbackSpeed;
			case 1:
				Debug.LogError("功能暂未完善");
				return 1.0;
			}
		}
		set
		{
			switch (m_VideoType)
			{
			default:
				mVideoPlayer.video.playbackSpeed = (float)value;
				break;
			case 1:
				Debug.LogError("功能暂未完善");
				break;
			}
		}
	}

	public ImiMediaView.PLAY_STATE VideoState
	{
		get
		{
			if (!hasInit)
			{
				return ImiMediaView.PLAY_STATE.NONE;
			}
			if (m_VideoType == 1)
			{
				return mMediaView.GetPlayState();
			}
			// Non-media types always report PLAYING once initialized, whatever the player is
			// doing.
			return ImiMediaView.PLAY_STATE.PLAYING;
		}
	}

	private void SelectVideoFormat()
	{
		Debug.Log("======================画质数据监测===============");
		// Fast is the starting value, so any mode other than NormalMode or RhythmMode ends up with
		// Format_2K.
		VideoQuality videoQuality = VideoQuality.Fast;
		if (GameManager.Ins.m_CurMode == GameMode.NormalMode)
		{
			videoQuality = GameManager.Ins.VideoQualityClassic;
		}
		else if (GameManager.Ins.m_CurMode == GameMode.RhythmMode)
		{
			videoQuality = GameManager.Ins.VideoQualityAr;
		}
		switch (videoQuality)
		{
		case VideoQuality.Fast:
			curVideoFormat = "Format_2K";
			break;
		case VideoQuality.Normal:
			curVideoFormat = "Format_4K";
			break;
		case VideoQuality.Best:
			curVideoFormat = "Format_8K";
			break;
		case VideoQuality.Common:
			curVideoFormat = "Format_2K";
			break;
		default:
			Debug.LogError("  the video quality is wrong:  " + GameManager.Ins.VideoQualityClassic);
			curVideoFormat = "Format_2K";
			break;
		}
	}
}
