// Stand-in for Com.LuisPedroFonseca.ProCamera2D.MinMaxSliderAttribute (ProCamera2D camera asset): inspector decoration for a Vector2 range.
using System;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class MinMaxSliderAttribute : Attribute
    {
        public float Min;
        public float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
