/*
 * Blends between a list of evenly spaced colors by a progress value from 0 to 1, giving the first
 * color at or below 0 and the last at or above 1. Between those, the progress picks two
 * neighbouring colors and mixes each channel, alpha included, by how far it sits between their
 * stops. The array needs at least one color.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 通过输入中间设置几个颜色，然后输入进度，得到比例之间的值
    /// 
    /// 颜色变化示意图=》0%(或者小于0)--》25%--》50%--》75%--》100%（或者大于100）
    ///                颜色1    颜色2   颜色3   颜色4    颜色5
    /// 
    /// </summary>
    public class ColorGradientHelper
    {
        public ColorGradientHelper()
        {
        }

        /// <summary>
        /// 根据传入的颜色，获得需要的颜色
        /// </summary>
        /// <param name="precent">0~1</param>
        /// <returns>Color</returns>
        public static Color CalculateColor(Color[] colors, float precent)
        {
            if (precent >= 1)
            {
                return colors[colors.Length - 1];
            }

            if (precent <= 0)
            {
                return colors[0];
            }

            // Width of one segment between stops, for example 0.25 for five colors; with a single
            // color this is infinity, the quotient below becomes 0, and the next guard returns
            // that color.
            float averagePrecent = 1f / (colors.Length - 1);
            // Truncation picks the segment; with five colors and 0.6 this gives 2, since 0.6 /
            // 0.25 = 2.4.
            int startIndex = (int)(precent / averagePrecent);
            // Catches a quotient that rounds up to the last index, which has no next color to
            // blend with.
            if (startIndex >= colors.Length - 1)
            {
                return colors[colors.Length - 1];
            }

            float startColorPercent = averagePrecent * startIndex;
            // Position inside the segment from 0 to 1; for 0.6 it is (0.6 - 0.5) / 0.25 = 0.4, so
            // the result is 60% colors[2] and 40% colors[3].
            float endColorPercent = (precent - startColorPercent) / averagePrecent;
            
            Color startColor = colors[startIndex];
            Color endColor = colors[startIndex + 1];

            float startColorWeight = 1 - endColorPercent;

            float red = startColor.r * startColorWeight + endColor.r * endColorPercent;
            float green = startColor.g * startColorWeight + endColor.g * endColorPercent;
            float blue = startColor.b * startColorWeight + endColor.b * endColorPercent;
            float alpha = startColor.a * startColorWeight + endColor.a * endColorPercent;
            return new Color(red, green, blue, alpha);
        }
    }
}
