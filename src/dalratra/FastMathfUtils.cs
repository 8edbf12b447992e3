/*
 * Returns sine and cosine of whole-degree angles by table lookup. Each function wraps the angle
 * into 0..360 with rangeAngle, folds it onto the first quadrant and sets the sign by quadrant.
 * Only integer degrees are supported.
 */
namespace dalratra
{
    public class FastMathfUtils
    {
        /// <summary>
        /// Holds one interleaved pair per degree from 0 to 90: Sin reads index angle*2 and Cos
        /// reads angle*2+1, giving 91 pairs.
        /// </summary>
        private static float[] SinCosTable =
        {
            0.0f,1.0f,0.017452f,0.999848f,0.034899f,0.999391f,0.052336f,0.998630f,0.069756f,0.997564f,0.087156f,0.996195f,0.104528f,0.994522f,0.121869f,0.992546f,0.139173f,0.990268f,
            0.156434f,0.987688f,0.173648f,0.984808f,0.190809f,0.981627f,0.207912f,0.978148f,0.224951f,0.974370f,0.241922f,0.970296f,0.258819f,0.965926f,0.275637f,0.961262f,0.292372f,0.956305f,
            0.309017f,0.951057f,0.325568f,0.945519f,0.342020f,0.939693f,0.358368f,0.933580f,0.374607f,0.927184f,0.390731f,0.920505f,0.406737f,0.913545f,0.422618f,0.906308f,0.438371f,0.898794f,
            0.453990f,0.891007f,0.469472f,0.882948f,0.484810f,0.874620f,0.5f,0.866025f,0.515038f,0.857167f,0.529919f,0.848048f,0.544639f,0.838671f,0.559193f,0.829038f,0.573576f,0.819152f,
            0.587785f,0.809017f,0.601815f,0.798636f,0.615661f,0.788011f,0.629320f,0.777146f,0.642788f,0.766044f,0.656059f,0.754710f,0.669131f,0.743145f,0.681998f,0.731354f,0.694658f,0.719340f,
            0.707107f,0.707107f,0.719340f,0.694658f,0.731354f,0.681998f,0.743145f,0.669131f,0.754710f,0.656059f,0.766044f,0.642788f,0.777146f,0.629320f,0.788011f,0.615661f,0.798636f,0.601815f,
            0.809017f,0.587785f,0.819152f,0.573576f,0.829038f,0.559193f,0.838671f,0.544639f,0.848048f,0.529919f,0.857167f,0.515038f,0.866025f,0.5f,0.874620f,0.484810f,0.882948f,0.469472f,
            0.891007f,0.453990f,0.898794f,0.438371f,0.906308f,0.422618f,0.913545f,0.406737f,0.920505f,0.390731f,0.927184f,0.374607f,0.933580f,0.358368f,0.939693f,0.342020f,0.945519f,0.325568f,
            0.951057f,0.309017f,0.956305f,0.292372f,0.961262f,0.275637f,0.965926f,0.258819f,0.970296f,0.241922f,0.974370f,0.224951f,0.978148f,0.207912f,0.981627f,0.190809f,0.984808f,0.173648f,
            0.987688f,0.156434f,0.990268f,0.139173f,0.992546f,0.121869f,0.994522f,0.104528f,0.996195f,0.087156f,0.997564f,0.069756f,0.998630f,0.052336f,0.999391f,0.034899f,0.999848f,0.017452f,
            1.0f,0.0f,
        };

        public static float Sin(int angle)
        {
            angle = rangeAngle(angle);
            // The ranges overlap at 90, 180 and 270, and the first matching branch wins.
            if (angle >= 0 && angle <= 90)
            {
                return SinCosTable[angle * 2 + 0];
            }
            else if (angle >= 90 && angle <= 180)
            {
                // The second quadrant mirrors around 90: Sin(150) reads index (180-150)*2 = 60,
                // the entry for 30 degrees.
                return SinCosTable[(180 - angle) * 2 + 0];
            }
            else if (angle >= 180 && angle <= 270)
            {

                return -SinCosTable[(angle - 180) * 2 + 0];
            }
            // Only angles from 271 to 360 reach here; Sin(300) reads index 120, the 60-degree
            // entry, and negates it.
            return -SinCosTable[(360 - angle) * 2 + 0];
        }
        public static float Cos(int angle)
        {
            angle = rangeAngle(angle);
            if (angle >= 0 && angle <= 90)
            {
                return SinCosTable[angle * 2 + 1];
            }
            else if (angle >= 90 && angle <= 180)
            {
                // Cos is negative in both the second and third quadrants; Cos(200) reads index
                // (200-180)*2+1 = 41 and negates it.
                return -SinCosTable[(180 - angle) * 2 + 1];
            }
            else if (angle >= 180 && angle <= 270)
            {
                return -SinCosTable[(angle - 180) * 2 + 1];
            }
            return SinCosTable[(360 - angle) * 2 + 1];
        }

        /// <summary>
        /// Wraps by whole turns into the inclusive range min..max, so 360 stays 360 rather than
        /// becoming 0; -30 becomes 330 and 400 becomes 40.
        /// </summary>
        static int rangeAngle(int angle, int min = 0, int max = 360)
        {
            while (angle < min) angle += (max - min);
            while (angle > max) angle -= (max - min);
            return angle;
        }
    }
}
