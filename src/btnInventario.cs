/*
 * Button handlers that move the selected item between the player's inventory and the open
 * structure's inventory through Inventario, and close the player, structure and shop panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnInventario : MonoBehaviour
{
    public Inventario inventario;

    public void TransfereRecurso_p_Estrutura()
    {
        // Nothing happens until a player slot is selected; the slot's value is used as the child
        // index inside transfInventario.
        if (!inventario.slotSelecionado.HasValue)
        {
            return;
        }
        if (inventario.transfInventario.childCount > 0)
        {
            inventario.TransferirRecurso_Player_p_Estrutura(inventario.transfInventario.GetChild(inventario.slotSelecionado.Value).GetComponent<Item>());
        }
    }

    public void TransfereRecurso_p_Player()
    {
        // The structure slot is likewise used as a child index inside the structure's
        // transfInventario.
        if (inventario.slotSelecionadoEstrutura != null)
        {
            if (inventario.estrutura.transfInventario.childCount > 0)
            {
                inventario.TransferirRecurso_Estrutura_p_Player(inventario.estrutura.transfInventario.GetChild((int)inventario.slotSelecionadoEstrutura).GetComponent<Item>());
            }
        }
        else
        {
            print("selecione um slot trouxa");
        }
    }

    public void FecharInventarioPlayer()
    {
        // Closing the player inventory also hides the structure panel and the right-click menu, so
        // every other close handler ends by calling this.
        inventario.abrirInventarioPlayer = false;
        inventario.UIInventario.SetActive(false);
        if(inventario.estrutura != null)
        {
            inventario.estrutura.abrirInventario = false;
        }
        inventario.UIInventarioEstrutura.SetActive(false);
        if (GameController.gameController.canvasMenuBotaoDireito.gameObject.activeSelf == true)
        {
            GameController.gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
        }
    }

    public void FecharInventarioEstrutura()
    {
        // Reads inventario.estrutura directly, so a structure must be set before this is called.
        inventario.estrutura.abrirInventario = false;
        inventario.UIInventarioEstrutura.SetActive(false);
        FecharInventarioPlayer();
        
    }

    public void FecharUILojatiozao()
    {
        GameController.gameController.UILojaTiozao.SetActive(false);
        FecharInventarioPlayer();
    }

}
