using UnityEngine;

/// <summary>
/// Garage contract: one request, one View callback with the result.
/// </summary>
public class MyGarageContract
{ 
    /// <summary>
    /// View接口
    /// </summary>
    public interface View
    {
        //我的车库信息
        void MyGarageInfo(MyGarageBean mGarage);
    }

    /// <summary>
    /// Presenter接口
    /// </summary>
    public interface Presenter
    {
        //请求我的车库信息
        void GetGarageInfo();
    }
}
