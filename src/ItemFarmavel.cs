/*
 * Runs a world resource that the player can farm. Each frame it checks whether the player is
 * within raioAlcance and, if so, sends a farm prompt to GameController. Once condicaoFarme reaches
 * 1, it plays the ending for the resource type, hands the reward to the inventory and destroys
 * itself after a delay. The proximity check runs last in Update, so the prompt always reads
 * playerProximo from the previous frame. executar1VezSomente makes the ending run only once, even
 * though the completed branch keeps running every frame until Destroy takes effect.
 */
using System.Collections;
using UnityEngine;

public class ItemFarmavel : MonoBehaviour
{
    public bool isFarming;
    public float farmSpeed;
    public float condicaoFarme; //indica quando o progresso chegar 1, recompensa o jogador e destroi esse gameobject
    public Item item;
    public int quantidade;
    public float raioAlcance;
    /// <summary>
    /// Seconds passed to Recompensa before Destroy; the three rock branches overwrite it with 2,
    /// otherwise the Inspector value is used.
    /// </summary>
    public int waitForDestruction;
    /// <summary>
    /// Guards the one-shot ending; it is reset in Start, so each spawned resource rewards exactly
    /// once.
    /// </summary>
    private bool executar1VezSomente;
    public bool playerProximo;
    /// <summary>
    /// Holds the latest OverlapSphere result and is refilled on every IdentificaPlayerProximo call.
    /// </summary>
    public Collider[] colliders;

    private void Start()
    {
        condicaoFarme = 0;
        executar1VezSomente = false;
    }
    private void Update()
    {
        // The prompt names the player's currently targeted itemFarmavel, not necessarily this one,
        // so any nearby resource shows the player's current target.
        if (playerProximo && Player.player.itemFarmavel)
        {
            string mostrarTecla = "Click farmar " + Player.player.itemFarmavel.item.itemName;
            GameController.gameController.EnviarMensagemRegraImage(item.itemName, "M0", mostrarTecla, Player.player.itemFarmavel.transform);
        }
        if (condicaoFarme >= 1)
        {
            // Clamping keeps progress at exactly 1 while the ending plays out over later frames.
            condicaoFarme = 1;
            // Wood becomes a trigger so the tipping trunk doesn't push things, then turns 0.5
            // degrees per frame until its local Y angle passes 85; starting from 0 that takes 171
            // frames, so the speed depends on frame rate.
            if (item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.MadeiraBruta)
            {
                transform.GetComponent<CapsuleCollider>().isTrigger = true;
                if (transform.localEulerAngles.y <= 85)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 0.5f, transform.localEulerAngles.z);
                }
            }

            // Everything inside runs once; the rotation above and the progress-bar hide below keep
            // repeating each frame.
            if (!executar1VezSomente)
            {
                //coloca as rochas caindo aqui

                executar1VezSomente = true;
                // Each rock type swaps its mesh for the matching broken prefab at the same
                // position, starts Explosao per child, hides its own renderer and uses a 2 second
                // destroy delay.
                if (item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.MetalBruto)
                {
                    GameObject rochasquebradas = Instantiate(GameController.gameController.GOItemMetalRock.GetComponent<Item>().prefab3dBroken);
                    rochasquebradas.transform.position = transform.position;
                    for (int i = 0; i < rochasquebradas.transform.childCount; i++)
                    {
                        StartCoroutine(Explosao(rochasquebradas.transform.GetChild(i).GetComponent<Rigidbody>()));
                    }
                    transform.GetComponent<MeshRenderer>().enabled = false;
                    waitForDestruction = 2;
                }

                if (item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.CobreBruto)
                {
                    GameObject rochasquebradas = Instantiate(GameController.gameController.GOItemCobreRock.GetComponent<Item>().prefab3dBroken);
                    rochasquebradas.transform.position = transform.position;
                    for (int i = 0; i < rochasquebradas.transform.childCount; i++)
                    {
                        StartCoroutine(Explosao(rochasquebradas.transform.GetChild(i).GetComponent<Rigidbody>()));
                    }
                    transform.GetComponent<MeshRenderer>().enabled = false;
                    waitForDestruction = 2;
                }

                if (item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.PedrasGrandes)
                {
                    GameObject rochasquebradas = Instantiate(GameController.gameController.GOItemRock.GetComponent<Item>().prefab3dBroken);
                    rochasquebradas.transform.position = transform.position;
                    for (int i = 0; i < rochasquebradas.transform.childCount; i++)
                    {
                        StartCoroutine(Explosao(rochasquebradas.transform.GetChild(i).GetComponent<Rigidbody>()));
                    }
                    transform.GetComponent<MeshRenderer>().enabled = false;
                    waitForDestruction = 2;
                }
                //destroi o recurso e entrega o item com b efeitos no final

                StartCoroutine(Recompensa(waitForDestruction));
            }
            // Called every frame while completed, until this object is destroyed.
            Inventario.inventario.DesativaBarraProgresso();

        }

        IdentificaPlayerProximo();
    }
    void IdentificaPlayerProximo()
    {
        // Mask with only the player's layer bit set; for example, layer 8 gives 1 << 8 = 256, so
        // only colliders on that layer count.
        int layerMask = 1 << Player.player.gameObject.layer;
        colliders = Physics.OverlapSphere(transform.position, raioAlcance, layerMask);
        if (colliders.Length > 0)
        {
            playerProximo = true;
        }
        else
        {
            playerProximo = false;
        }
    }

    /// <summary>
    /// The item is added at once; only the Destroy waits. A quantidade of zero or less skips the
    /// reward but still destroys the object.
    /// </summary>
    private IEnumerator Recompensa(int waitSeconds)
    {
        if (quantidade > 0)
        {
            Inventario.inventario.AdicionarItemInventarioPlayer(item, quantidade);
            GameController.gameController.EnviarMensagemEvento($"Coletou {item.quantidade} {item.itemName}", Color.green);
        }
        yield return new WaitForSeconds(waitSeconds);
        Destroy(this.gameObject);
    }
    private IEnumerator Explosao(Rigidbody rigidbody)
    {
        yield return new WaitForSeconds(0.1f);
        transform.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Editor-only view of the reach radius used by IdentificaPlayerProximo.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, raioAlcance);
    }
}
