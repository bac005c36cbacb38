/// <summary>
/// Console help for the designers: AddData reads their tables again.
/// </summary>
public class PlannerReadDataHelp : AGF.Singleton<PlannerReadDataHelp>
{
    public void AddData()
    {
        LuaFramework.DataManager.Reload();
        UnityEngine.Debug.Log("planner data read again");
    }
}
