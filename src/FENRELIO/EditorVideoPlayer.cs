/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using UnityEngine;
using UnityEngine.Video;

namespace FENRELIO
{
    public class EditorVideoPlayer
    {
        public EditorVideoPlayer() { }
    }
}
