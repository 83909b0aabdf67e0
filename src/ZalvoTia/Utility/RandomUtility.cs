/*
 * Picks an index at random, with chance proportional to its weight.
 */
namespace ZalvoTia.Utility
{
    using UnityEngine;

    public static class RandomUtility
    {  
        public static int NextWeighted(float[] probabilities) {   
            float total = MathUtility.Total(probabilities);
  
            float randomPoint = Random.Range(0, total);
     
            // Subtracts each weight in turn. For example, weights {1, 3} with point 2.5 pass index
            // 0 (leaving 1.5) and return 1.
            for (int i = 0; i < probabilities.Length; i++) {    
                if (randomPoint <= probabilities[i]) {    
                    return i;    
                } else {    
                    randomPoint -= probabilities[i];    
                }    
            }   
            return 0;  
        }
    }
}
