namespace TOPBase.Queues {
    /// <summary>
    /// Allows implementing classes to filter an item depending on whether the
    /// item is acceptable to be filtered by that filter. The filter itself
    /// contains the filtering business logic and may internally contain a
    /// reference to the filterable classes and call the filtering logic on them
    /// (e.g. IsFilterable(e)=>{e.Enable = false;}). See the Queue class if you
    /// are looking for a specific implementation.
    /// </summary>
    public interface IFilter {
        /// <summary>
        /// Filters the item depending on whether it can be filtered by the
        /// Filter class.
        /// </summary>
        /// <param name="a_Item">The item to filter.</param>
        /// <returns>True if the item was filtered (e.g. it's enabled
        /// property was set to false), false otherwise.</returns>
        bool IsFilterable(object a_Item);
    }
}
