namespace TOPBase {

    /// <summary>
    /// Typedef'ed Function that accepts and returns an object.
    /// </summary>
    public delegate object XFnc(object o);

}
