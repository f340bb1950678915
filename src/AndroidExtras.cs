/*
 * Bridges Unity to the UnityAndroidExtras plugin: it initializes the plugin on Start, exposes
 * toast and alert helpers, and routes the alert's positive and negative button events to the
 * MainController on the same GameObject.
 */
using UnityEngine;
public class AndroidExtras : MonoBehaviour
{

    void OnEnable()
    {
        // Subscribing here and removing the same handlers in OnDisable keeps a disabled or
        // destroyed component from receiving button events.
        UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;
    }

    private void OnDisable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;
    }

    // Use this for initialization
    void Start()
    {
       UnityAndroidExtras.instance.Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Android Extra functions
    public void showToast(string text)
    {
        UnityAndroidExtras.instance.makeToast(text, 1);
    }

    public void showAlertDialog(string alertText, string okText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText);

    }

    public void showAlertDialog(string alertText, string okText, string cancelText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText, cancelText);

    }

    public void onAlertButtonClicked()
    {
        Debug.Log("positive clicked");
        // GetComponent runs on every click, so a MainController must sit on this same GameObject.
        GetComponent<MainController>().alertButtonYes();
    }

    public void onAlertNegativeButtonClicked()
    {
        GetComponent<MainController>().alertButtonNo();
        Debug.Log("negative clicked");
    }


}
