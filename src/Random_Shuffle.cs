using System.Collections.Generic;

public static class Random_Shuffle {
    /// <summary>
    /// Puts the items in a random order in place (Fisher-Yates, drawn from UnityEngine.Random),
    /// so every order is equally likely.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list) {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }
}
