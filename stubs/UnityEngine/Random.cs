// Stand-in for Unity's Random: one seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random Source = new System.Random();

        public static void InitState(int seed) => Source = new System.Random(seed);

        /// <summary>
        /// NextDouble is below 1, so unlike Unity, where value and the float Range are inclusive at
        /// both ends, 1 and max are never returned here.
        /// </summary>
        public static float value => (float)Source.NextDouble();

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max) => Source.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float radius = Mathf.Sqrt(value), angle = 2 * Mathf.PI * value;
                return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
            }
        }

        // Uniform over unit quaternions (Shoemake).
        public static Quaternion rotation
        {
            get
            {
                float u = value, a = 2 * Mathf.PI * value, b = 2 * Mathf.PI * value;
                float s = Mathf.Sqrt(1 - u), t = Mathf.Sqrt(u);
                return new Quaternion(s * Mathf.Sin(a), s * Mathf.Cos(a), t * Mathf.Sin(b), t * Mathf.Cos(b));
            }
        }
    }
}
