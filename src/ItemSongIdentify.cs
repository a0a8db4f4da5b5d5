/*
 * Fills a song card with a scrolling dance name, the singer and a cover sprite. The config
 * overload shows the placeholder sprite for dances that are not server dances.
 */
using UnityEngine;

public class ItemSongIdentify : ItemBase
{
    public UISprite tex_Cover;

    public UILabel lb_Singer;

    public ScrollLabel lb_Dance;

    public void Set(DanceStaticConfig config)
    {
        lb_Dance.InitScrollLabel(config.Name);
        lb_Singer.text = config.Singer;

        if (config.IsServerDance)
        {
            tex_Cover.spriteName= config.Cover;
        }
        else
        {
            tex_Cover.spriteName = "cover_NotServerDance";
        }
    }

    public void Set(string _name, string _singer, string _cover)
    {
        lb_Dance.InitScrollLabel(_name);
        lb_Singer.text = _singer;
        tex_Cover.spriteName= _cover;
    }
}
