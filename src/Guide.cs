/*
 * Shows one step object at a time for a new user. showGuide starts at step 1 once, onClickStepN
 * moves on only while step N is the one showing, and showStep7 brings up the last step. mCurStep
 * maps a 1-based step to Steps[step - 1] and, together with mIsGuiding, is all the state this
 * class keeps.
 */
using UnityEngine;

/// <summary>
/// @Des    :新手引导
/// 1 停车 2 加速 3 取车 4 解锁车位 5 打开车库 6 升级/关闭车库 7 引导完成
/// </summary>
public class Guide : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently woken instance.
    /// </summary>
    public static Guide guide;

    /// <summary>
    /// 引导步骤，Steps[0] 是第1步 … Steps[6] 是第7步
    /// </summary>
    public GameObject[] Steps;

    /// <summary>
    /// 正在显示的步骤（1..7），0 没有步骤在显示
    /// </summary>
    private int mCurStep;
    /// <summary>
    /// 新手引导已经开始（首页数据每次刷新都会调 showGuide，只开始一次）
    /// </summary>
    private bool mIsGuiding;

    private void Awake()
    {
        guide = this;
        foreach (GameObject step in Steps)
        {
            step.SetActive(false);
        }
    }

    /// <summary>
    /// 新用户显示第1步
    /// </summary>
    public void showGuide(bool isNewUser)
    {
        if (!isNewUser || mIsGuiding)
        {
            return;
        }
        mIsGuiding = true;
        Debug.unityLogger.Log("新手引导开始");
        ShowStep(1);
    }

    public void onClickStep1() { EndStep(1); }
    public void onClickStep2() { EndStep(2); }
    public void onClickStep3() { EndStep(3); }
    public void onClickStep4() { EndStep(4); }
    public void onClickStep5() { EndStep(5); }
    public void onClickStep6() { EndStep(6); }

    /// <summary>
    /// 显示第7步（引导完成）：只在新手引导里、前6步都走完后
    /// </summary>
    public void showStep7()
    {
        // While one of steps 1 to 6 is showing, this does nothing. If step 7 is already showing,
        // it is hidden and shown again.
        if (mIsGuiding && (mCurStep == 0 || mCurStep == 7))
        {
            ShowStep(7);
        }
    }

    /// <summary>
    /// 第 step 步正在显示时结束它并显示下一步；不是当前步骤（老用户、或者已经走过）不处理
    /// </summary>
    private void EndStep(int step)
    {
        if (mCurStep != step)
        {
            return;
        }
        ShowStep(step + 1);
    }

    private void ShowStep(int step)
    {
        // An mCurStep outside 1..Steps.Length means nothing is showing, so nothing is hidden.
        if (mCurStep > 0 && mCurStep <= Steps.Length)
        {
            Steps[mCurStep - 1].SetActive(false);
        }
        mCurStep = 0;
        // An out-of-range step, such as 8 with seven Steps, leaves no step showing and mCurStep at
        // 0.
        if (step > 0 && step <= Steps.Length)
        {
            Steps[step - 1].SetActive(true);
            mCurStep = step;
            Debug.unityLogger.Log("新手引导第" + step + "步");
        }
    }
}
