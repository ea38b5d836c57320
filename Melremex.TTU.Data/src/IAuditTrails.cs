/*
 * Declares a tracked value whose min and max come back as strings, and a collection that adds,
 * looks up, resets and clears these values by URI.
 */
namespace Melremex.TTU.Data
{
    using System;

    public interface IAuditTrend
    {
        double CurrentValue { get; set; }
        string MaxValue { get; }
        string MinValue { get; }
        void ResetTrend();
        void SetCurrentValue(double currentVal, string displayVal);
    }

    public interface IAuditTrends
    {
        IAuditTrend Add(String uri, double currentVal, string displayVal);
        IAuditTrend get(String uri);
        void ResetAllTrend();
        void ClearAll();
    }
}
