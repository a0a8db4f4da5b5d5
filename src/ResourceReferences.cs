/*
 * Serializable so Unity can edit and save the textures inline.
 */
using System;
using UnityEngine;

[Serializable]
public class ResourceReferences
{
    public Texture2D itsIconLeft;
    public Texture2D itsIconRight;
    public Texture2D itsOnOff;
}
