/// <summary>
/// @Des    :通用工具
/// </summary>
public class UnityUtil
{
    /// <summary>
    /// 秒数转倒计时文字 HH:mm:ss（小时不按天取余，负数按0显示）
    /// </summary>
    public static string getCountdown(int seconds)
    {
        // Negative input shows 00:00:00.
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Hours are not capped; for example, 90061 seconds gives 25:01:01.
        int hour = seconds / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }
}
