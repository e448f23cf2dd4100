/*
 * Checks each frame whether a build preview may be placed. An overlap box finds nearby colliders,
 * and a short forward ray looks for a posEstrutura slot. The result sets espacoOK and tints the
 * shared preview material red or blue.
 */
using UnityEngine;

public class Construcao : MonoBehaviour
{
    public Material materialFicticio;
    public bool espacoOK;
    public Transform posEstrutura;
    public Collider[] hitColliders;
    void Start()
    {

    }

    void Update()
    {
        // Runs before Identifica_PosEstrutura, so this check uses the slot found in the previous
        // frame.
        VerificaConstrucaoEmArea();
        Identifica_PosEstrutura();

    }

    void VerificaConstrucaoEmArea()
    {
        // Half-extents of 0.49 give a box just under the one-unit cube drawn by the gizmo.
        hitColliders = Physics.OverlapBox(transform.position, new Vector3(0.49f, 0.49f, 0.49f));

        // The first Descarregar_Carga hit, or a missing slot, turns the preview red and stops the
        // loop; when nothing overlaps, the colour and espacoOK keep their previous values.
        foreach (Collider hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag("Descarregar_Carga") || posEstrutura == null)
            {
                materialFicticio.color = new Color(1, 0, 0, 0.5f);
                materialFicticio.SetColor("_EmissionColor", Color.red);
                espacoOK = false;
                return;
            }
            else
            {
                materialFicticio.color = new Color(0.357f, 0.702f, 0.867f, 0.5f);
                Color corIntensidadeEmissao = new Color(0.1480776f, 0.3499663f, 0.4433962f);
                materialFicticio.SetColor("_EmissionColor", corIntensidadeEmissao);
                espacoOK = true;
            }
        }
        return;
    }

    void Identifica_PosEstrutura()
    {
        // Casts up to one unit forward, and only a collider tagged posEstrutura counts as a slot.
        if (Physics.Raycast(transform.position,transform.forward/2, out RaycastHit hitInfo, 1))
        {                          
            if (hitInfo.collider.CompareTag("posEstrutura"))
            {
                posEstrutura = hitInfo.collider.transform;
            }
            else
            {
                posEstrutura = null;
            }
        }
        else
        {
            posEstrutura = null;
        }            
        
    }
    private void OnDrawGizmos()
    {
        Gizmos.color= Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(1, 1, 1));
    }

}
