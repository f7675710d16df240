/*
 * Callback signatures an EventSource raises, each passing the source first; state changes carry
 * the old and new States, and messages and events both receive a Message.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

    /// <param name="error">Represents an error, mainly an exception description.</param>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    /// <summary>
    /// The only signature here that returns a value (bool); the rest are void.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);
    
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    public delegate void OnEventDelegate(EventSource eventSource, Message message);
}
