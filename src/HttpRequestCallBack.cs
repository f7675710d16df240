/**
 * Http Request Callback Delegate Define
 **/
using System.Collections;using System;

/// <summary>
/// Takes the result of an HTTP request as an untyped object; the caller casts it.
/// </summary>
public delegate void HttpRequestCallBack(object data);
