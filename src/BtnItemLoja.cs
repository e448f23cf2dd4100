/*
 * A shop entry that fills its labels and icon from the item under slotItem and lets the player
 * choose a purchase quantity with buttons or by typing. It then buys that many through
 * GameController and reports either the purchase or a lack of money.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BtnItemLoja : MonoBehaviour
{
    public int quantidade;
    public int quantidadeLimite;
    public Transform slotItem;
    public TMP_InputField inputField;
    Item item;
    private void Start()
    {
        // With no item under slotItem, the labels keep their defaults and item stays null.
        if(slotItem.childCount > 0)
        {
            item = slotItem.GetChild(0).GetComponent<Item>();
            // Expects the name, price and image as the first three children of this object's first
            // child.
            transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = item.itemName;
            transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = $"R$ {item.precoCompra},00";
            transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = item.sprite;
        }
    }
    public void Comprar()
    {
        if (GameController.gameController.ComprarItemPlayer(item, quantidade))
        {
            GameController.gameController.EnviarMensagemEvento($"Comprou {quantidade} {item.itemName}", Color.white);
        }
        else
        {
            GameController.gameController.EnviarMensagemEvento($"Dinheiro insuficiente", Color.red);
        }
    }

    public void AumentarQtd()
    {
        // The buttons keep quantidade between 1 and quantidadeLimite.
        if (quantidade < quantidadeLimite)
        {
            quantidade++;
            inputField.text = quantidade.ToString();
        }
    }
    public void DiminuirQtd()
    {
        if (quantidade > 1)
        {
            quantidade--;
            inputField.text = quantidade.ToString();
        }
    }

    public void valorDigitado()
    {
        int valor;
        string UIinputField = inputField.text;

        if (string.IsNullOrEmpty(UIinputField))
        {
            quantidade = 1;
            inputField.text = quantidade.ToString();
            return;
        }

        // Any non-digit character, including a minus sign, resets the quantity to 1.
        for (int i=0; i <UIinputField.Length; i++)
        {
            if (!char.IsDigit(UIinputField[i]))
            {
                quantidade = 1;
                inputField.text = quantidade.ToString();
                return;
            }
        }
        // Only digits remain at this point; a digit string beyond the int range counts as over the cap.
        if (!int.TryParse(UIinputField, out valor))
            valor = int.MaxValue;
        // Typing 1500 caps the quantity at 1000 and rewrites the field; this cap is 1000 whatever
        // quantidadeLimite is.
        if (valor > 1000)
        {
            quantidade = 1000;
            inputField.text = quantidade.ToString();
        }
        else if (valor < 1) // zero also resets to 1
        {
            quantidade = 1;
            inputField.text = quantidade.ToString();
        }
        // Reading the field again keeps any rewritten value, so 42 stays 42 and 1500 becomes 1000.
        quantidade = System.Convert.ToInt32(inputField.text);
    }
}
