using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;
    public Sprite sprite;
    public GameObject prefab3dNormal; // prefab sem dano
    public GameObject prefab3dBroken; // prefab com dano

    public bool isBroken;
    public bool isPainted;
    public bool isPolished;

    public int precoReparo;
    public int precoVenda;
    public int precoCompra; // oq o player vai pagar ao comprar
    public string descricao;

    public float porcentagemReparo; // tamo usando para estrutura apenas
    public Tarefas tarefas;
    public SlotInventarioUI slotInventarioUI;

    public int quantidade;


    // Start is called before the first frame update
    void Start()
    {


    }

}
