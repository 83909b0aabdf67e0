using UnityEngine;

namespace ZalvoTia.Utility
{
    public static class VectorExtensions
    {
        /// <summary>
        /// The same vector with x replaced.
        /// </summary>
        public static Vector3 WithX(this Vector3 vector, float x)
        {
            return new Vector3(x, vector.y, vector.z);
        }
    }
}
