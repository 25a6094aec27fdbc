// Stand-in for ProCamera2D: the MinMaxSlider inspector attribute, the one part the first commit
// names.
using System;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max)
        {
        }
    }
}
