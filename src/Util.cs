/*
 * Small shared helpers: a stable in-place insertion sort over any IList, and a check that a string
 * is neither null nor empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class Util{
	
    public static void InsertionSort<T>(IList<T> list, System.Comparison<T> comparison) {
        if (list == null)
            throw new System.ArgumentNullException("list");
        if (comparison == null)
            throw new System.ArgumentNullException("comparison");

        int count = list.Count;
        for (int j = 1; j < count; j++) {
            T key = list[j];

            int i = j - 1;
            // Only strictly greater items are shifted, so equal items keep their order.
            for (; i >= 0 && comparison(list[i], key) > 0; i--) {
                list[i + 1] = list[i];
            }
            list[i + 1] = key;
        }
    }

	public static bool isValid(string s)
	{
		if(s == null || s == string.Empty)
		{
			return false;
		}
		return true;
	}
}
