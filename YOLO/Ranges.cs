/*
 * Serializable min and max pairs that can return a random value in their range.
 */
using UnityEngine;

namespace YOLO
{
    #region Float Range
    [System.Serializable]
    public struct FloatRange
    {
        public float min;
        public float max;

        public float Min => min;
        public float Max => max;

        /// <summary>
        /// The float overload of Random.Range includes both ends, so the result lies anywhere from
        /// min to max.
        /// </summary>
        public float FuzzyValue => Random.Range(min, max);
    }
    #endregion

    #region Int Range
    [System.Serializable]
    public struct IntRange
    {
        public int min;
        public int max;

        public int Min => min;
        public int Max => max;

        /// <summary>
        /// The int overload excludes max, so min 1 and max 4 yield 1, 2 or 3.
        /// </summary>
        public int RandomValue => Random.Range(min, max);
    }
    #endregion
}
