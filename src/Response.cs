/*
 * Server reply that LitJson fills: status and msg, an encrypted payload in enc flagged by
 * security, and result.data.
 */
using System;

using Object = System.Object;

[Serializable]
public class Response<T>
{
    public int status { set; get; }
    public String msg { set; get; }
    public String sign { set; get; }
    public String enc { set; get; }
    public String security { set; get; }


    public Result<T> result;

    [Serializable]
    public class Result<T1>
    {
        public T1 data;
    }
}
