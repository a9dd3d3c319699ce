using UnityEngine;

/// <summary>
/// Both View callbacks receive a StickMoneyBean; the presenter requests take no arguments.
/// </summary>
public class StickContract
{ 
    /// <summary>
    /// View接口
    /// </summary>
    public interface View
    {
        //粘贴赚钱信息
        void StickInfo(StickMoneyBean mStickInfo);
        //获取屏蔽时长
        void ShieldingTime(StickMoneyBean mStickInfo);
    }

    /// <summary>
    /// Presenter接口
    /// </summary>
    public interface Presenter
    {
        //请求粘贴赚钱信息
        void GetStickInfo();
        //获取屏蔽时长
        void GetShieldingTime();
    }
}
