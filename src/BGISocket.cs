/*
 * Callbacks for received bytes, connection, disconnection and failed connection attempts.
 */
using UnityEngine;

public interface BGISocket 
{
    void receiveData ( byte[] receiveData );
    void socketConnected ();
    void scoketDiconnected ();
	void socketConnectFail ();
}
