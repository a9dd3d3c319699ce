using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;

public class PremissTest : MonoBehaviour
{
    GameObject dialog;
    string[] strs =
    {
        "android.permission.READ_PHONE_STATE",
        "android.permission.WRITE_EXTERNAL_STORAGE",
        "android.permission.READ_EXTERNAL_STORAGE"
    };
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartApp());
    }

    /// <summary>
    /// Scene 1 in build order loads only after every missing permission was requested and answered,
    /// granted or denied.
    /// </summary>
    IEnumerator StartApp()
    {
        yield return GetPermission();


        SceneManager.LoadSceneAsync(1);
    }

    public IEnumerator GetPermission()
    {
        foreach (string s in strs)
        {
            // Permissions already granted are skipped without any prompt.
            if (!Permission.HasUserAuthorizedPermission(s))
            {
                Debug.unityLogger.Log(" 没有权限" + s);
                Permission.RequestUserPermission(s);
                // The dialog takes the focus until the user answers; the next request and the
                // scene load wait for that.
                yield return null;
                while (!Application.isFocused) yield return null;
            }
            else
            {
                Debug.unityLogger.Log("有权限" + s);
            }
        }
    }
}
