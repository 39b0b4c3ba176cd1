namespace Code.Common.Extensions
{
    public static class NumericExtensions
    {
        /// <summary>
        /// Maps the value linearly from [from1, to1] to [from2, to2]: 2.Remap(0, 4, 0f, 1f) gives 0.5.
        /// </summary>
        public static float Remap(this int value, int from1, int to1, float from2, float to2) =>
            (value - from1) / (float)(to1 - from1) * (to2 - from2) + from2;
    }
}
