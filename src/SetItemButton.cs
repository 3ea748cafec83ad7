using UnityEngine;
using UnityEngine.UI;

public class SetItemButton : MonoBehaviour
{
    public Button itemButton;
    public string itemName;

    // Use this for initialization
    void Start()
    {
        // The id is copied once, so later edits to itemName leave the purchase unchanged.
        string productId = itemName;
        itemButton.onClick.AddListener(() => ButtonActionManager.instance.Purchase(productId));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
