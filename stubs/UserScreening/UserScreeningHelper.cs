// Stand-in for the user-screening analytics helper: each call logs.
using System;

public class UserScreeningHelper
{
    public static UserScreeningHelper Instance { get; } = new UserScreeningHelper();

    public void CheckSubscription() { Console.WriteLine("[analytics] UserScreening.CheckSubscription()"); }
    public void CheckConsumDiamond(int n) { Console.WriteLine("[analytics] UserScreening.CheckConsumDiamond(" + n + ")"); }
    public void DailyRset() { Console.WriteLine("[analytics] UserScreening.DailyRset()"); }
}
