using System;
using Advertising.Enums;

namespace Advertising.Interfaces
{
    public interface IAdvertiseProvider
    {
        void Show(Action<Result> onShowResult);
        void Preload(Action<Result> onPreloadResult);
        bool IsReady();
        AdState GetState();
    }
}
