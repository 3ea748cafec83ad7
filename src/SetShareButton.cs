/*
 * Each share click logs the "native share" page with GameServicesLib, then calls
 * ButtonActionManager's native share post.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShareButton : MonoBehaviour
{

    public Button shareButton;

    void Start()
    {
        shareButton.onClick.AddListener(() => {
            GameServicesLib.instance.LogPage("native share");
            ButtonActionManager.instance.PostWithNativeShare();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
