/*
 * Runs the player each frame. It reads input to move and turn through the Rigidbody, drives the
 * Animator, and scans a sphere and a short forward ray for NPCs, farmable resources, drop tables,
 * structures and building plots. The pickup and drop methods set itemNaMao and carryingObjects,
 * and CarregarObjeto turns them into a visible model. Inventario.inventario.estrutura, set by the
 * forward ray, decides whether hammering is allowed and whether a drop shows task panels. Update
 * calls these steps in a fixed order, so some values are read one frame after they are written:
 * the facing chosen in Animacoes is approached by the next MovimentoInputAxis, and itemFarmavel
 * from the scan feeds the next frame's tool swing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static GameController;

public class Player : MonoBehaviour

{
    /// <summary>
    /// Set in Awake to the active instance; with several Player objects, the one whose Awake runs
    /// last is kept.
    /// </summary>
    public static Player player;
    /// <summary>
    /// Colliders from the latest proximity sphere, replaced every frame by
    /// IdentificarCollisores_Proximo.
    /// </summary>
    public Collider[] hitColliders;
    public Animator animator;
    /// <summary>
    /// Movement in world units per second; holding LeftShift doubles it.
    /// </summary>
    public int speed;
    /// <summary>
    /// Multiplied by Time.deltaTime to form the Slerp fraction, so at 10 and 0.02 s per frame each
    /// frame covers 20% of the remaining angle.
    /// </summary>
    public float rotationSpeed = 10f;
    public Transform lookAtCamera;
    /// <summary>
    /// Facing chosen by Animacoes from the last non-zero step; MovimentoInputAxis turns toward it.
    /// </summary>
    private Quaternion targetRotation;
    /// <summary>
    /// Parent for the tool model shown while hammering or gathering; a tool is only added while
    /// this transform has exactly one child.
    /// </summary>
    public Transform transfMaoDireita;

    /// <summary>
    /// True while R is held at a repairable bench; BloquearMovimentos freezes walking while it is
    /// set.
    /// </summary>
    public bool darMarretada;

    /// <summary>
    /// True while something is held, either an item in itemNaMao or a structure being moved;
    /// pickup, drop and building prompts all check it.
    /// </summary>
    public bool carryingObjects;
    /// <summary>
    /// Parent of the item copy taken from an NPC or a drop table.
    /// </summary>
    public Transform transfItemNaMao;
    /// <summary>
    /// Parent of the model shown for the held item; CarregarObjeto fills it when empty and clears
    /// it when nothing is held.
    /// </summary>
    public Transform itemPrefab3D;
    /// <summary>
    /// Null means no item is held; a structure carried on moverEstrutura is tracked separately and
    /// leaves this null.
    /// </summary>
    public Item itemNaMao; //Guarda o ITEM
    /// <summary>
    /// Farmable resource found by the last scan, or null; Animacoes reads it to choose the tool
    /// swing on left click.
    /// </summary>
    public ItemFarmavel itemFarmavel;

    /// <summary>
    /// Radius of the sphere centred one unit ahead of and one unit above the player, used for NPC
    /// and resource detection and for building plots.
    /// </summary>
    public float proximityRadius = 3f;

    [Header("Identifica mesa com objetos")]
    public float interactDistance = 2f;
    /// <summary>
    /// Anchor a structure is parented to while being moved; its first child is taken as the carried
    /// structure.
    /// </summary>
    public Transform moverEstrutura;

    /// <summary>
    /// Set together with carryingObjects when a structure is picked up with M, and cleared when it
    /// is placed.
    /// </summary>
    [Header("Construcao")]
    public bool posicionarEstrutura;

    /// <summary>
    /// Origin of the one-unit forward rays used for drop tables and structures.
    /// </summary>
    [Header("Ray Cast")]
    public Transform ponto1RayCast;

    /// <summary>
    /// Last hit of the structure ray, written by DetectarEstruturaAFrente.
    /// </summary>
    public RaycastHit hit;

    /// <summary>
    /// Any assigned vehicle blocks walking input in BloquearMovimentos, whether or not the player
    /// is seated.
    /// </summary>
    [Header("Veiculo")]
    public Veiculo veiculo;
    /// <summary>
    /// While true, Veiculo keeps the player parented to the vehicle seat every frame.
    /// </summary>
    public bool fixarNoAssento;

    /// <summary>
    /// Set to the NPC found by the scan and cleared by any untagged collider checked after it.
    /// </summary>
    [Header("Identifica proximidade de NPC")]
    public GameObject nearestNPC;
    public GameObject iconeExclamacao;
    public GameObject mensagemPegarOuDepositarItem;
    public GameObject pegar_item_aperte_E;

    private void Awake()
    {
        // Awake runs before any Start in the scene, so other scripts can read Player.player from
        // their own Start.
        player = this;
    }
    void Start()
    {

    }

    void Update()
    {
        // Stays zero while movement is blocked, which makes Animacoes switch the walk animation
        // off.
        Vector3 movement = new Vector3(0, 0, 0);

        // Input is ignored while the inventory or shop is open, while hammering, or while a
        // vehicle is assigned.
        if(!BloquearMovimentos())
        {
            movement = MovimentoInputAxis();
            Animacoes(movement);

        }

        Animacoes(movement);

        // The scan runs before CarregarObjeto, so an item taken from or given to an NPC this frame
        // gets its model added or removed in the same frame.
        IdentificarCollisores_Proximo();

        CarregarObjeto();

        // DepositarCarga runs before DetectarEstruturaAFrente and keeps its hit in a local, so the
        // public hit field only reflects the structure ray.
        DepositarCarga();

        DetectarEstruturaAFrente();

        ManterRotacaoEstruturaNaMao();

        VerificaAreaConstrucao();

        Veiculo();
    }

    /// <summary>
    /// Holds the seated player on the vehicle seat by reparenting every frame, moving the local
    /// position 20% of the remaining gap toward (-0.23, 0, 0) and fixing local yaw at 90 degrees.
    /// Starting at local x = 1, x becomes 0.754, then 0.557, approaching without overshooting.
    /// </summary>
    void Veiculo()
    {
        if (fixarNoAssento)
        {
            transform.SetParent(veiculo.assentoPlayer);
            transform.localPosition = Vector3.Lerp(transform.localPosition,new Vector3(-0.23f, 00, 0),0.2f);
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
    } 

    /// <summary>
    /// Moves the Rigidbody by this frame's step and returns it, so Animacoes can tell walking from
    /// standing and aim the facing. Both axes are negated, so pressing right (Horizontal = 1) moves
    /// toward negative world X.
    /// </summary>
    private Vector3 MovimentoInputAxis()
    {
        // Obtenha a entrada horizontal e vertical do jogador
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        // Crie um vetor de movimento baseado na entrada do jogador
        Vector3 movement = new Vector3(-moveHorizontal, 0.0f, -moveVertical);

        // Normalize o vetor de movimento para garantir a consistência em velocidades diagonais
        movement.Normalize();

        // Aplique a velocidade ao movimento
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // With speed 5 and 0.02 s frames, a diagonal input of (1, 1) is normalized to length 1
            // and gives a 0.2 unit step with Shift instead of 0.1; a zero input stays zero.
            movement *= speed * 2 * Time.deltaTime;
        }
        else

        movement *= speed * Time.deltaTime;

        // Mova o player usando o MovePosition do Rigidbody
        GetComponent<Rigidbody>().MovePosition(transform.position + movement);

        // Suaviza a rotação do player para a direção do movimento
        if (transform.rotation != targetRotation)
        {
            // Turns toward the target chosen by Animacoes on the previous frame, since Animacoes
            // runs after this method.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }

        // Returned as the scaled step; Animacoes only uses whether it is non-zero and its
        // direction.
        return movement;
    }

    /// <summary>
    /// Sets the walk, carry and run Animator parameters and starts tool swings. Holding R at a
    /// repairable bench swings the hammer, and a left click near a farmable resource swings the axe
    /// or pickaxe according to its resource type.
    /// </summary>
    private void Animacoes(Vector3 movement)
    {
        // Atualize o parâmetro do Animator para controlar a animação de caminhada
        // "isWalking" é um parâmetro na máquina de estados do Animator
        if (movement.magnitude > 0f)
        {
            // Se o player está se movendo, ajuste a rotação para a direção do movimento
            targetRotation = Quaternion.LookRotation(movement);
            animator.SetBool("isWalking", true);
        }
        else
        {
            animator.SetBool("isWalking", false);
        }

        // marretar na construção
        if (Input.GetKey(KeyCode.R))
        {
            // Hammering needs a current structure from the forward ray whose slotPrefabEstrutura
            // first child has a Bancada with consertar set; the component is checked for presence
            // before consertar is read.
            if(Inventario.inventario.estrutura != null && Inventario.inventario.estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>() && Inventario.inventario.estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar)
            {
                // Stays true until R is released; while R is held away from a repairable bench, it
                // keeps whatever value it had.
                darMarretada = true;
                // A hand with exactly one child gets the hammer model, after which the count is
                // two and no further copy or trigger is made until something removes it.
                if (transfMaoDireita.childCount == 1)
                {
                    animator.SetTrigger("hit machado/marreta");
                    Instantiate(GameController.gameController.GOItemMarreta.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                }
            }  
        }
        else
        {
            darMarretada = false;
        }

        // hit machado
        if (itemFarmavel && Input.GetMouseButtonDown(0))
        {
            // Assumes the farmable's item has a Recurso component, whose type picks the tool.
            GameController.Recurso tipoRecurso = (itemFarmavel.item.GetComponent<Recurso>().tipoRecurso);
            if (tipoRecurso == GameController.Recurso.MadeiraBruta)
            {
                // Wood plays the swing on every click; the axe model is added only while the hand
                // has exactly one child.
                animator.SetTrigger("hit machado/marreta");

                // verficar se tem item mao
                if (transfMaoDireita.childCount == 1)
                {
                    Instantiate(GameController.gameController.GOItemMachado.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                }
            }

            //**************************
            // hit picareta
            switch (tipoRecurso)
            {

                // Metal, copper, stone and large stone all use the pickaxe; any other type,
                // including wood, falls through to default with no further effect.
                case GameController.Recurso.MetalBruto:
                    animator.SetTrigger("hit machado/marreta");
                    if (transfMaoDireita.childCount == 1)
                    {
                        Instantiate(GameController.gameController.GOItemPicareta.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                    }
                    break;
                case GameController.Recurso.CobreBruto:
                    animator.SetTrigger("hit machado/marreta");
                    if (transfMaoDireita.childCount == 1)
                    {
                        Instantiate(GameController.gameController.GOItemPicareta.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                    }
                    break;
                case GameController.Recurso.Pedra:
                    animator.SetTrigger("hit machado/marreta");
                    if (transfMaoDireita.childCount == 1)
                    {
                        Instantiate(GameController.gameController.GOItemPicareta.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                    }
                    break;
                case GameController.Recurso.PedrasGrandes:
                    animator.SetTrigger("hit machado/marreta");
                    if (transfMaoDireita.childCount == 1)
                    {
                        Instantiate(GameController.gameController.GOItemPicareta.GetComponent<Item>().prefab3dNormal, transfMaoDireita);
                    }
                    break;

                default:
                    break;
            }
        }

       
        // Mirrors carryingObjects, which CarregarObjeto and the pickup and placement code set.
        animator.SetBool("carrying objects", carryingObjects);

        // Verifica se a tecla de shift está pressionada e se o agente está se movendo
        if (Input.GetKey(KeyCode.LeftShift) && animator.GetBool("isWalking"))
        {
            // Ativa a animação de corrida
            animator.SetBool("run", true);
        }
        else
        {
            // Desativa a animação de corrida
            animator.SetBool("run", false);
        }

    }

    /// <summary>
    /// Exchanges an item with a client NPC when E is pressed. With empty hands and an unfinished
    /// mission, it copies the NPC's item into the hand and marks the NPC as being served. While
    /// holding an item and the NPC has none, it copies the held item back to the NPC's hand slot
    /// and ends the service. Models and carryingObjects are then updated by CarregarObjeto.
    /// </summary>
    private void PegarEDevolverObjetosNPC(NPCController npcController)
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (npcController.item != null && !carryingObjects && !npcController.missaoCumprida)
            {
                //pegar item na MÃO
                GameObject nuItemMao = Instantiate(npcController.item.gameObject, transfItemNaMao);
                // Each field and the shared material are copied from the NPC's item onto the
                // clone, so the hand copy matches it.
                nuItemMao.name = npcController.item.itemName;
                Item nuItem = nuItemMao.GetComponent<Item>();
                npcController.emAtendimento = true;
                nuItem.itemName = npcController.item.itemName;
                nuItem.prefab3dNormal = npcController.item.prefab3dNormal;
                nuItem.prefab3dBroken = npcController.item.prefab3dBroken;
                nuItem.porcentagemReparo = npcController.item.porcentagemReparo;
                nuItem.precoCompra = npcController.item.precoCompra;
                nuItem.precoVenda = npcController.item.precoVenda;
                nuItem.precoReparo = npcController.item.precoReparo;
                nuItem.isBroken = npcController.item.isBroken;
                nuItem.isPolished = npcController.item.isPolished;
                nuItem.isPainted = npcController.item.isPainted;
                nuItem.descricao = npcController.item.descricao;
                //item var recebe no prefab
                nuItem.GetComponent<MeshRenderer>().sharedMaterial = npcController.item.GetComponent<MeshRenderer>().sharedMaterial;
                // From here CarregarObjeto sees a held item and sets carryingObjects later in this
                // frame.
                itemNaMao = nuItem;

                // Clearing the NPC's item keeps the take branch from running again until the item
                // is returned.
                npcController.item = null;
            }
            else if (carryingObjects && itemNaMao != null && npcController.item == null)
            {
                //devolver item ao NPC

                GameObject nuItemMao = Instantiate(itemNaMao.gameObject, npcController.slotItemMao);
                // The returned copy becomes the NPC's item and takes the held item's fields and
                // shared material.
                npcController.item = nuItemMao.GetComponent<Item>();
                npcController.item.itemName = itemNaMao.itemName;
                npcController.item.prefab3dNormal = itemNaMao.prefab3dNormal;
                npcController.item.prefab3dBroken = itemNaMao.prefab3dBroken;
                npcController.item.porcentagemReparo = itemNaMao.porcentagemReparo;
                npcController.item.precoCompra = itemNaMao.precoCompra;
                npcController.item.precoVenda = itemNaMao.precoVenda;
                npcController.item.precoReparo = itemNaMao.precoReparo;
                npcController.item.isBroken = itemNaMao.isBroken;
                npcController.item.isPolished = itemNaMao.isPolished;
                npcController.item.isPainted = itemNaMao.isPainted;
                npcController.item.descricao = itemNaMao.descricao;
                npcController.item.gameObject.GetComponent<MeshRenderer>().sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;
                npcController.emAtendimento = false;
                npcController.item.itemName = itemNaMao.itemName;
                // With itemNaMao null, CarregarObjeto destroys the hand copy and clears
                // carryingObjects later in this frame.
                itemNaMao = null;
            }
        }
    }

    /// <summary>
    /// Scans a sphere ahead of the player and reacts to the colliders in the order OverlapSphere
    /// returns them. A client NPC gets prompts and the E exchange, and the loop stops there. The
    /// shopkeeper gets a prompt, and E opens the shop. The first collider with ItemFarmavel becomes
    /// itemFarmavel.
    /// </summary>
    void IdentificarCollisores_Proximo()
    {
        // Detect objects within the proximity radius
        hitColliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, proximityRadius);

        // With nothing nearby, the farmable target is dropped and the scan ends.
        if (hitColliders.Length == 0)
        {
            itemFarmavel = null;

            animator.GetComponent<ItemFarmavel>();

            return;
        }

        itemFarmavel = null; // so fica o recurso que ainda esta no alcance
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag("NPC"))
            {
                // The tagged collider sits on a child of the NPC, so the controller is read from
                // its parent.
                NPCController npcController = hitCollider.gameObject.transform.parent.GetComponent<NPCController>();
                if (npcController != null)
                {
                    nearestNPC = npcController.gameObject;

                    if (npcController.tipoNPC == GameController.tipoNPC.Cliente)
                    {
                        if (npcController.item != null && !npcController.missaoCumprida)
                        {
                            GameController.gameController.EnviarMensagemRegra("Atender cliente aperte E");
                        }
                        if (itemNaMao != null)
                        {
                            GameController.gameController.EnviarMensagemRegra("Devolver ao cliente aperte E");
                        }

                        PegarEDevolverObjetosNPC(npcController);
                        // Stopping at a client means colliders after it are not checked this
                        // frame, so a resource listed later is not taken as itemFarmavel.
                        break;

                    }
                    else if (npcController.tipoNPC == GameController.tipoNPC.Lojista)
                    {
                        // loja de compra de itens
                        if (!GameController.gameController.UILojaTiozao.activeSelf)
                        {
                            // The prompt shows only while the shop panel is closed; once open,
                            // BloquearMovimentos also stops walking.
                            GameController.gameController.EnviarMensagemRegra("Aperte E para ver os itens da loja");
                        }
                        if (Input.GetKeyDown(KeyCode.E))
                        {
                            GameController.gameController.UILojaTiozao.SetActive(true);
                        }
                    }


                }
            }
            else
            {
                // nearestNPC ends up set only if the loop stopped at a client or no untagged
                // collider followed the NPC.
                nearestNPC = null;
            }

            if (hitCollider.GetComponent<ItemFarmavel>())
            {
                itemFarmavel = hitCollider.GetComponent<ItemFarmavel>();
                // The first farmable found is kept and ends the loop.
                break;
            }
        }
    }

    /// <summary>
    /// Draws the proximity sphere with the same centre and radius as the two OverlapSphere scans.
    /// It also draws the one-unit forward ray from ponto1RayCast used by DepositarCarga and
    /// DetectarEstruturaAFrente.
    /// </summary>
    private void OnDrawGizmos()
    {
        // Desenha um Gizmo esférico que representa o raio de proximidade
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + transform.forward + transform.up, proximityRadius);

        // DetectarEstruturaAFrente
        Gizmos.color = Color.green;
        Gizmos.DrawRay(ponto1RayCast.position, ponto1RayCast.forward); // CIMA

        Gizmos.color = Color.blue;

        // Desenhe o gizmo do raycast (linha na cena)
        Gizmos.DrawRay(transform.position + transform.forward / 2 + transform.up / 4, transform.forward / 2);
    }

    /// <summary>
    /// Keeps the visible models in line with itemNaMao. With nothing held, it removes the hand copy
    /// and the display model. With an item held, it sets carryingObjects and, if the display parent
    /// is empty, adds a preview for structures, the broken model for broken items, or the normal
    /// model otherwise.
    /// </summary>
    void CarregarObjeto()
    {
        if (itemNaMao == null)
        {
            // tira o ITEM da mao
            if (transfItemNaMao.childCount > 0)
            {
                // carryingObjects is cleared only when a hand copy exists, so a structure carried
                // on moverEstrutura, which leaves the hand empty, keeps the flag set.
                carryingObjects = false;

                // Only the first child is destroyed, and Unity carries out the destruction at the
                // end of the frame.
                Destroy(transfItemNaMao.GetChild(0).gameObject);
                
            }

            // DESTRUIR PREFAB COM ITEM NA MAO
            if (itemPrefab3D.childCount > 0)
            {
                Destroy(itemPrefab3D.GetChild(0).gameObject);
                
            }
        }
        else
        {

            // por o ITEM na mao
            carryingObjects = true;

            if (itemNaMao != null)
            {
                // colocar Prefab ficticio
                if (itemPrefab3D.childCount > 0 && itemPrefab3D.GetChild(0).GetComponent<Estrutura>())
                {
                    Estrutura estruturaPrefab = itemPrefab3D.GetChild(0).GetComponent<Estrutura>();
                }
                
                // Models are added only into an empty parent, so one model is created per held
                // item rather than one per frame.
                if (itemPrefab3D.childCount == 0 )
                {
                    if (itemNaMao.GetComponent<Estrutura>())
                    {
                        GameObject nuPrefab = Instantiate(itemNaMao.GetComponent<Estrutura>().prefabFicticio, itemPrefab3D);
                        // A held structure is flagged as moving while its preview model is shown.
                        itemNaMao.GetComponent<Estrutura>().movendoEstrutura = true;
                        nuPrefab.name = itemNaMao.itemName;
                        return;
                    }

                    //se o item esta quebrado
                    if (itemNaMao.isBroken)
                    {
                        // The broken model gets the held item's shared material, the same asset
                        // rather than a copy.
                        GameObject nuprefab3DItemNaMao = Instantiate(itemNaMao.prefab3dBroken, itemPrefab3D);
                        nuprefab3DItemNaMao.GetComponent<MeshRenderer>().sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;
                        nuprefab3DItemNaMao.name = itemNaMao.itemName;
                        return;
                    }

                    // Items that are neither structures nor broken get the normal model with the
                    // same shared material.
                    GameObject nuprefab3DItemNaMão = Instantiate(itemNaMao.prefab3dNormal, itemPrefab3D);
                    nuprefab3DItemNaMão.GetComponent<MeshRenderer>().sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;
                    nuprefab3DItemNaMão.name = itemNaMao.itemName;
                }
               
            }
        }
    }

    /// <summary>
    /// Handles the drop table found by a one-unit forward ray on a collider tagged
    /// Descarregar_Carga. Holding an item at an empty table, E places a copy on the table. With
    /// empty hands at a filled table, E takes a copy into the hand.
    /// </summary>
    void DepositarCarga()
    {

        // This local shadows the public hit field, so this cast leaves the value stored by
        // DetectarEstruturaAFrente untouched.
        RaycastHit hit;
        if (Physics.Raycast(ponto1RayCast.position, ponto1RayCast.forward, out hit, 1f))
        {
            // Verificar se o objeto atingido tem o componente DescarregarCarga
            if (hit.collider.CompareTag("Descarregar_Carga"))
            {
                DescarregarCarga descarregarCarga = hit.collider.GetComponent<DescarregarCarga>();

                // Placing needs an empty table and a held item; the prompt is sent every frame
                // while these hold.
                if (descarregarCarga.item == null && carryingObjects && itemNaMao != null)
                {
                    GameController.gameController.EnviarMensagemRegra("Colocar item aperte E");

                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        //colocar o item na mesa de descarga (DescarregarCarga.cs MesaColetavel.cs)
                        GameObject nuItemMesa = Instantiate(itemNaMao.gameObject, descarregarCarga.transfItemMesa);
                        nuItemMesa.name = itemNaMao.itemName;
                        Item nuItem = nuItemMesa.GetComponent<Item>();
                        nuItem.itemName = itemNaMao.itemName;
                        nuItem.prefab3dNormal = itemNaMao.prefab3dNormal;
                        nuItem.prefab3dBroken = itemNaMao.prefab3dBroken;
                        nuItem.porcentagemReparo = itemNaMao.porcentagemReparo;
                        nuItem.precoCompra = itemNaMao.precoCompra;
                        nuItem.precoVenda = itemNaMao.precoVenda;
                        nuItem.precoReparo = itemNaMao.precoReparo;
                        nuItem.isBroken = itemNaMao.isBroken;
                        nuItem.isPolished = itemNaMao.isPolished;
                        nuItem.isPainted = itemNaMao.isPainted;
                        nuItem.descricao = itemNaMao.descricao;

                        //criar novo material
                        Material novoMaterial = Instantiate(itemNaMao.GetComponent<MeshRenderer>().sharedMaterial);

                        // The table copy gets the material instance made just above, so changes to
                        // it do not reach the shared asset used by the held item.
                        nuItem.gameObject.GetComponent<MeshRenderer>().sharedMaterial = novoMaterial;
                        descarregarCarga.item = nuItem;
                        // Clearing both fields lets CarregarObjeto remove the hand copy and
                        // display model later this frame.
                        carryingObjects = false;
                        itemNaMao = null;

                        // If the current structure from the forward ray has its inventory open,
                        // the task list and the required-resources panel are shown.
                        if(Inventario.inventario.estrutura.abrirInventario)
                    {
                            Inventario.inventario.UIMostraTarefas();
                            Inventario.inventario.CanvasRecursosNecessarios.SetActive(true);
                        }
                    }

                   

                }
                else if (descarregarCarga.item != null && !carryingObjects)
                {

                    //pegar o item da mesa de descarga (DescarregarCarga.cs) (MesaColetavel.cs)
                    Item itemPrefab = descarregarCarga.item;

                    // Taking needs empty hands, so a held item or a carried structure blocks it.
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        //pegar item na MÃO
                        GameObject nuItemMão = Instantiate(itemPrefab.gameObject, transfItemNaMao);
                        Item nuItem = nuItemMão.GetComponent<Item>();
                        nuItem.itemName = itemPrefab.itemName;
                        nuItem.prefab3dNormal = itemPrefab.prefab3dNormal;
                        nuItem.prefab3dBroken = itemPrefab.prefab3dBroken;
                        nuItem.porcentagemReparo = itemPrefab.porcentagemReparo;
                        nuItem.precoCompra = itemPrefab.precoCompra;
                        nuItem.precoVenda = itemPrefab.precoVenda;
                        nuItem.precoReparo = itemPrefab.precoReparo;
                        nuItem.isBroken = itemPrefab.isBroken;
                        nuItem.isPolished = itemPrefab.isPolished;
                        nuItem.isPainted = itemPrefab.isPainted;
                        nuItem.descricao = itemPrefab.descricao;

                        //criar novo material
                        Material novoMaterial = Instantiate(itemPrefab.GetComponent<MeshRenderer>().sharedMaterial);

                        //item var recebe no prefab
                        nuItem.gameObject.GetComponent<MeshRenderer>().sharedMaterial = novoMaterial;
                        // The hand copy, with its own material instance, becomes the held item and
                        // the table is marked empty.
                        itemNaMao = nuItem;
                        descarregarCarga.item = null;


                        // The required-resources panel shown on placing is hidden again once the
                        // item is taken back.
                        Inventario.inventario.CanvasRecursosNecessarios.SetActive(false);
                        carryingObjects = true;
                    }

                   

                }
            }
        }
    }

    /// <summary>
    /// Casts one unit forward from ponto1RayCast and stores the result in the public hit field. A
    /// hit on a structure makes it the current structure in Inventario; if its inventory is closed,
    /// F and M are offered, and M with empty hands picks it up onto moverEstrutura. A hit on
    /// anything else clears the current structure and hides its panel. With the ray clear, a
    /// carried structure can be placed with M.
    /// </summary>
    void DetectarEstruturaAFrente()
    {
        // Defina a distância máxima que o raycast deve percorrer
        float raycastLength = 1f;

        if (Physics.Raycast(ponto1RayCast.position, ponto1RayCast.forward, out hit, raycastLength))
        {
            // Se o raycast atingir um objeto:
            if (hit.collider.GetComponent<Estrutura>())
            {
                // Other code reads this as the structure in front: Animacoes for hammering and
                // DepositarCarga for the task panels.
                Inventario.inventario.estrutura = hit.collider.GetComponent<Estrutura>();
                Estrutura estrutura = Inventario.inventario.estrutura;

                if (!Inventario.inventario.estrutura.abrirInventario)
                {
                    GameController.gameController.EnviarMensagemRegraEstrutura(estrutura.nomeEstrutura, "F", "M", "Abrir Inventário", "Mover de lugar", estrutura.transform);

                    //Mover estrutura de lugar
                    if (!carryingObjects && Input.GetKeyDown(KeyCode.M))
                    {
                        // carryingObjects blocks other pickups, and posicionarEstrutura marks the
                        // load as a structure so the placement branch can run.
                        carryingObjects = true;
                        posicionarEstrutura = true;
                        estrutura.gameObject.transform.SetParent(moverEstrutura);
                        // The structure sits 0.6 below and 0.25 ahead of the anchor while carried;
                        // ManterRotacaoEstruturaNaMao handles its rotation.
                        estrutura.gameObject.transform.localPosition = new Vector3(0, -0.6f, 0.25f);
                        estrutura.movendoEstrutura = true;
                    }
                }
            }
            else
            {
                // A hit on something that is not a structure clears the current structure and
                // closes its panel; a clear ray leaves both as they were.
                Inventario.inventario.estrutura = null;
                Inventario.inventario.UIInventarioEstrutura.SetActive(false);
            }
        }
        else
        {
            // Se o raycast não atingir nenhum objeto:
            // Mover estrutura de lugar
            if (carryingObjects && posicionarEstrutura)
            {
                // Placement happens only when the forward ray hits nothing. The carried structure
                // is the anchor's first child, and its Construcao, the first child of
                // slotPrefabEstrutura, reports whether the spot is free.
                Estrutura estrutura = moverEstrutura.GetChild(0).GetComponent<Estrutura>();
                Construcao construcao = estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>();

                // Without a Construcao there is nothing to check the spot against, so the
                // structure stays carried.
                if (construcao == null)
                {
                    return;
                }

                if (Input.GetKeyDown(KeyCode.M))
                {
                    // Posicionar ESTRUTURA
                    if (construcao.espacoOK && construcao.posEstrutura != null)
                    {
                        // Placement needs espacoOK and a target transform. On success both carry
                        // flags clear, and the structure is unparented with zero rotation and
                        // moved to posEstrutura.
                        carryingObjects = false;
                        posicionarEstrutura = false;
                        estrutura.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                        estrutura.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                        estrutura.gameObject.transform.SetParent(null);
                        estrutura.transform.position = construcao.posEstrutura.position;
                        estrutura.movendoEstrutura = false;

                        // A structure without instalarEstrutura is also removed from the player's
                        // inventory list, matched by tipoEstrutura, one entry per placement.
                        if (!estrutura.instalarEstrutura)
                        {
                            // REMOVER ESTRUTURA DO INVENTARIO PLAYER
                            for (int i = 0; i < Inventario.inventario.listaItens.Count; i++)
                            {
                                if (Inventario.inventario.listaItens[i].GetComponent<Estrutura>() && Inventario.inventario.listaItens[i].GetComponent<Estrutura>().tipoEstrutura == estrutura.tipoEstrutura)
                                {
                                    // Destroy takes effect at the end of the frame, so the entry
                                    // can still be read to remove its UI slot and list entry.
                                    Destroy(Inventario.inventario.listaItens[i].gameObject);
                                    // Remover da lista da UI
                                    if (Inventario.inventario.listaItens[i].slotInventarioUI != null)
                                    {
                                        Destroy(Inventario.inventario.listaItens[i].slotInventarioUI.gameObject);
                                    }
                                    Inventario.inventario.listaItens.Remove(Inventario.inventario.listaItens[i]); // Remover da lista do inventário
                                    break; // so a estrutura posicionada
                                }

                            }
                        }

                    }

                }

                else if(moverEstrutura.childCount >0 && construcao.espacoOK)
                    {
                        // While the ray is clear and the spot is free, the prompt offers placing.
                        GameController.gameController.EnviarMensagemMoverEstrutura("Aperte M para posicionar " + estrutura.nomeEstrutura);
                    }
            }
        }

    }

    /// <summary>
    /// Resets the carried structure's world rotation to zero every frame, so it stays axis-aligned
    /// while the player turns; placement uses the same rotation.
    /// </summary>
    void ManterRotacaoEstruturaNaMao()
    {
        if (moverEstrutura.childCount > 0)
        {
            // Mantenha a rotação do objeto constante
            if (moverEstrutura.GetChild(0).GetComponent<Estrutura>())
            {
                moverEstrutura.GetChild(0).GetComponent<Estrutura>().transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
    /// <summary>
    /// Returns true when this object's Inventario has the inventory open, while hammering, while
    /// the shop panel is open, or whenever a vehicle is assigned; Update then skips movement input.
    /// </summary>
    bool BloquearMovimentos()
    {
        if (GetComponent<Inventario>().abrirInventarioPlayer || darMarretada || GameController.gameController.UILojaTiozao.activeSelf || veiculo)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks in the same sphere for building plots tagged posChao while nothing is carried. Each
    /// plot needs three cement children, added one per E press from the inventory. Once a plot has
    /// three, E replaces them with the floor prefab.
    /// </summary>
    void VerificaAreaConstrucao()
    {
        // Detecta colisores na frente do player
        Collider[] hitColliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, proximityRadius);

        foreach (var hitCollider in hitColliders)
        {
            // verifica se tem a area disponivel para construcao
            if (hitCollider.CompareTag("posChao") && !carryingObjects)
            {
                // Vê quantos cimentos estão presentes na área de construção
                int cimentosNecessarios = 3 - hitCollider.transform.childCount;

                // The cement still needed is 3 minus the plot's child count, so a plot with one
                // cement shows 2; more than three children gives a negative count and falls to the
                // deposit branch.
                if(cimentosNecessarios == 0)
                {
                    GameController.gameController.EnviarMensagemRegra("pressione E para construir");
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        // Destroy takes effect at the end of the frame, so childCount stays stable
                        // while the loop removes every cement.
                        for (int i = 0; i < hitCollider.transform.childCount; i++)
                        {
                            Destroy(hitCollider.transform.GetChild(i).gameObject);
                        }
                        // The floor is added under the plot, and removing its BoxCollider stops
                        // later overlap scans from finding the plot through that collider.
                        Instantiate(GameController.gameController.GOChao,hitCollider.transform);
                        Destroy(hitCollider.GetComponent<BoxCollider>());
                    }
                }
                else
                {
                    GameController.gameController.EnviarMensagemRegra($"Area disponivel: deposite {cimentosNecessarios} cimentos para construir");

                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        // Verifica se o jogador tem cimento no inventário
                        Item cimento = GameController.gameController.PrefabCimento.transform.GetChild(0).GetComponent<Item>();

                        int? indiceCimento;
                        // The Item used for the inventory check is the first child of the cement
                        // prefab; one cement is taken from the inventory only if the check
                        // succeeds.
                        if (Inventario.inventario.VerificaSeContemRecursoInventarioPlayer(cimento, out indiceCimento))
                        {
                            // remove cimento do inventario
                            Inventario.inventario.RemoverRecursoInventarioPlayer(cimento, 1);

                            // Instancia prefab na parede/chao
                            GameObject nuCimento = Instantiate(GameController.gameController.PrefabCimento, hitCollider.transform);
                            nuCimento.GetComponent<ItemColetavel>().enabled = false;
                            // Instantiate with a parent adds the child at once, so childCount
                            // includes the new cement. The second cement is raised to 0.22 and the
                            // third to 0.44, while the first keeps the prefab's local position.
                            if (hitCollider.transform.childCount > 1)
                            {
                                nuCimento.transform.localPosition = new Vector3(0, (hitCollider.transform.childCount - 1) * 0.22f, 0);
                            }
                        }
                        else
                        {
                            // Without cement in the inventory, only an event message is shown.
                            GameController.gameController.EnviarMensagemEvento("Voce não possui cimento para construir", Color.gray);
                        }
                    }
                }
                
            }
        }
    }

}
