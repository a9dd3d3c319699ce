/*
 * Gives static access to the last GameConfig whose Awake ran; before that, Instance logs an error
 * and returns null.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{


    private static GameConfig _instacne;
    public static GameConfig Instance
    {

        get
        {
            if (_instacne == null)
            {
                Debug.LogError("GameConfig Awake error");
            }
            return _instacne;
        }

    }
    private void Awake()
    {
        _instacne = this;

    }

}
