/*
 * Stores the selection flag, sets the song name, and shows the background and light only while
 * selected.
 */
using UnityEngine;

public class ItemSongKidSelect : MonoBehaviour
{
    public bool m_selected;

    public UITexture m_SongIcon;
    public UILabel m_SongName;
    public UITexture m_Bg;
    public UITexture m_Light;

    public void Set(bool isSelected,Texture icon,string name)
    {
        m_selected = isSelected;

        m_SongName.text = name;

        m_Bg.gameObject.SetActive(m_selected);
        m_Light.gameObject.SetActive(m_selected);
    }
}
