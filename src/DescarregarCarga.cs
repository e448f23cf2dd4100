/*
 * Keeps a 3D model under itemPrefab3D in step with the item placed at this station. When item is
 * cleared, it destroys the shown model and the object under transfItemMesa. When an item is
 * present but no model is shown, it spawns the item's broken or normal prefab and gives it the
 * item's material. It also records a starting position for a hover lift set by mouse enter and
 * exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DescarregarCarga : MonoBehaviour
{
    public Item item;
    public Transform transfItemMesa;
    public Transform itemPrefab3D;
    public Transform Canvastarget;
    public float speed= 1;
    public float hoverHeight = 1;

    public bool hoverMouse;
    private Vector3 originalPosition;
    private bool isMouseOver = false;
    void Start()
    {
        // This start position is the resting point that the hover eases back to.
        originalPosition= transform.position;       
    }

    void Update()
    {
        ManterObjetoItem();
    }

    void ManterObjetoItem()
    {
        if (item == null)
        {
            if (itemPrefab3D != null)
            {
                if (itemPrefab3D.childCount > 0)
                {
                    Destroy(itemPrefab3D.GetChild(0).gameObject);
                }

                if (transfItemMesa.childCount > 0)
                {
                    Destroy(transfItemMesa.GetChild(0).gameObject);
                    return;
                }
            }
        }
        else if (itemPrefab3D.childCount <= 0)
        {
            if (item.isBroken)
            {
                GameObject go = Instantiate(item.prefab3dBroken, itemPrefab3D);
                // Assigns the item's material asset itself, so the model shows the same look as
                // the item.
                go.GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
            }
            else
            {
                GameObject go = Instantiate(item.prefab3dNormal, itemPrefab3D);
                go.GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
            }
        }
    }

    void DestacarEstruturaEmHoverMouse()
    {
        if (isMouseOver)
        {
            Vector3 hoverPosition = new Vector3(originalPosition.x, originalPosition.y + hoverHeight, originalPosition.z);
            // Lerp by deltaTime times speed eases toward the target: with speed 1 at 60 fps, about
            // 1/60 of the remaining gap is covered each frame.
            transform.position = Vector3.Lerp(transform.position, hoverPosition, Time.deltaTime * speed);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, originalPosition, Time.deltaTime * speed);
        }
    }

    void OnMouseEnter()
    {
        isMouseOver = true;
    }

    void OnMouseExit()
    {
        isMouseOver = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, 1);
    }
}
