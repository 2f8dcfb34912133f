/*
 * Wraps Unity's legacy Input polling for demo controls. Key arrays count as pressed when any one
 * key is, and a pair of arrays yields a -1/0/1 direction. Axis reads return zero for axes that are
 * not configured; each axis name is checked once and the result is cached. Remap applies a dead
 * zone to a raw axis value and rescales it, keeping the sign.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HighlightingSystem.Demo
{
	public static class InputHelper
	{
		public static bool GetKey(KeyCode[] keys)
		{
            if (keys != null)
            {
                for (int i = 0, count = keys.Length; i < count; i++)
                    if (Input.GetKey(keys[i]))
                        return true;
            }

			return false;
		}

		public static bool GetKeyDown(KeyCode[] keys)
		{
            if (keys != null)
            {
                for (int i = 0, count = keys.Length; i < count; i++)
                    if (Input.GetKeyDown(keys[i]))
                        return true;
            }

			return false;
		}

		/// <summary>
		/// Returns 1, -1 or 0; holding keys from both arrays cancels out to 0.
		/// </summary>
		public static int GetKey(KeyCode[] keysPositive, KeyCode[] keysNegative)
		{
			int result = 0;

            if (InputHelper.GetKey(keysPositive))
                result++;
                
            if (InputHelper.GetKey(keysNegative))
                result--;

            return result;
		}

		public static int GetKeyDown(KeyCode[] keysPositive, KeyCode[] keysNegative)
		{
			int result = 0;

            if (InputHelper.GetKeyDown(keysPositive))
                result++;
                
            if (InputHelper.GetKeyDown(keysNegative))
                result--;

            return result;
		}

		public static float GetAxis(string axisName)
		{
            if (InputHelper.HasAxis(axisName))
                return Input.GetAxisRaw(axisName);

			return 0f;
		}

        private static Dictionary<string, bool> cachedHasAxis = new Dictionary<string, bool>();

		/// <summary>
		/// On the first call for a name, the axis is read once; Unity throws for an unconfigured
		/// axis, so the name is cached as false. The cache is never cleared, so later calls skip
		/// the try/catch.
		/// </summary>
		public static bool HasAxis(string axisName)
		{
            bool result;

            if (cachedHasAxis.TryGetValue(axisName, out result))
                return result;

			try
			{
                Input.GetAxisRaw(axisName);
			}
			catch
			{
                cachedHasAxis.Add(axisName, false);
				return false;
            }

            cachedHasAxis.Add(axisName, true);
            return true;
        }

        /// <summary>
        /// Example: x=-0.5, xMin=0.2, xMax=1, yMin=0, yMax=10 gives sign -1, factor
        /// (0.5-0.2)/0.8=0.375, Lerp gives 3.75, result -3.75. Magnitudes below xMin return 0 and
        /// magnitudes above xMax clamp to ±yMax.
        /// </summary>
        public static float Remap(float x, float xMin, float xMax, float yMin, float yMax)
        {
            // Get positive and negative sign of 'x'
            float xSign = (x >= 0f) ? 1f : -1f;
            
            x = Mathf.Abs(x);

            if (x < xMin)
                return 0f;
            
            if (x > xMax)
                return xSign * yMax;
            
            float factor = (x - xMin) / (xMax - xMin);

            x = xSign * Mathf.Lerp(yMin, yMax, factor);

            return x;
        }
    }
}
