// Stand-in for the Facebook SDK's IResult (Facebook.Unity).
namespace Facebook.Unity
{
    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string RawResult { get; }
    }
}
