// Stand-in for the game's server (which can't be had here): the per-dance scoring files it serves
// (body data and event data, in the formats DanceComparer parses) and the tiny PNG it gives for every image.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    internal static class DanceFiles
    {
        const float SampleRate = 10f;     // body samples per second
        const float PoseGap = 2f;         // a key pose (and a scoring mark) every 2 s
        const float MarkRadius = 0.5f;    // scoring window around each mark

        // Key poses: left shoulder angle, left elbow bend, right shoulder angle, right elbow bend (degrees;
        // shoulder 0 = arm hanging down, 90 = straight out, 180 = straight up).
        static readonly float[][] Poses =
        {
            new float[] { 20, 10, 20, 10 },    // arms down
            new float[] { 90, 0, 90, 0 },      // arms out
            new float[] { 165, 10, 165, 10 },  // arms up
            new float[] { 165, 0, 90, 0 },     // left up, right out
            new float[] { 45, 100, 45, 100 },  // hands on hips
            new float[] { 90, 90, 90, 90 },    // elbows bent up
            new float[] { 20, 10, 165, 0 },    // right up, left down
            new float[] { 135, 0, 135, 0 },    // V
            new float[] { 90, 0, 20, 10 },     // left out, right down
            new float[] { 120, 60, 120, 60 },  // arms raised and bent
        };

        /// <summary>The body (NAME.body.txt) or event (NAME.event.json) file of a seeded dance, computed from the
        /// seed; NAME is the dance's info, or info + "_1" for the second part of a two-dancer dance. Null if none.</summary>
        public static string Text(JsonObject seed, string fileName)
        {
            bool body = fileName.EndsWith(".body.txt", StringComparison.Ordinal);
            if (!body && !fileName.EndsWith(".event.json", StringComparison.Ordinal)) return null;
            string part = fileName.Substring(0, fileName.Length - (body ? ".body.txt" : ".event.json").Length);
            foreach (var node in seed["dances"].AsArray())
            {
                var dance = node.AsObject();
                string info = (string)dance["info"];
                // A two-dancer dance has a second part for player area 1.
                bool partner = dance["partnerSeed"] != null && part == info + "_1";
                if (part != info && !partner) continue;
                float length = (float)(double)dance["motionSeconds"];
                if (!body) return EventText(part, length);
                return BodyText((int)dance[partner ? "partnerSeed" : "motionSeed"], length, (float)(double)dance["beatSeconds"]);
            }
            return null;
        }

        static List<int> PoseSequence(int seedNo, int count)
        {
            var rnd = new Random(seedNo);
            var list = new List<int> { 0 };
            while (list.Count < count)
            {
                int next = rnd.Next(Poses.Length);
                if (next != list[list.Count - 1]) list.Add(next);
            }
            return list;
        }

        static float Smooth(float t) => t <= 0 ? 0 : t >= 1 ? 1 : t * t * (3 - 2 * t);

        // The arm angles at time t: held around each key pose time, eased to the next pose in between.
        static float[] ArmsAt(List<int> seq, float t)
        {
            int k = (int)Math.Floor(t / PoseGap);
            if (k < 0) k = 0;
            if (k >= seq.Count - 1) return Poses[seq[seq.Count - 1]];
            float local = t - k * PoseGap;
            float w = Smooth((local - MarkRadius) / (PoseGap - 2 * MarkRadius));
            var a = Poses[seq[k]];
            var b = Poses[seq[k + 1]];
            var r = new float[4];
            for (int i = 0; i < 4; i++) r[i] = a[i] + (b[i] - a[i]) * w;
            return r;
        }

        static string BodyText(int seedNo, float length, float beat)
        {
            var seq = PoseSequence(seedNo, (int)(length / PoseGap) + 2);
            var sb = new StringBuilder();
            int samples = (int)(length * SampleRate) + 1;
            for (int i = 0; i < samples; i++)
            {
                float t = i / SampleRate;
                var j = Skeleton(ArmsAt(seq, t), t, beat);
                sb.Append(F(t)).Append('#');
                for (int n = 0; n < j.Length; n++)
                {
                    if (n > 0) sb.Append('&');
                    sb.Append(C(j[n].X)).Append(',').Append(C(j[n].Y)).Append(',').Append(C(j[n].Z));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        struct P
        {
            public float X, Y, Z;
            public P(float x, float y, float z) { X = x; Y = y; Z = z; }
            public static P operator +(P a, P b) => new P(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        static P Dir(float degFromDown, float side, float len)
        {
            double r = degFromDown * Math.PI / 180.0;
            return new P((float)(side * Math.Sin(r) * len), (float)(-Math.Cos(r) * len), 0);
        }

        // 20 joints in the skeleton order the game uses: hip centre, spine, shoulder centre, head,
        // left shoulder/elbow/wrist/hand, right shoulder/elbow/wrist/hand, left hip/knee/ankle/foot,
        // right hip/knee/ankle/foot. Metres, camera space, the dancer 2.5 m away.
        static P[] Skeleton(float[] arms, float t, float beat)
        {
            float phase = (float)(2 * Math.PI * t / beat);
            float knee = 8 + 14 * (0.5f - 0.5f * (float)Math.Cos(phase));       // knee bend, degrees
            float sway = 0.05f * (float)Math.Sin(phase / 2);
            float thigh = 0.42f, calf = 0.40f;
            double kr = knee * Math.PI / 180.0;
            float legDrop = (float)(thigh * Math.Cos(kr / 2) + calf * Math.Cos(kr / 2));
            var j = new P[20];
            j[0] = new P(sway, -0.95f + legDrop + 0.05f, 2.5f);
            j[1] = j[0] + new P(0, 0.30f, 0);
            j[2] = j[1] + new P(0.01f * (float)Math.Sin(phase / 2), 0.26f, 0);
            j[3] = j[2] + new P(0.02f * (float)Math.Sin(phase / 2), 0.17f, 0);
            j[4] = j[2] + new P(-0.18f, -0.03f, 0);
            j[8] = j[2] + new P(0.18f, -0.03f, 0);
            j[5] = j[4] + Dir(arms[0], -1, 0.28f);
            j[6] = j[5] + Dir(arms[0] + arms[1], -1, 0.25f);
            j[7] = j[6] + Dir(arms[0] + arms[1], -1, 0.08f);
            j[9] = j[8] + Dir(arms[2], 1, 0.28f);
            j[10] = j[9] + Dir(arms[2] + arms[3], 1, 0.25f);
            j[11] = j[10] + Dir(arms[2] + arms[3], 1, 0.08f);
            for (int side = 0; side < 2; side++)
            {
                int b = side == 0 ? 12 : 16;
                float s = side == 0 ? -1 : 1;
                j[b] = j[0] + new P(s * 0.10f, -0.05f, 0);
                // knees bend forward (towards the camera) and a little outward
                j[b + 1] = j[b] + new P(s * 0.02f, (float)(-thigh * Math.Cos(kr / 2)), (float)(-thigh * Math.Sin(kr / 2)));
                j[b + 2] = j[b + 1] + new P(0, (float)(-calf * Math.Cos(kr / 2)), (float)(calf * Math.Sin(kr / 2)));
                j[b + 3] = j[b + 2] + new P(s * 0.02f, -0.04f, -0.10f);
            }
            return j;
        }

        static string EventText(string info, float length)
        {
            var list = new JsonArray();
            int n = 1;
            for (float t = PoseGap; t <= length - 1; t += PoseGap, n++)
            {
                list.Add(new JsonObject
                {
                    ["m_GroupID"] = 0,
                    // head, spine, left upper arm, right upper arm, left forearm, right forearm, left calf, right calf
                    ["m_AngleLimits"] = Strings("35", "30", "35", "35", "40", "40", "35", "35"),
                    ["m_Weight"] = Strings("1", "1", "2", "2", "2", "2", "1", "1"),
                    // head, spine, hip centre: speed limits and the bonus for moving faster than them
                    ["m_Speed"] = Strings("0.3", "0.3", "0.3"),
                    ["m_SpeedWeight"] = Strings("1", "1", "1"),
                    ["m_CurrentTime"] = F(t),
                    ["BoneIndex"] = ((int)Math.Round(t * SampleRate)).ToString(CultureInfo.InvariantCulture),
                    ["m_FrontTime"] = F(t - MarkRadius),
                    ["m_BackTime"] = F(t + MarkRadius),
                    ["m_Time"] = F(t),
                    ["m_TimeR"] = F(MarkRadius),
                    ["m_ImageName"] = "pose_" + n.ToString("00", CultureInfo.InvariantCulture),
                    ["m_DecideRatio"] = "1",
                    ["m_BaseScore"] = "0",
                });
            }
            var data = new JsonObject
            {
                ["m_DanceName"] = info,
                ["m_Deviation"] = "0",
                ["m_BaseAllScore"] = "0",
                ["m_DanceLogicList"] = list,
            };
            return data.ToJsonString();
        }

        static JsonArray Strings(params string[] values)
        {
            var a = new JsonArray();
            foreach (var v in values) a.Add(v);
            return a;
        }

        static string F(float v) => (Math.Round(v, 3) + 0.0).ToString("0.###", CultureInfo.InvariantCulture);
        static string C(float v) => (Math.Round(v, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);   // joint coordinates, centimetres

        // ---- tiny PNG ----

        /// <summary>A valid 8x8 RGB PNG of one colour (the colour comes from the name, so images differ).</summary>
        public static byte[] Png(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            byte r = (byte)(64 + (h & 127)), g = (byte)(64 + ((h >> 8) & 127)), b = (byte)(64 + ((h >> 16) & 127));
            const int size = 8;
            var raw = new MemoryStream();
            for (int y = 0; y < size; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < size; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, size); WriteBE(ihdr, 4, size);
            ihdr[8] = 8; ihdr[9] = 2; // 8-bit RGB
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
        static void WriteBE(byte[] b, int at, int v) => WriteBE(b, at, (uint)v);

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteBE(len, 0, data.Length);
            s.Write(len);
            var td = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
            Buffer.BlockCopy(data, 0, td, 4, data.Length);
            s.Write(td);
            var crc = new byte[4]; WriteBE(crc, 0, Crc32(td));
            s.Write(crc);
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte x in data)
            {
                c ^= x;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
