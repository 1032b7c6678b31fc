/*
 * Picks a random enum value or list element with Random.Range, whose upper bound is exclusive for
 * ints.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DataUtils {
    public static T GetRandomElementFromEnum<T>() {
        System.Array values = System.Enum.GetValues(typeof(T));
        return (T)values.GetValue(Random.Range(0, values.Length));
    }

    public static T GetRandomElement<T>(List<T> list) {
        return list[Random.Range(0, list.Count)];
    }
}
