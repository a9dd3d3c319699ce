/*
 * Presenter that loads the garage's car data from the server and passes it to the view; request
 * failures are ignored.
 */
using UnityEngine;

public class MyGaragePresenter : MyGarageContract.Presenter
{
    private MyGarageContract.View mView;
    public MyGaragePresenter(MyGarageContract.View mView)
    {
        this.mView = mView;
    }

    public void GetGarageInfo()
    {
        HttpTool.Instance._Get<MyGarageBean>("app/v1/game/fkqcw/parking/garage", null, (bean) =>
        {
            mView.MyGarageInfo(bean);
        }, (code, errMsg) =>
        {

        });
    }
}
