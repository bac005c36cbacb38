// Stand-in for the platform's native loading dialog: show and close log.
using System;

public class PlatformLoadingDialog
{
    static readonly PlatformLoadingDialog instance = new PlatformLoadingDialog();

    public static PlatformLoadingDialog GetInstance() { return instance; }

    public void ShowLoadingDialog(object arg) { Console.WriteLine("[dialog] ShowLoadingDialog()"); }
    public void CloseLoadingDialog() { Console.WriteLine("[dialog] CloseLoadingDialog()"); }
}
