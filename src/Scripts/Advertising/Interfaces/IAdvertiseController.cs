/*
 * Exposes the interstitial, video and native ad providers as read-only properties.
 */
namespace Advertising.Interfaces
{
    public interface IAdvertiseController
    {
        IAdvertiseProvider Interstitial { get; }
        IAdvertiseProvider Video { get; }
        INativeProvider Native { get; }
    }
}
