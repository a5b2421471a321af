/*
 * FindMin and FindMax return the first element whose selected key equals the sequence's min or
 * max, so ties go to the earliest element. Min or Max is recomputed for each element checked, and
 * an empty sequence throws from First.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class IEnumerableExtensions
{
    public static TSource FindMin<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
    {
        return self.First(c => selector(c).Equals(self.Min<TSource, TResult>(selector)));
    }
    public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
    {
        return self.First(c => selector(c).Equals(self.Max<TSource, TResult>(selector)));
    }
}
