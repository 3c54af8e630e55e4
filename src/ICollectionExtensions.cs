/// <summary>
/// Provides a service function that allows for the selection of an element within a collection
/// based on the weight of each item in the collection. If all weights are zero or the array has
/// no elements, this function will return -1.
/// 
/// NOTE: This assumes each element is unique, which means that if a duplicate entry exists in the array,
/// and the verification random number returns the duplicate entry's location instead of the first item...
/// the first item will be used.  This isn't critical as the duplicate item should have the same weight
/// as the first in this case.
/// </summary>
public static class ICollectionExtensions {
    /// <summary>
    /// The pick uses a cumulative weight. With weights {1, 0, 3} and rand01 = 0.5 the target is 2;
    /// running sums are 1, 1, 4, so index 2 is picked. The index form passes the position to
    /// weightFunc, not the element.
    /// </summary>
    public static int RandomWeightedSelect(this System.Collections.ICollection collection, float rand01, System.Func<int, float> weightFunc)
    {
        // Weights are cached so weightFunc is called only once per element.
        float[] weights = new float[collection.Count];
        float totalWeight = 0.0f;
        for (int i = 0; i < collection.Count; ++i)
            totalWeight += weights[i] = weightFunc.Invoke(i);
        
        float floatingCount = 0.0f;
        for (int i = 0; i < collection.Count; ++i)
        {
            floatingCount += weights[i];
            // The weights[i] > 0 check means a zero-weight entry is never returned, even when
            // rand01 is 0. A negative weight lowers the total and can shift the pick.
            if (weights[i] > 0.0f && totalWeight * rand01 < floatingCount)
                return i;
        }
        
        // An empty collection, all weights at zero, or rand01 >= 1 all end up here.
        return -1;
    }

    /// <summary>
    /// Provides a service function that allows for the selection of an element within a List<> collection
    /// based on the weight of each item in the collection. If all weights are zero or the array has
    /// no elements, this function will return -1.
    /// 
    /// NOTE: This assumes each element is unique, which means that if a duplicate entry exists in the array,
    /// and the verification random number returns the duplicate entry's location instead of the first item...
    /// the first item will be used.  This isn't critical as the duplicate item should have the same weight
    /// as the first in this case.
    /// </summary>
    /// <typeparam name="T">The type of elements that exist with in the List<></typeparam>
    /// <param name="collection">The source List<> collection to select from.</param>
    /// <param name="rand01">A number between 0 and 1.  This number will be used in an equation to chose an element.</param>
    /// <param name="weightFunc">The function that returns a weight based on an element in the collection.</param>
    public static int RandomWeightedSelect<T>(this System.Collections.Generic.List<T> collection, float rand01, System.Func<T, float> weightFunc)
    {
        float[] weights = new float[collection.Count];
        float totalWeight = 0.0f;
        for (int i = 0; i < collection.Count; ++i)
            totalWeight += weights[i] = weightFunc.Invoke(collection[i]);

        float floatingCount = 0.0f;
        for (int i = 0; i < collection.Count; ++i)
        {
            floatingCount += weights[i];
            // Same rule as the index form. The first positive-weight entry whose running sum
            // exceeds totalWeight * rand01 wins.
            if (weights[i] > 0.0f && totalWeight * rand01 < floatingCount)
                return i;
        }

        return -1;
    }
    
    /// <summary>
    /// Provides a service function that allows for the selection of an element within an array
    /// based on the weight of each item in the array.  If all weights are zero or the array has
    /// no elements, this function will return -1.
    /// 
    /// NOTE: This assumes each element is unique, which means that if a duplicate entry exists in the array,
    /// and the verification random number returns the duplicate entry's location instead of the first item...
    /// the first item will be used.  This isn't critical as the duplicate item should have the same weight
    /// as the first in this case.
    /// </summary>
    /// <typeparam name="T">The type of elements that exist with in the array</typeparam>
    /// <param name="collection">The source array to select from.</param>
    /// <param name="rand01">A number between 0 and 1.  This number will be used in an equation to chose an element.</param>
    /// <param name="weightFunc">The function that returns a weight based on an element in the collection.</param>
    public static int RandomWeightedSelect<T>(this T[] collection, float rand01, System.Func<T, float> weightFunc)
    {
        float[] weights = new float[collection.Length];
        float totalWeight = 0.0f;
        for (int i = 0; i < collection.Length; ++i)
            totalWeight += weights[i] = weightFunc.Invoke(collection[i]);
        
        float floatingCount = 0.0f;
        for (int i = 0; i < collection.Length; ++i)
        {
            floatingCount += weights[i];
            // Same rule as the index form. The first positive-weight entry whose running sum
            // exceeds totalWeight * rand01 wins.
            if (weights[i] > 0.0f && totalWeight * rand01 < floatingCount)
                return i;
        }
        
        return -1;
    }
}
