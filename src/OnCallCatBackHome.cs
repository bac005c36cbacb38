/// <summary>
/// PlayerData's handler for the call-cat-back actions.
/// </summary>
public delegate void OnCallCatBackHome(int iAction);
