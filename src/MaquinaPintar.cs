using System.Collections;
using UnityEngine;

public class MaquinaPintar : MonoBehaviour
{
    public Estrutura estrutura;
    public bool isPainted;
    public int tempoPintura;
    public Transform slotPrato; //transform do prato para pintar o item e fazer a animacao de pintagem
    float timer;
    Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
        estrutura = transform.parent.parent.GetComponent<Estrutura>();
        slotPrato = transform.GetChild(4).GetChild(0).GetChild(0).transform;

        estrutura.GetComponent<DescarregarCarga>().itemPrefab3D = slotPrato; //muda o itemPrefab3D para o slotPrato tendo a posicao fixo para pintar os itens

    }
    void Update()
    {
        if (isPainted)
        {
            timer += Time.deltaTime;
            slotPrato.eulerAngles += new Vector3(0, 1, 0);


            if (timer >= tempoPintura)
            {
                // Suaviza a rotação no eixo Y
                slotPrato.eulerAngles = Vector3.Lerp(slotPrato.eulerAngles, new Vector3(0, 1, 0), 0.1f);

                PintarObjeto();

                if (estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPintura != null)
                {
                    estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPintura.concluido = true;
                }

                Inventario.inventario.UIMostraTarefas();



                StartCoroutine(timeFinalizar());
            }
        }
        Animacao();
    }

    void Animacao()
    {
        animator.SetBool("to paint", isPainted);
    }

    private IEnumerator timeFinalizar()
    {
        yield return new WaitForSeconds(0.5f);
        timer = 0;
        isPainted = false;

    }
    void PintarObjeto()
    {
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_BaseColor", new Color(0.2135991f, 0.547955f, 0.6037736f));
        estrutura.GetComponent<DescarregarCarga>().item.isPainted = true;
    }

    void AlterarTextura() //nao pode aqui, o shader grafh nao aceita trocar de texture via codigo. se mudar aqui, todos os items originais irao trocar a textura.
    {
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_BaseMap", GameController.gameController.spriteTeste.texture);
        estrutura.GetComponent<DescarregarCarga>().item.isPainted = true;
    }

}
