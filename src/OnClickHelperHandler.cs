/// <summary>
/// Parameterless void callback signature for click handling.
/// </summary>
public delegate void OnClickHelperHandler();
