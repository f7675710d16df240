namespace obtarix.framework.data.binding
{
    /// <summary>
    /// ONE_TIME copies the source values to the target once; ONE_WAY also pushes every later change.
    /// </summary>
    public enum BindingMode
    {
        ONE_TIME,
        ONE_WAY
    }
}
