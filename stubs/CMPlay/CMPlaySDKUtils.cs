// Stand-in for the CMPlay SDK: reports log; the device id is the native bridge's.
using System;

public class CMPlaySDKUtils
{
    public static CMPlaySDKUtils Instance { get; } = new CMPlaySDKUtils();

    public string getDeviceId() { return BELNERENNativeUtil.Instance.GetDeviceId(); }

    public void ReportConsumDiamond(int count) { Console.WriteLine("[analytics] CMPlay.ReportConsumDiamond(" + count + ")"); }
}
