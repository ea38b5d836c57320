/*
 * Wraps a value in a Predicate<T> that tests items for equality with it, and supplies a second
 * predicate that accepts every item, for use in list searches.
 */
using System;

namespace TOPBase
{
    public class TMatchPredicate<T>
    {
        public TMatchPredicate(T x)
        {
            xValue = x;
        }

        public Predicate<T> Match
        {
            get
            {
                // Each read of Match builds a new delegate bound to this instance; the comparison
                // uses the tested item's Equals.
                return new Predicate<T>(IsMatch);
            }
        }

        private bool IsMatch(T x)
        {
            // A null tested item never matches.
            return x != null && x.Equals(xValue);
        }
        private T xValue;
    }

    public class TAllPredicate<T>
    {
        public Predicate<T> Match
        {
            get
            {
                return new Predicate<T>(IsMatch);
            }
        }

        private bool IsMatch(T x)
        {
            return true;
        }
    }
}
