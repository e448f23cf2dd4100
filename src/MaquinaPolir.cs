/*
 * While ligar is set, spins boinaGiratoria by speedRotate degrees per frame and counts elapsed
 * time. After timeToEnd seconds it switches itself off, then marks the item held by the parent
 * Estrutura's DescarregarCarga as polished.
 */
using UnityEngine;

public class MaquinaPolir : MonoBehaviour
{
    public Transform boinaGiratoria;
    public bool ligar;
    public int speedRotate;
    Animator animator;
    public float timeToEnd;
    float timer;
    Estrutura estrutura;
    void Start()
    {
        animator = GetComponent<Animator>();
        estrutura = transform.parent.parent.GetComponent<Estrutura>();
    }
    void Update()
    {
        if (ligar)
        {
            boinaGiratoria.localEulerAngles += new Vector3(0, speedRotate, 0); // gira so no eixo Y

            timer += Time.deltaTime;
            if (timer >= timeToEnd)
            {
                // Clearing both before PolirObjeto makes polishing run once per activation;
                // setting ligar again restarts the count from zero.
                timer = 0; //para gambiarra
                ligar = false; //para gambiarra

                PolirObjeto();
            }
        }
        Animacao();
    }

    void PolirObjeto()
    {
        // Because sharedMaterial is edited, every renderer that uses this material also becomes
        // smoother.
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Smoothness", 0.8f);
        estrutura.GetComponent<DescarregarCarga>().item.isPolished = true;

        if (estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPolimento != null)
        {
            estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPolimento.concluido = true;
        }
        Inventario.inventario.UIMostraTarefas();
    }
    void Animacao()
    {
        animator.SetBool("to polish", ligar);
    }
}
