/*
 * Stores an integer that every write through Value clamps into the min-max range.
 */
using UnityEngine;

namespace ZalbeTro.GameManager
{
    public class Currency
    {
        public int min;
        public int max;
        /// <summary>
        /// Starts at zero without clamping, so with min 5 it reads 0 until first set.
        /// </summary>
        private int val;
        public Currency(int min, int max) {
            this.min = min;
            this.max = max;
        }
        public int Value {
            get => val;
            set => val = Mathf.Clamp(value, min, max);
        }
        public void Add(int x) {
            Value += x;
        }
    } 
}
