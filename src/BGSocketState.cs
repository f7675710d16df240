/// <summary>
/// Lists socket connection states, including disconnection, a disconnect request and connect
/// failure.
/// </summary>
public enum BGSocketState {
    idle, 
    connected,
    received, 
    disconnected, 
    pleaseDisconnect,
	connectFail
}
