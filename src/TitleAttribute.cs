/*
 * Holds a title with an HTML colour string, defaulting to "#FFFFFF", and an enum display name, as
 * Unity property attributes.
 */
using UnityEngine;

public class TitleAttribute : PropertyAttribute
{
    public string title;
    public string htmlColor;

    public TitleAttribute(string title, string htmlColor = "#FFFFFF")
    {
        this.title = title;
        this.htmlColor = htmlColor;
    }
}
public class EnumNameAttribute : PropertyAttribute
{
    public string name;
    public EnumNameAttribute(string name)
    {
        this.name = name;
    }
}
