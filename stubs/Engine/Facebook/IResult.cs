// Stand-in for the Facebook SDK's Facebook.Unity.IResult, which src/Facebook/Unity/FacebookDelegate.cs constrains its type to.
namespace Facebook.Unity
{
    public interface IResult
    {
    }
}
