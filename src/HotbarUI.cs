/*
 * Keeps one hotbar slot in step with its contents. Each frame ContemItem takes the Item on the
 * first child of transfSlotItem as this slot's item and shows its sprite. With no item set, it
 * clears the sprite and background. GameController reads item, the colors and textNumeracao to
 * number and highlight slots. ConfigClick fades the button's normal color back to full red and
 * green after a click.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HotbarUI : MonoBehaviour
{
    #region variaveis

    /// <summary>
    /// ConfigClick clears this flag and restarts the fade only when an item is present.
    /// </summary>
    public bool clicou;
    public Item item;
    public Transform transfSlotItem;
    public TextMeshProUGUI textNumeracao;
    public Button button;
    public Image imageBackground;
    public Color selectedColor;
    public Color normalColor;

    //corzinha guardada
    private Color color;
    /// <summary>
    /// Set to 0.3 and 0.6 on a click, then raised by 0.03 per call until each reaches 1; R needs
    /// about 24 calls and G about 14.
    /// </summary>
    private float R = 0;
    private float G = 0;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ContemItem();
    }

    private void ConfigClick()
    {
        if (clicou && item != null)
        {
            clicou = false;
            R = 0.3f;
            G = 0.6f;
        }

        if (R < 1)
        {
            R += 0.03f;
        }
        if (G < 1)
        {
            G += 0.03f;
        }


        //guardando cor
        color = new Color(R, G, button.colors.normalColor.b, button.colors.normalColor.a);

        //inserindo a cor
        ColorBlock cb = button.colors;
        cb.normalColor = color;
        button.colors = cb;
    }

    void ContemItem()
    {
        // A child is taken only while item is null; once set, item is not replaced here.
        if (transfSlotItem.childCount > 0 && item == null)
        {
            item = transfSlotItem.GetChild(0).GetComponent<Item>();
            button.image.sprite = item.sprite;
            button.image.color = new Color(1, 1, 1, 0.7f);
        }
        else if (item == null)
        {
            button.image.sprite = null;
            button.image.color = new Color(1, 1, 1, 0f);
            // The background returns to normalColor so a highlight set by GameController
            // disappears when the slot is empty.
            imageBackground.color = normalColor;
        }
    }
}
