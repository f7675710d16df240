/*
 * Generic result callback, constrained so that T must implement IResult.
 */
using Facebook.Unity;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

}
