/*
 * Helpers for int and generic arrays: a sum, a weighted random pick, an in-place shuffle and
 * logging.
 */
using UnityEngine;

namespace GUIToolkit.Array
{
    public static class ArrayTool
    {
        public static int getSumForArray(int[] array)
        {
            int sum = 0;
            for (int i = 0; i < array.Length; i++)
            {
                sum += array[i];
            }

            return sum;
        }

        /// <summary>
        /// Treats the entries as weights. For {10, 30, 60} the sum is 100, and the integer
        /// Random.Range gives 0 to 99. A roll of 25 passes 10 and stops at the running sum 40, so
        /// it returns 1. Zero weights are never picked. If all weights are zero, the roll is 0 and
        /// the last index comes back.
        /// </summary>
        public static int getRandomIdxForArray(int[] array)
        {
            int _sum = getSumForArray(array);
            int rndValue = Random.Range(0, _sum);
            int sumOfPercents = 0;
            for (int i = 0; i < array.Length; i++)
            {
                sumOfPercents += array[i];
                if (rndValue < sumOfPercents)
                {
                    return i;
                }
            }
            return array.Length - 1;
        } 

        public static void Shuffle<T>(T[] array)
        {
            // Walks from the end, swapping slot i-1 with a random slot in [0, i), which shuffles
            // the array in place.
            for (int i = array.Length; i > 1; i--)
            {
                int j = Random.Range(0, i);
                var tmp = array[i - 1];
                array[i - 1] = array[j];
                array[j] = tmp;
            }
        }

        public static void Print<T>(T[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                // Logs at error level.
                Debug.LogError(array[i].ToString());
            }
        }

    }
}
