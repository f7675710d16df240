/// <summary>
/// Callback signature taking one untyped object and returning nothing.
/// </summary>
public delegate void PreFormatValue(object data);
