/*
 * Each frame, looks for a collider tagged "Player" within 1 unit; while one is near, it shows a
 * collect prompt, and on E it adds the item to the player inventory, reports the amount and
 * destroys this object.
 */
using UnityEngine;

public class ItemColetavel : MonoBehaviour
{
    public Item item;


    void Update()
    {
        foreach (Collider coll in Physics.OverlapSphere(transform.position, 1f))
        {
            if (coll.tag == "Player")
            {
                GameController.gameController.EnviarMensagemRegraImage(item.itemName, "E", $"Coletar {item.itemName}", this.transform);

                if (Input.GetKeyDown(KeyCode.E))
                {
                    // ADD ITEM AO INVENTARIO DO PLAYER
                    Inventario.inventario.AdicionarItemInventarioPlayer(item, item.quantidade);

                    // A zero quantity still adds the item but skips the message.
                    if (item.quantidade > 0)
                        GameController.gameController.EnviarMensagemEvento($"Coletou {item.quantidade} {item.itemName}", Color.green);

                    // destruir
                    Destroy(this.gameObject);
                }

            }
        }
    }

    /// <summary>
    /// Radius 1 matches the overlap sphere, showing the pickup range in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(this.transform.position, 1);
    }

}
