using System.IO;
using ZalvaNo;

/// <summary>
/// Loads a game file by its relative path: from the Loader's save folder, where downloads are kept,
/// when it is there, else from the server's resource address (Global.serverRes). The callback gets
/// the bytes, or null on failure.
/// </summary>
public class NetLoadData
{
    public object LoadData(string path, LoadCallback callback, object param, bool save = false)
    {
        if (Loader.Instance.SavePath == null)
            Loader.Instance.Init(InterSource.StaticData.SavePath);
        string local = Loader.Instance.SavePath + path;
        LoadInfo info;
        if (File.Exists(local))
        {
            info = new LoadInfo("file://" + Path.GetFullPath(local), WWWEnum.RAW, 0);
        }
        else
        {
            info = new LoadInfo(Global.serverRes + path, WWWEnum.RAW, 0);
            info.IsSaveFile = save;
        }
        info.Callback = callback;
        info.Param = param;
        return Loader.Instance.Load(info);
    }
}
