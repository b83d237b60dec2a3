namespace Advertising.Enums
{
    public enum Result
    {
        Success,
        Fail,
        NoInternet,
        NoAdvertise,
        GlobalError
    }

    public enum AdState
    {
        Idle,
        Loading,
        Ready,
        NotReady
    }

    public enum BannerPlace
    {
    }
}
