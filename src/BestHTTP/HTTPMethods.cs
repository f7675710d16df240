using BestHTTP.Authentication;

namespace BestHTTP
{
	/// <summary>
	/// The HTTP request methods
	/// </summary>
	public enum HTTPMethods: byte
	{
		/// <summary>
		/// Stored as a byte, so its ordinals run from 0 (Get) to 5 (Patch).
		/// </summary>
		Get,
		Head,
		Post,
		Put,
		Delete,
        Patch
	}
}
