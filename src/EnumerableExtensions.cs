/*
 * Groups a sequence by a key and wraps each group in Grouping; evaluation is deferred, and groups
 * come out in the order their keys first appear.
 */
using S9MobileViewApp.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace S9MobileViewApp
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<Grouping<G, T>> Agrupar<T, G>(this IEnumerable<T> lista, Func<T, G> agrupar)
        {
            return lista.GroupBy(agrupar).Select(g => new Grouping<G, T>(g.Key, g));
        }
    }
}
