/// <summary>
/// @Des    :福利页契约类
/// </summary>
public class WelfareContract
{

    /// <summary>
    /// Implemented by WelfarePresenter. It requests the welfare list and hands the result to View.
    /// </summary>
    public interface Presenter
    {
        /// <summary>
        /// 获取福利任务列表
        /// </summary>
        void GetWelfareTaskList();
    }

    public interface View
    {
        void WelfareTaskListInfo(WelfareTaskBean mWelfareInfo);
    }
}
