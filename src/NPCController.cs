/*
 * Drives an NPC in one of two roles chosen by tipoNPC. A shopkeeper shows one randomly chosen line
 * for a short time when the player comes within 2 units. A client walks its route through the
 * children of TransfRota and waits at the end. It then leaves when its item is repaired, which
 * pays the reward, or when its patience runs out, which shows an angry emote. While walking it
 * stops behind other NPCs. The NPC is destroyed on reaching the first waypoint again after its
 * mission is done.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NPCController : MonoBehaviour
{
    /// <summary>
    /// Set to this in Awake, so npc.idleTime reads this NPC's own idle time.
    /// </summary>
    [HideInInspector] public NPCController npc;
    float moveSpeed = 2f;
    float idleTime = 1f;
    float minAreaX = -5f;
    float maxAreaX = 5f;
    float minAreaZ = -5f;
    float maxAreaZ = 5f;
    bool isMoving;
    Vector3 moveTarget;
    float idleTimer;

    public GameController.tipoNPC tipoNPC;

    //LOJISTA
    public Transform transfEmoteFala; //Emoji balão no npc fazendo fala ou cara bravo
    float timerFala; //Emoji balão no npc fazendo fala ou cara bravo
    int timeFala = 2; //Emoji balão no npc fazendo fala ou cara bravo
    bool sorteouFalaAtendimento; //Emoji balão no npc fazendo fala ou cara bravo
    int intFalaAtendimentoSorteada; //Emoji balão no npc fazendo fala ou cara bravo

    //Para npc que é cliente de item consertar/broken

    [Header("Configurações para cliente")]
    public Item item;
    [HideInInspector] public bool isWalking;
    [HideInInspector] public bool CaraBravo;
    public bool carryingObjects;
    bool aguardar;
    public bool emAtendimento;
    public bool missaoCumprida;
    [Space] public Transform TransfRota;
    /// <summary>
    /// Index of the current waypoint child; it starts at 0 and is incremented before use, so the
    /// first target is child 1.
    /// </summary>
    int posTransfDestino;
    /// <summary>
    /// True while walking the route backwards toward waypoint 0.
    /// </summary>
    bool voltarTrajeto;
    [SerializeField] float timeAguardar;
    /// <summary>
    /// Patience counter compared against timeAguardar; it resets whenever the NPC moves freely.
    /// </summary>
    float updatingAguardar;
    public Transform slotItemMao;
    public Transform slotItemPrefab3D;

    [Space] public System.Collections.Generic.List<string> falasDeAtendimento;
    Animator animator;
    void Awake()
    {
        npc = this;
    }


    void Start()
    {
        animator = transform.GetChild(0).GetComponent<Animator>();
        idleTimer = idleTime;

        if (TransfRota == null)
        {
            // Clients without an assigned route use the first route from GameController.
            TransfRota = GameController.gameController.RotasCliente[0];
        }
    }
    void Update()
    {
        if (tipoNPC == GameController.tipoNPC.Cliente)
        {
            RotasNPC();
            AguardarConserto();
            CarregarObjeto();
            MostraCaraBravo();
        }
        if (tipoNPC == GameController.tipoNPC.Lojista)
        {
            Lojista();
        }

        Animacoes();
    }

    void Lojista()
    {
        int layerMask = 1 << Player.player.gameObject.layer;
        Collider[] colliders = Physics.OverlapSphere(transform.position, 2, layerMask);
        if (colliders.Length > 0) //identifica o player e fala ele. vai pra sua box ja se amontoar outros atras
        {
            timerFala += Time.deltaTime;

            // timerFala keeps growing while the player stays, so the line shows only for the first
            // 2 seconds; leaving the radius resets it for the next visit.
            if (timerFala <= timeFala)
            {
                if (!sorteouFalaAtendimento)
                {
                    sorteouFalaAtendimento = true;
                    // The upper bound is exclusive, so every line can be picked; this needs at
                    // least one entry in falasDeAtendimento.
                    intFalaAtendimentoSorteada = Random.Range(0, falasDeAtendimento.Count);
                }
                GameController.gameController.MostrarFalaNPC(falasDeAtendimento[intFalaAtendimentoSorteada], transfEmoteFala);
            }

        }
        else
        {
            timerFala = 0;
            sorteouFalaAtendimento = false;
        }
    }

    void Animacoes()
    {
        animator.SetBool("carrying objects", carryingObjects);
        animator.SetBool("isWalking", isWalking);
    }

    /// <summary>
    /// Runs every frame and keeps the carried model in step with item: it clears both hand slots
    /// when there is no item, and spawns a model only when slotItemPrefab3D is empty.
    /// </summary>
    void CarregarObjeto()
    {
        if (item == null)
        {
            carryingObjects = false;
            if (slotItemPrefab3D.childCount > 0)
            {
                Destroy(slotItemPrefab3D.GetChild(0).gameObject);
            }

            if (slotItemMao.childCount > 0)
            {
                Destroy(slotItemMao.GetChild(0).gameObject);

            }
        }
        else
        {
            carryingObjects = true;
            if (slotItemPrefab3D.childCount <= 0)
            {
                if (item.isBroken)
                {
                    // Copies the item's own material onto the spawned model, so paint or polish
                    // applied to the item also shows in the NPC's hands.
                    Instantiate(item.prefab3dBroken, slotItemPrefab3D).GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                }
                else
                {
                    Instantiate(item.prefab3dNormal, slotItemPrefab3D).GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                }
            }
        }
    }

    void MostraCaraBravo()
    {
        if (CaraBravo)
        {
            GameController.gameController.MostrarCaraBravo(transfEmoteFala);
            CaraBravo = false;
        }
    }
    void AguardarConserto()
    {
        // A repaired item triggers the thanks; missaoCumprida makes the money reward and the
        // return trip happen only once.
        if (item != null && !item.isBroken)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            MostrarMensagem("Eba, obrigado!");
            if (!missaoCumprida)
            {
                missaoCumprida = true;
                idleTimer = npc.idleTime; //resetar o tempo de idle, para ele ficar parado apo o atendimento e voltar como normal, 
                // Clearing aguardar lets RotasNPC move again, and voltarTrajeto makes it walk the
                // route backwards.
                aguardar = false; //resetar o bool de aguardar, para ele sair do envolume de pae do jogador
                voltarTrajeto = true;
                GameController.gameController.AddOuSub_DinheiroCarteiraPlayer(item.tarefas.recompensaTotal);
            }
        }
    }
    /// <summary>
    /// Patience only ticks while the NPC is not being served. When it runs out, the NPC is sent
    /// straight to waypoint 0, where RotasNPC destroys it because missaoCumprida is set.
    /// </summary>
    void EsperarPoucaPaciencia()
    {
        if (!emAtendimento)
        {
            updatingAguardar += Time.deltaTime;
        }
        if (updatingAguardar >= timeAguardar)
        {
            missaoCumprida = true;
            voltarTrajeto = true;
            isMoving = true;
            posTransfDestino = 0;
            moveTarget = TransfRota.GetChild(posTransfDestino).position;
            CaraBravo = true;//emote de bravo
        }
    }
    void RotasNPC()
    {
        // In the idle phase the NPC counts down idleTimer and then picks the next waypoint.
        if (!isMoving)
        {
            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0)
            {
                if (!voltarTrajeto)
                {
                    if (!aguardar)
                    {
                        // While aguardar is set, the index stays put, so the NPC keeps waiting at
                        // the end of the route.
                        posTransfDestino++;
                    }
                    if (!aguardar && posTransfDestino < TransfRota.childCount)
                    {
                        moveTarget = TransfRota.GetChild(posTransfDestino).position;
                    }
                    // The index going one past the last child marks the end of the route. With 3
                    // children, the NPC visits 1 and 2, then the index reaches 3 and it waits,
                    // calling EsperarPoucaPaciencia on every frame.
                    if (posTransfDestino == TransfRota.childCount)
                    {
                        aguardar = true;
                        EsperarPoucaPaciencia();
                    }
                }
                else
                {
                    // Walking back decrements before targeting; from 3 it goes to 2, 1, then 0,
                    // where voltarTrajeto is cleared.
                    posTransfDestino--;
                    moveTarget = TransfRota.GetChild(posTransfDestino).position;
                    if (posTransfDestino == 0)
                    {
                        voltarTrajeto = false;
                    }
                }
                // A waiting NPC stays in the idle phase, so it does not restart walking.
                if (!aguardar)
                {
                    isMoving = true;
                    idleTimer = npc.idleTime; //resetar o idleTimer para a proxima vez que o npc chegar no fim do target
                }
            }
        }
        else
        {
            if (transform.position.magnitude > 0)
            {
                // Turns toward the current waypoint, covering 20% of the remaining angle each
                // frame.
                Quaternion newRotation = Quaternion.LookRotation(new Vector3(TransfRota.GetChild(posTransfDestino).transform.position.x, 0, TransfRota.GetChild(posTransfDestino).transform.position.z) - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.2f);
            }

            bool temNPCAOrdem = IdentificaNPCAFrente();

            // An NPC that has finished ignores blockers, so a leaving customer passes through the
            // queue.
            if (!temNPCAOrdem || missaoCumprida)
            {
                transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);
                isWalking = true;
                updatingAguardar = 0;

            }
            // When blocked, the NPC stops its walk animation and its patience counts down.
            if (temNPCAOrdem)
            {
                isWalking = false;
                EsperarPoucaPaciencia();
            }

            // Coming within 1 unit counts as arriving, which switches back to the idle phase.
            if (Vector3.Distance(transform.position, moveTarget) <= 1)
            {
                idleTimer = idleTime;
                isMoving = false;
                isWalking = false;
                if (missaoCumprida && posTransfDestino == 0)
                {
                    Destroy(this.gameObject);

                }
            }
        }
    }
    /// <summary>
    /// Looks for any collider tagged NPC in a 0.5 radius sphere centred one unit ahead of and one
    /// unit above the NPC.
    /// </summary>
    bool IdentificaNPCAFrente()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, 0.5f);
        foreach (Collider collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                return true;
            }
        }
        return false;
    }
    void MovimentoCriadoPeloChatGPT()
    {
        if (!isMoving)
        {
            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0)
            {
                moveTarget = new Vector3(Random.Range(minAreaX, maxAreaX), transform.position.y, Random.Range(minAreaZ, maxAreaZ));

                // Verifica se há outros NPCs na direção que ele vai andar
                Collider[] colliders = Physics.OverlapSphere(transform.position, 2);
                foreach (var collider in colliders)
                {
                    if (collider.CompareTag("NPC"))
                    {
                        moveTarget = new Vector3(Random.Range(minAreaX, maxAreaX), transform.position.y, Random.Range(minAreaZ, maxAreaZ));
                        break;
                    }
                }

                isMoving = true;
                idleTimer = idleTime;
            }
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);

            if (transform.position == moveTarget)
            {
                isMoving = false;
                idleTimer = idleTime;
            }
        }
    }
    /// <summary>
    /// Uses the TextMeshPro on child 1; the text is hidden again one second after each call.
    /// </summary>
    void MostrarMensagem(string mensagem)
    {
        TextMeshPro textMesh = transform.GetChild(1).gameObject.GetComponent<TextMeshPro>();
        if (textMesh != null)
        {
            textMesh.text = mensagem;
            transform.GetChild(1).gameObject.SetActive(true);

            StartCoroutine(OcultarMensagem());
        }
    }

    IEnumerator OcultarMensagem()
    {
        yield return new WaitForSeconds(1f);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + transform.forward + transform.up, 1);
    }
}
