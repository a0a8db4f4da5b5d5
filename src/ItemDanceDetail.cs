/*
 * Fills a dance detail card. SetDanceDetail loads the cover texture by name from the dance cover
 * assets and passes each text to a scrolling label. SetConfig shows the chosen video quality and
 * speed.
 */
using UnityEngine;

public class ItemDanceDetail : MonoBehaviour 
{
    public UITexture coverTex;
    public ScrollLabel danceNameLabel;
    public ScrollLabel lyricistText;
    public ScrollLabel songComposerText;
    public ScrollLabel singerText;
    public ScrollLabel choreographerText;
    // 倍速
    public UILabel speedText;
    // 画质
    public UILabel qualityText;

    public void SetDanceDetail(string cover, string danceName, string lyricist, string songComposer, string singer, string choreographer)
    {
        coverTex.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceCover, cover, string.Empty);
        lyricistText.InitScrollLabel(lyricist);
        songComposerText.InitScrollLabel(songComposer);
        singerText.InitScrollLabel(singer);
        choreographerText.InitScrollLabel(choreographer);
        danceNameLabel.InitScrollLabel(danceName);
    }

    /// <summary>
    /// Quality names are fixed Chinese strings for four VideoQuality values, not localization keys.
    /// Any other non-negative value is logged and leaves the old text in place.
    /// </summary>
    public void SetConfig(VideoQuality quality, int speed)
    {
        if ((int)quality >= 0)
        {
            switch (quality)
            {
                case VideoQuality.Common:
                    qualityText.text = "通用";
                    break;
                case VideoQuality.Fast:
                    qualityText.text = "标清";
                    break;
                case VideoQuality.Normal:
                    qualityText.text = "高清";
                    break;
                case VideoQuality.Best:
                    qualityText.text = "超清";
                    break;
                default:
                    Debug.LogError("MenuReadyPage-----  the quality is wrong:" + quality);
                    break;
            }
        }
        // The speed is an index into GameManager.ConfigSpeedLabel. Out-of-range values are logged
        // and keep the old text.
        if (speed >= 0 && speed < GameManager.ConfigSpeedLabel.Length)
        {
            speedText.text = GameManager.ConfigSpeedLabel[speed];
        }
        else
        {
            Debug.LogError("MenuReadyPage-----  the speed is wrong:" + speed);
        }
    }
}
