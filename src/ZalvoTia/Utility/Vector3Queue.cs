using System.Collections.Generic;
using UnityEngine;

namespace ZalvoTia.Utility
{
    /// <summary>
    /// Keeps the last capacity values added, dropping the oldest.
    /// </summary>
    public class Vector3Queue
    {
        private readonly int capacity;
        private readonly Queue<Vector3> values = new Queue<Vector3>();

        public Vector3Queue(int capacity)
        {
            this.capacity = capacity;
        }

        public void Add(Vector3 value)
        {
            values.Enqueue(value);
            while (values.Count > capacity)
            {
                values.Dequeue();
            }
        }

        public void Clear()
        {
            values.Clear();
        }

        /// <summary>
        /// The mean of the kept values, zero when there are none.
        /// </summary>
        public Vector3 Average()
        {
            if (values.Count == 0)
            {
                return Vector3.zero;
            }
            Vector3 sum = Vector3.zero;
            foreach (var value in values)
            {
                sum += value;
            }
            return sum / values.Count;
        }
    }
}
