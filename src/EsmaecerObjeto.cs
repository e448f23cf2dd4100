/*
 * Fades an object while the player is near. An overlap sphere on the player's layer flags
 * proximity, and a timer moves down toward valorMinimoEsmaecimento or up toward 1. That timer then
 * becomes the alpha of the material's _BaseColor.
 */
using UnityEngine;

public class EsmaecerObjeto : MonoBehaviour
{
    public bool playerProximo;
    public int raioDeteccao;
    public float valorMinimoEsmaecimento;
    public Material material;
    public Collider[] hitColliders;
    /// <summary>
    /// The timer starts at 0, so with no player nearby the object fades in over one second.
    /// </summary>
    float timer= 0;
    void Start()
    {
        // The shared material is used, so every object using it fades together.
        material= GetComponent<MeshRenderer>().sharedMaterial;
    }

    void Update()
    {
        VerificaPlayerProximo();

        // de 0f até 1f
        EsmaecerMaterial(timer);
    }    

    void VerificaPlayerProximo()
    {
        // A bitmask holding only the player's layer; for example, layer 8 gives 256.
        int layer = 1 << Player.player.gameObject.layer;
        hitColliders = Physics.OverlapSphere(transform.position, raioDeteccao, layer);
        if (hitColliders.Length != 0)
        {
            playerProximo= true;
        }
        else
        {
            playerProximo= false;
        }

        if(playerProximo)
        {
            // Alpha changes by one unit per second, so going from 1 down to a minimum of 0.3 takes
            // 0.7 s.
            timer -= Time.deltaTime;
            if(timer <= valorMinimoEsmaecimento)
            {
                timer = valorMinimoEsmaecimento;
                return;
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                timer = 1;
            }
        }

    }

    void EsmaecerMaterial(float valorAlpha)
    {
        // The RGB values come from material.color, and only the alpha is replaced.
        Color corNova = material.color;

        corNova = new Color(corNova.r, corNova.g, corNova.b, valorAlpha);

        material.SetColor("_BaseColor", corNova);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, raioDeteccao);
    }
}
