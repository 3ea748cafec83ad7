using UnityEngine;
using UnityEngine.UI;

public class SetBtPromoButton : MonoBehaviour
{
    public Button button;
    public Sprite btSprite;
    private string urlmarket;



    // Use this for initialization
    void Start()
    {
        UpdateBtPromo();
        // The listener reads urlmarket at each click, so an update of the promo link is followed.
        button.onClick.AddListener(() => OpenUrl(urlmarket));
    }

    // Also sent by GameServicesLib once the promo picture has arrived.
    void UpdateBtPromo()
    {
        // The remote picture and URL are used only when there is a network and server data is
        // complete. Otherwise the sprite stays as it is.
        if (GameServicesLib.instance.hasNetwork &&
            GameServicesLib.instance.serverDataCompleted == true)
        {
            urlmarket = GameServicesLib.instance.AutoPromoMarketUrl;
            Texture2D tex = GameServicesLib.instance.loadedtexture.texture;
            // The sprite covers the whole texture, with a centred pivot.
            btSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            button.image.sprite = btSprite;
            Debug.Log("Network Loading External promo pic");
        }
        else
        {
            urlmarket = GameServicesLib.instance.defaultMarketUrl;
        }
    }

    void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
