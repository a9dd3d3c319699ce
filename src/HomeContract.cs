using UnityEngine;

/// <summary>
/// Home contract: one View callback; neither presenter request takes arguments.
/// </summary>
public class HomeContract
{ 
    /// <summary>
    /// View接口
    /// </summary>
    public interface View
    {
        //车库信息
        void ParkInfo(ParkInfoBean mCarInfo);
    }

    /// <summary>
    /// Presenter接口
    /// </summary>
    public interface Presenter
    {
        //请求加载的工作
        void GetParkInfo();
        void GetCheckAllSpeed();
    }
}
