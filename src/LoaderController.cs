using UnityEngine;
using System.Collections;

public class LoaderController : MonoBehaviour
{
    public GameObject UserDataPrefab;

    /// <summary>
    /// Waits one second, creates the persistent user data object, then loads the main menu.
    /// </summary>
    IEnumerator Start () {
        yield return new WaitForSeconds(1f);
        
        LoadUserData ();
        Adunion4Unity.Instance.ShowFullScreenAd("10");
        MultiplayerConnection.isInGame = false;
        Application.LoadLevel("mainmenu");
    }

    void LoadUserData()
    {
        if(UserDataPrefab!=null)
        {
            GameObject UserData = Instantiate (UserDataPrefab);
            // Kept across scene loads so later scenes can find it.
            DontDestroyOnLoad (UserData);
        }
    }
}
