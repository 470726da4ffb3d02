using System;

namespace S9MobileViewApp
{
    /// <summary>
    /// Values the platform keeps while the app is closed (the open report's identifier).
    /// </summary>
    public interface ISavedInstance
    {
        int GetInt(string key);

        void WriteInt(string key, int value);
    }

    public interface IPageSavedInstance
    {
        ISavedInstance Save(Func<ISavedInstance> Creator);
    }
}
