using System.Collections.Generic;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// A stream of video data, usually part of an HLS manifest
    /// </summary>
    public abstract class Stream
    {
        /// <summary>
        /// A chunk holds only its name. Being a struct, it is copied on assignment.
        /// </summary>
        public struct Chunk
        {
            public string name;
        }

        /// <summary>
        /// Width of the video stream
        /// </summary>
        public abstract int Width { get; }

        /// <summary>
        /// Height of the video stream
        /// </summary>
        public abstract int Height { get; }

        /// <summary>
        /// The bandwidth in bits per second for the stream
        /// </summary>
        public abstract int Bandwidth { get; }

        /// <summary>
        /// URL for the stream
        /// </summary>
        public abstract string URL { get; }

        /// <summary>
        /// Get full list of all chunks
        /// </summary>
        /// <returns></returns>
        public abstract List<Chunk> GetAllChunks();

        /// <summary>
        /// Get any loaded chunks
        /// </summary>
        /// <returns></returns>
        public abstract List<Chunk> GetChunks();

        /// <summary>
        /// Sub-stream accessors mirror the chunk pair, giving a full list and a narrower list.
        /// </summary>
        public abstract List<Stream> GetAllStreams();
        public abstract List<Stream> GetStreams();
    }
}
