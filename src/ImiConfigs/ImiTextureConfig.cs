/*
 * Converts pixel-format enum values into Unity TextureFormat values so that raw frame bytes can be
 * loaded into a matching texture. Each overload is a stateless switch that returns the Unity
 * format for every case it lists and throws for any other value.
 */
using UnityEngine;

namespace ImiConfigs
{
    public class ImiTextureConfig
    {
        /// <summary>
        /// This overload handles nine Format values; a caller that passes any other value must be
        /// ready to catch the exception.
        /// </summary>
        public static TextureFormat Convert(Format lrsFormat)
        {
            switch (lrsFormat)
            {
                case Format.RGB24: return TextureFormat.RGB24;
                case Format.RGBA32: return TextureFormat.RGBA32;
                case Format.BGRA32: return TextureFormat.BGRA32;
                case Format.Alpha8: return TextureFormat.Alpha8;
                case Format.R16: return TextureFormat.R16;
                case Format.RGB16: return TextureFormat.RGB565;
                case Format.RHalf16: return TextureFormat.RHalf;
                case Format.RGBAHalf16: return TextureFormat.RGBAHalf;
                case Format.RGHalf16: return TextureFormat.RGHalf;
                default: throw new System.Exception(string.Format("{0} librealsense format: " + lrsFormat + ", is not supported by Unity", "Convert"));
            }
        }

        public static TextureFormat Convert(HjStream.PixelFormat format)
        {
            switch (format)
            {
                // The 8888 colour format maps to RGBA32, so textures built from this result hold
                // four bytes per pixel.
                case HjStream.PixelFormat.IMI_PIXEL_FORMAT_COLOR_RED_GREEN_BLUE_ALPHA_8888: return TextureFormat.RGBA32;
                // The depth format goes into an RGB565 texture, which Unity lays out at two bytes
                // per pixel, so a raw buffer loaded into it must be width × height × 2 bytes.
                case HjStream.PixelFormat.IMI_PIXEL_FORMAT_DEPTH_1_MM: return TextureFormat.RGB565;
                default: throw new System.Exception(string.Format("{0} librealsense format: " + format + ", is not supported by Unity", "Convert"));
            }
        }
    }
}
