/*
 * Parameterless void callback signature for socket events.
 */
using System.Collections;using System;

public delegate void SocketEventHandler();
