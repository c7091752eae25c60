/// <summary>
/// One quest of the quest table XmlDataParse keeps: the server's quest (16146) with its
/// description (13137), a JSON text.
/// </summary>
public class TaskData
{
    public int mTaskID;
    public string mName = string.Empty;
    public string mDesp = string.Empty;
    public int mState;
    public int mParam_1;
    public int mParam_2;
    public int mParam_3;
    public int mParam_4;
}
