/// <summary>
/// Callback signature taking one string of data and returning nothing.
/// </summary>
public delegate void ExternalInterfaceCallback(string data);
