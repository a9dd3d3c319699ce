/*
 * Presenter for the ticket page. It loads ticket info, and extends the anti-theft shield after a
 * rewarded video by posting to the server and showing the returned state.
 */
using UnityEngine;

/// <summary>
/// 贴条
/// </summary>
public class StickPresenter : StickContract.Presenter
{
    
    private StickContract.View mView;

    public StickPresenter(StickContract.View mView)
    {
        this.mView = mView;
    }

    /// <summary>
    /// 看视频延长防偷罩时间
    /// fkqcw_protection 延长防偷罩时长
    /// </summary>
    public void GetShieldingTime()
    {
        AdUtils.PlayRewardAd("fkqcw_protection", (cb) =>
        {
            // The extension is requested only when the ad reports true, so a refused or failed
            // video sends no request.
            if (cb)
            {
                    HttpTool.Instance._Post<StickMoneyBean>("app/v1/game/fkqcw/protection/incr_time_by_video", null, (bean) =>
                      {
                          mView.ShieldingTime(bean);
                      }, (code, errMsg) => { });
            }
           
        });
    }

    /// <summary>
    /// 获取贴条页数据
    /// </summary>
    public void GetStickInfo()
    {
        HttpTool.Instance._Get<StickMoneyBean>("app/v1/game/fkqcw/ticket_reward/info",null, (bean) =>
        {
            mView.StickInfo(bean);
        }, (code, errMsg) => { });
    }


}
