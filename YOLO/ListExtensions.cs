/*
 * Shuffles a list in place with a Fisher–Yates pass that draws from one shared Random.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions {

    private static System.Random rng = new System.Random();  

    public static void Shuffle<T>(this IList<T> list)
    {  
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            // With three items, index 2 first swaps with any of 0–2, then index 1 swaps with 0–1.
            // Lists with fewer than two items are left unchanged.
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }  
    }
}
