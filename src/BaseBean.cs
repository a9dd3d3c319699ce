/*
 * Response base holding a status, message and result; subclasses receive the outcome through
 * onSuccess or onFailure.
 */
using System;

public abstract class BaseBean<T>
{
    public int status;

    public string msg = "";

    public Result<T> result;

    public abstract void onSuccess(T t);

    public abstract void onFailure(String code, String errorMsg);

    public class Result<T1>
    {
        private  T1 data;
    }
}
