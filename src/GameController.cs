/*
 * Runs the game's per-frame loop. Each Update reads keyboard and mouse input, spawns customer NPCs
 * on a timer and refreshes several floating UI elements: NPC speech, the angry face, the
 * right-click menu and four kinds of hint messages. Other scripts reach the loop through the
 * static gameController field and call the public Mostrar/Enviar methods, which store a text or
 * world target and reset a timer. The matching private Config/Exibir method in Update then keeps
 * the element over its target or text, and hides it once the timer passes its limit. The class
 * also holds the player's money, builds the shop buttons at Start and charges purchases against
 * the wallet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameController : MonoBehaviour
{
    //Singleton
    public static GameController gameController;

    [Header("Clientes")]
    public bool instanciarClientes;
    public GameObject cliente1;
    public GameObject cliente2;

    [Header("Area de construção")]
    public GameObject GOChao;
    public Transform parentPointsChaoConstrucao;

    [Space]
    [Header("UI Interface usuario")]
    public Transform CanvasUI;

    public Text textCarteiraPlayer;
    /// <summary>
    /// Player money. Changing it through AddOuSub_DinheiroCarteiraPlayer keeps textCarteiraPlayer
    /// in step; a direct write leaves the label unchanged until the next call.
    /// </summary>
    public int CarteiraPlayer;

    [Header("Lista de Itens cliente")]
    public List<Item> listaItemCliente;

    [Header("Prefab 3D de itens")]
    public GameObject GOItemMadeira;
    public GameObject GOItemMarreta;
    public GameObject GOItemMachado;
    public GameObject GOItemPicareta;
    public GameObject GOItemMetalRock;
    public GameObject GOItemMetalRefinado;
    public GameObject GOItemCobreRock;
    public GameObject GOItemCobreRefinado;
    public GameObject GOItemRock;

    [Header("sprites")]
    public Sprite spriteTeste;
    public Sprite mouseButtonEsquerdo;
    public Sprite mouseButtondireito;
    public Sprite mouseButtonMeio;

    [Header("Prefabs Recursos")]
    public GameObject PrefabMadeira;
    public GameObject PrefabGalho;
    public GameObject PrefabCimento;

    [Header("Prefabs de Estruturas")]
    public GameObject estruturaBancada;
    public GameObject bancada;
    public GameObject bancadaFicticia;

    [Header("Rotas Cliente")]
    public List<Transform> RotasCliente;

    /// <summary>
    /// Seconds between timed spawns; the check is &gt;= and the timer restarts at zero, so a value
    /// of 0 spawns one customer every frame.
    /// </summary>
    public float intervaloInstancCliente;
    float timerInstantCliente;

    [Header("UI Cara de bravo")]
    [SerializeField] RectTransform canvasCaraBravo;
    /// <summary>
    /// World target that canvasCaraBravo follows; null means nothing is tracked and ConfigCaraBravo
    /// returns at once.
    /// </summary>
    Transform posBarraCaraBravo;
    float timerUpdatingCaraBravo;

    [Header("UI Fala NPC")]
    [SerializeField] RectTransform canvasFalaNPC;
    Transform posBarraFalaNPC;
    float timerUpdatingFalaNPC;

    [Header("Loja do Tiozão")]
    public GameObject UILojaTiozao;
    public Transform contentLojaTiozao;
    /// <summary>
    /// Start builds one shop button per entry, and the entry count alone sets the height of the
    /// scroll content.
    /// </summary>
    public List<GameObject> listaItensCompra;
    public GameObject btnItemLojaPrefab;

    [Header("UI Menu botao direito")]
    public RectTransform canvasMenuBotaoDireito;
    /// <summary>
    /// World target the right-click menu follows. It is set only by MostrarMenuBotaoDireito, so the
    /// 8-second auto-hide in ExibirMenuBotaoDireito applies only to menus opened through that
    /// method.
    /// </summary>
    Transform posMenuBotaoDireito;
    float timerUpdatingMenuBotaoDireito;


    [Header("UI InventarioUI")]
    public GameObject slotInventarioUIPrefab;

    [Header("UI Interface individual de estrutura")]
    public RectTransform canvasBarraProgressoEstruturaIA;

    [Header("Lista de Hotbar inferior UI")]
    public Transform HotBarParent;

    [Header("UI Mensagens e Text")]
    [SerializeField] GameObject textMensagemRegra;
    /// <summary>
    /// Text written into textMensagemRegra every frame; it is emptied at the same time the object
    /// is hidden.
    /// </summary>
    string stringMensagemRegra;
    float timerUpdatingMensagemRegra;

    [Space]
    [SerializeField] GameObject imagemMensagemRegra;
    [SerializeField] TextMeshProUGUI imagemMensagemRegraNomeGameObject;
    [SerializeField] TextMeshProUGUI imagemStringMensagemRegra;
    [SerializeField] GameObject imagemStringMensagemRegraLetra_A_Pressionar;
    [SerializeField] Image imagemStringMensagemRegraMouse_A_pressionar;
    float imagemTimerUpdatingMensagemRegra;

    [Space]
    [SerializeField] GameObject GOMensagemRegraEstrutura;
    [SerializeField] TextMeshProUGUI textNomeEstrutura;
    [SerializeField] TextMeshProUGUI textLetraAcao1;
    [SerializeField] TextMeshProUGUI textLetraAcao2;
    [SerializeField] TextMeshProUGUI textMensagemAcao1;
    [SerializeField] TextMeshProUGUI textMensagemAcao2;
    float timerUpdatingMensagemRegraEstrutura;

    [Space]
    [SerializeField] GameObject textMensagemMoverEstrutura;
    string stringMensagemMoverEstrutura;
    float timerUpdatingMensagemMoverEstrutura;

    [SerializeField] GameObject textMensagemEvento;
    string stringMensagemEvento;
    float timerUpdatingMensagemEvento;

    [Space]
    public GameObject Terrain;

    private void Awake()
    {
        // Awake runs for scene objects before any Start, so the singleton is in place before other
        // scripts' Start methods use it.
        gameController = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start spawns one customer right away on route 0 with a random item, then fills the shop.
        // The random item is picked even when instanciarClientes is false, because the flag is
        // only checked inside Instanciarcliente.
        textCarteiraPlayer.text = "Grana: " + CarteiraPlayer;
        //Instanciar o NPC-Cliente  baseado no model escolhido do prefabCliente
        Instanciarcliente(cliente1, RotasCliente[0], listaItemCliente[Random.Range(0,listaItemCliente.Count)]);

        //Instanciar itens lojaTiozao
        InstanciarItensLojaTiozao();
    }

    // Update is called once per frame
    void Update()
    {
        // InputEscape must run before AbrirFecharLojaTiozao. It only quits while the shop panel is
        // inactive, so closing the shop first would let the same Escape press then quit the
        // application.
        InputEscape();

        //UI Dentro da Loja
        ConfigFalaNPC();
        ConfigCaraBravo();
        ExibirMenuBotaoDireito();
        ExibirMensagemRegra();
        ExibirImagemMensagemRegra();
        ExibirMensagemRegraEstrutura();
        ExibirMensagemMoverEstrutura();
        ExibirMensagemEvento();

        InstanciarClientesAleatoriamente();
        DetectarMouseClick();
        AbrirFecharLojaTiozao();
        InputHotBar_UI();
        ConfigNumeracaoHotBars();
    }

    //•••••••••••••••••••••••••••••••••••••••••••••••••••••••••INPUTS•••••••••••••••••••••••••••••••••••••••••••••••••••••••••
    private void ConfigNumeracaoHotBars()
    {
        // Runs every frame, so reordering or adding hotbar children renumbers them at once; three
        // children are labelled "1", "2" and "3".
        for (int i = 0; i < HotBarParent.childCount; i++)
        {
            HotBarParent.GetChild(i).GetComponent<HotbarUI>().textNumeracao.text = (i + 1).ToString();
        }
    }
    private void InputHotBar_UI()
    {

        // Keys 1, 2 and 3 select children 0, 1 and 2. A key is ignored when its slot has no item,
        // so an empty slot is never highlighted. With fewer than three children, GetChild throws
        // for the missing index.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            var hintHotBar = HotBarParent.GetChild(0).GetComponent<HotbarUI>();
            if (hintHotBar.item != null)
            { 
                hintHotBar.imageBackground.color = hintHotBar.selectedColor;

                // The chosen slot is colored first; DefaultColorHotBar then resets every other
                // slot, which leaves exactly one highlighted.
                DefaultColorHotBar(hintHotBar);
            }

            
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            var hintHotBar = HotBarParent.GetChild(1).GetComponent<HotbarUI>();
            if (hintHotBar.item != null)
            {
                hintHotBar.imageBackground.color = hintHotBar.selectedColor;

                DefaultColorHotBar(hintHotBar);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            var hintHotBar = HotBarParent.GetChild(2).GetComponent<HotbarUI>();
            if (hintHotBar.item != null)
            {
                hintHotBar.imageBackground.color = hintHotBar.selectedColor;

                DefaultColorHotBar(hintHotBar);
            }
        }
    }

    private void InputEscape()
    {
        // Escape closes the open layer. With neither the inventory nor the shop open, it quits.
        // With the inventory open, it closes the player's inventory and any open structure
        // inventory. The shop panel itself is closed by AbrirFecharLojaTiozao later in the same
        // Update.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //tirar do jogo
            if (!Inventario.inventario.abrirInventarioPlayer && !UILojaTiozao.activeSelf)
            {
                Application.Quit();
                // Returning here keeps the inventory branch from running in the same call after
                // Quit.
                return;
            }

            if (Inventario.inventario.abrirInventarioPlayer)
            {
                //retirar player do inventario
                Inventario.inventario.abrirInventarioPlayer = false;

                //retirar estrutura do inventario
                if (Inventario.inventario.estrutura != null)
                    Inventario.inventario.estrutura.abrirInventario = false;
            }
        }
    }

    //TIOZAO
    public void AbrirFecharLojaTiozao()
    {
        // Only closes the panel; nothing in this method opens it.
        if (UILojaTiozao.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            UILojaTiozao.SetActive(false);
        }
    }

    //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^INPUTS^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^

    //•••••••••••••••••••••••••••••••••••••••••••••••••••••••• menu botao direito •••••••••••••••••••••••••••••••••••••••••••••••••••

    public void MostrarMenuBotaoDireito(Transform target)
    {
        posMenuBotaoDireito = target;

        // Converting the position now places the menu correctly on its first visible frame; from
        // then on ExibirMenuBotaoDireito keeps it over the target.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(posMenuBotaoDireito.position);
        canvasMenuBotaoDireito.position = screenPos;

        // Each call restarts the 8-second auto-hide countdown.
        timerUpdatingMenuBotaoDireito = 0;

        //ativar UI do menu botao direito
        canvasMenuBotaoDireito.gameObject.SetActive(true);
    }
    public void desativarMenuBotaoDireito()
    {
        canvasMenuBotaoDireito.gameObject.SetActive(false);
    }

    private void DetectarMouseClick()
    {
        // On a right click, a menu that is already showing is only closed, and the slot placement
        // and raycast below are skipped for that click.
        if (Input.GetMouseButtonDown(1))
        {
            //verificar se o menu Botao direito esta ativo
            if (canvasMenuBotaoDireito.gameObject.activeSelf)
            {
                canvasMenuBotaoDireito.gameObject.SetActive(false);
                return;
            }

            ///posicionar o menu
            //invetario com item selecionado
            Vector3 mousePosition = Input.mousePosition;
            mousePosition.z = Camera.main.nearClipPlane;
            Ray ray = Camera.main.ScreenPointToRay(mousePosition);

            // A selected inventory slot places the menu over that slot instead of a world target;
            // posMenuBotaoDireito is not changed here.
            if (Inventario.inventario.slotSelecionado != null)
            {
                var inv = Inventario.inventario;

                //posicionar menu na posição do invItem
                var transfInvItemSelected = inv.contentTransform.GetChild((int)inv.slotSelecionado).GetChild(1).position;
                canvasMenuBotaoDireito.position = transfInvItemSelected;

                //configurar botao de posicionando
                if (inv.VerificaSeItemContemEstrutura(inv.slotInventarioUISelet.item))
                {
                    canvasMenuBotaoDireito.GetComponent<MenuBotaoDireito>().btnPosicionar.interactable = true;
                }
                else
                {
                    canvasMenuBotaoDireito.GetComponent<MenuBotaoDireito>().btnPosicionar.interactable = false;
                }

                //ativar menu
                canvasMenuBotaoDireito.gameObject.SetActive(true);
            }

            //interagir com as caixas em cima das estruturas
            RaycastHit hitaETC;
            // In two's complement, -9 has every bit set except bit 3, so the ray tests all layers
            // except layer 3.
            LayerMask layerMaskAETC = -9;

            // With infinite range, the nearest collider on an allowed layer is taken; a miss does
            // nothing.
            if (Physics.Raycast(ray, out hitaETC, Mathf.Infinity, layerMaskAETC))
            {
                GameObject target = hitaETC.collider.gameObject;

                if (target.GetComponent<DescarregarCarga>())
                {
                    var descarregarCarga = target.GetComponent<DescarregarCarga>();
                }
            }
        }
    }
    private void ExibirMenuBotaoDireito()
    {
        if (posMenuBotaoDireito == null)
        {
            // Without a tracked target, the menu keeps whatever position and visibility it already
            // has.
            return;
        }
        //atualizar posição da UI
        Vector3 screenPos = Camera.main.WorldToScreenPoint(posMenuBotaoDireito.position);
        canvasMenuBotaoDireito.position = screenPos;

        timerUpdatingMenuBotaoDireito += Time.deltaTime;

        // At 60 fps the timer gains about 0.0167 per frame and reaches 8 after about 480 frames.
        // Clearing the target then stops all updates until MostrarMenuBotaoDireito is called
        // again.
        if (timerUpdatingMenuBotaoDireito >= 8)
        {
            //desativar UI do menu botao direito
            canvasMenuBotaoDireito.gameObject.SetActive(false);
            posMenuBotaoDireito = null;
        }
    }
    //••••••••••••••••••••••••••••••••••••••••••••••••••••••••••instanciar••••••••••••••••••••••••••••••••••••••••••••••••••••••••••
    private void InstanciarClientesAleatoriamente()
    {
        timerInstantCliente += Time.deltaTime;

        if (timerInstantCliente >= intervaloInstancCliente)
        {
            // Random.Range with int arguments excludes the upper bound, so with 3 routes the index
            // is 0, 1 or 2, each equally likely.
            Instanciarcliente(cliente1, RotasCliente[Random.Range(0, RotasCliente.Count)], listaItemCliente[Random.Range(0, listaItemCliente.Count)]);
            // Restarting from 0 instead of subtracting the interval drops the overshoot. With an
            // interval of 5 and a frame that ends at 5.02, the next count starts at 0, not 0.02.
            timerInstantCliente = 0;
        }
    }

    private void Instanciarcliente(GameObject clienteModel, Transform rota, Item item)
    {
        // Placed before Instantiate, so nothing is created or positioned while spawning is off.
        if (!instanciarClientes)
        {
            return;
        }

        //instanciar
        GameObject cliente = Instantiate(clienteModel);


        //setar rota na variavel da classe
        cliente.GetComponent<NPCController>().TransfRota = rota;

        //posicionar o cliente na TransPosInicial
        cliente.transform.position = cliente.GetComponent<NPCController>().TransfRota.GetChild(0).position;

        //adicionar item no npc
        addItemInventario(null, cliente.GetComponent<NPCController>(), item);
    }

    /// <summary>
    /// Static, so it can be called without the singleton. Only the player == null branch does
    /// anything; a non-null player returns with no change.
    /// </summary>
    public static void addItemInventario(Player player, NPCController nPCController, Item item)
    {
        if (player == null)
        {
            //instaciar o objeto nas mão
            var copyItemMao = Instantiate(item.gameObject, nPCController.slotItemMao);
            // The copy is parented to the NPC's hand slot and named after itemName.
            copyItemMao.name = item.itemName;

            //supor que o item nao tem nada
            var referenciaItemMao = copyItemMao.GetComponent<Item>();

            // Each Item field is assigned from the source one by one, so the hand copy carries the
            // same name, both prefabs, repair percentage, three prices, broken flag and
            // description.
            referenciaItemMao.itemName = item.itemName;
            referenciaItemMao.prefab3dNormal = item.prefab3dNormal;
            referenciaItemMao.prefab3dBroken = item.prefab3dBroken;
            referenciaItemMao.porcentagemReparo = item.porcentagemReparo;
            referenciaItemMao.precoCompra = item.precoCompra;
            referenciaItemMao.precoVenda = item.precoVenda;
            referenciaItemMao.precoReparo = item.precoReparo;
            referenciaItemMao.isBroken = item.isBroken;
            referenciaItemMao.descricao = item.descricao;

            ///instanciar um material para cada objeto, assim nao altera todos os objetos ao alterar 1 material
            Material newMaterial = Instantiate(item.prefab3dNormal.GetComponent<MeshRenderer>().sharedMaterial);
            // The copy gets its own clone of prefab3dNormal's shared material, so later material
            // changes on this hand item do not reach other objects that use the original.
            // prefab3dNormal and the copy both need a MeshRenderer.
            referenciaItemMao.transform.gameObject.GetComponent<MeshRenderer>().sharedMaterial = newMaterial;

            //guardar variavel item no agente que instanciar o player ou cliente(NPC)
            nPCController.item = referenciaItemMao;
        }
    }

    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ Cara de Bravo @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
    public void MostrarCaraBravo(Transform target)
    {
        // A call while the face is already shown moves it to the new target and restarts the
        // 2-second timer.
        posBarraCaraBravo = target;

        timerUpdatingCaraBravo = 0;

        //ativar UI da barra da cara de bravo
        canvasCaraBravo.gameObject.SetActive(true);
    }

    private void ConfigCaraBravo()
    {
        if (posBarraCaraBravo == null)
        {
            return;
        }
        //atualizar posição da UI
        Vector3 screenPos = Camera.main.WorldToScreenPoint(posBarraCaraBravo.position);
        canvasCaraBravo.position = screenPos;

        timerUpdatingCaraBravo += Time.deltaTime;

        // Hidden after 2 seconds of summed frame time, measured from the last MostrarCaraBravo
        // call.
        if (timerUpdatingCaraBravo >= 2)
        {
            //desativar UI da barra da cara de bravo
            canvasCaraBravo.gameObject.SetActive(false);
            posBarraCaraBravo = null;
        }
    }
    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ Fala NPC @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@

    public void MostrarFalaNPC(string texto, Transform target)
    {
        // Replaces both text and target, so a newer line interrupts the previous one.
        // canvasFalaNPC itself must carry a TextMeshProUGUI.
        posBarraFalaNPC = target;

        timerUpdatingFalaNPC = 0;

        //editar texto
        canvasFalaNPC.GetComponent<TextMeshProUGUI>().text = texto;

        //ativar UI da fala do NPC
        canvasFalaNPC.gameObject.SetActive(true);
    }

    private void ConfigFalaNPC()
    {
        if (posBarraFalaNPC == null)
        {
            return;
        }
        //atualizar posição da UI
        Vector3 screenPos = Camera.main.WorldToScreenPoint(posBarraFalaNPC.position);
        canvasFalaNPC.position = screenPos;

        timerUpdatingFalaNPC += Time.deltaTime;

        // Same 2-second limit as the angry face, counted from the last MostrarFalaNPC call.
        if (timerUpdatingFalaNPC >= 2)
        {
            //desativar UI da fala do NPC
            canvasFalaNPC.gameObject.SetActive(false);
            posBarraFalaNPC = null;
        }
    }

    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ carteiraPlayer @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
    public void AddOuSub_DinheiroCarteiraPlayer(int valor)
    {
        // A positive valor adds money and a negative one subtracts it. There is no lower bound
        // here, so callers that spend check the balance first, as ComprarItemPlayer does.
        CarteiraPlayer += valor;
        textCarteiraPlayer.text = "Grana: " + CarteiraPlayer;

        //aparecer msg na interface com o valor
        var mens = Instantiate(textMensagemEvento, CanvasUI);
        // 50 is shown as "50+", -30 as "-30" and 0 as "0".
        mens.GetComponent<Text>().text = valor > 0 ? valor + "+" : valor.ToString(); // compra mostra so o negativo
        mens.GetComponent<Text>().color = new Color(240f / 255f, 240 / 255f, 120 / 255f, 1);
    }

    //para mensagem de eventos coisa repetidas
    public void EnviarMensagemEvento(string mensagemEvento, Color corTexto)
    {
        // Null or empty text is ignored, leaving any current message and its timer untouched.
        if (!string.IsNullOrEmpty(mensagemEvento))
        {
            stringMensagemEvento = mensagemEvento;

            // Activated before cloning so the instantiated copy starts active;
            // ExibirMensagemEvento hides the template again after 0.1 s.
            textMensagemEvento.SetActive(true);

            timerUpdatingMensagemEvento = 0;

            //instanciar novo texto
            var msgEv = Instantiate(textMensagemEvento, CanvasUI);
            //editar
            msgEv.GetComponent<Text>().text = mensagemEvento;
            // Each call adds a new text object under CanvasUI; this method never removes it.
            msgEv.GetComponent<Text>().color = corTexto;
        }
    }

    private void ExibirMensagemEvento()
    {
        //timer
        if (timerUpdatingMensagemEvento <= 10)
        {
            // The increment stops above 10, so an idle timer stays bounded; any value past 0.1
            // keeps the element hidden.
            timerUpdatingMensagemEvento += Time.deltaTime;
        }

        //desativar
        if (timerUpdatingMensagemEvento >= 0.1f)
        {
            textMensagemEvento.SetActive(false);
            stringMensagemEvento = "";
        }

        //editar
        textMensagemEvento.GetComponent<Text>().text = stringMensagemEvento;
    }

    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ Mensagens de regra @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
    public void EnviarMensagemRegra(string mensagemRegra)
    {
        // Empty text is ignored; each accepted call restarts the 0.1-second window used by
        // ExibirMensagemRegra.
        if (!string.IsNullOrEmpty(mensagemRegra))
        {
            stringMensagemRegra = mensagemRegra;

            textMensagemRegra.SetActive(true);

            timerUpdatingMensagemRegra = 0;
        }
    }

    private void ExibirMensagemRegra()
    {
        //timer
        if (timerUpdatingMensagemRegra <= 10)
        {
            // Same capped-timer pattern as the event message: it stops growing past 10 and hides
            // the text from 0.1 s on.
            timerUpdatingMensagemRegra += Time.deltaTime;
        }

        //desativar
        if (timerUpdatingMensagemRegra >= 0.1f)
        {
            textMensagemRegra.SetActive(false);
            stringMensagemRegra = "";
        }

        //editar
        textMensagemRegra.GetComponent<Text>().text = stringMensagemRegra;
    }

    public void EnviarMensagemRegraImage(string nomeGameObject, string letra_a_pressionar, string acaoDesejada, Transform transform)
    {
        // A null or empty nomeGameObject skips the whole update, including texts, icon and
        // position.
        if (!string.IsNullOrEmpty(nomeGameObject))
        {
            imagemMensagemRegraNomeGameObject.text = nomeGameObject;
            imagemStringMensagemRegra.text = acaoDesejada;

            //Colocar a sprite de mouse caso letra seja M0 ou M1, se nao escreve na letra
            if (letra_a_pressionar == "M0")
            {
                imagemStringMensagemRegraMouse_A_pressionar.sprite = mouseButtonEsquerdo;

                //desativar letra
                imagemStringMensagemRegraLetra_A_Pressionar.gameObject.SetActive(false);

                //ativar mouse
                imagemStringMensagemRegraMouse_A_pressionar.gameObject.SetActive(true);
            }
            else if (letra_a_pressionar == "M1")
            {
                imagemStringMensagemRegraMouse_A_pressionar.sprite = mouseButtondireito;

                //desativar letra
                imagemStringMensagemRegraLetra_A_Pressionar.gameObject.SetActive(false);

                //ativar mouse
                imagemStringMensagemRegraMouse_A_pressionar.gameObject.SetActive(true);
            }
            else
            {
                imagemStringMensagemRegraLetra_A_Pressionar.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = letra_a_pressionar;

                //desativar mouse
                imagemStringMensagemRegraMouse_A_pressionar.gameObject.SetActive(false);

                //ativar letra
                imagemStringMensagemRegraLetra_A_Pressionar.gameObject.SetActive(true);
            }

            //posicionar a img na posição do transform
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            // The screen position is computed once per call and not followed afterwards, so the
            // hint stays put unless it is sent again.
            imagemMensagemRegra.transform.position = screenPos;

            //ativar img
            imagemMensagemRegra.SetActive(true);

            imagemTimerUpdatingMensagemRegra = 0;
        }
    }

    private void ExibirImagemMensagemRegra()
    {
        //timer
        if (imagemTimerUpdatingMensagemRegra <= 10)
        {
            imagemTimerUpdatingMensagemRegra += Time.deltaTime;
        }

        //desativar
        if (imagemTimerUpdatingMensagemRegra >= 0.1f)
        {
            // Only the action text is cleared. The object name and key icon remain but are hidden
            // together with the panel.
            imagemMensagemRegra.SetActive(false);
            imagemStringMensagemRegra.text = "";
        }
    }

    public void EnviarMensagemRegraEstrutura(string nomeEstrutura, string letraAcao1, string letraAcao2, string MensagemAcao1, string MensagemAcao2, Transform transform)
    {
        // A null or empty structure name leaves the panel as it is. Otherwise all five texts are
        // overwritten, so an empty letter or action string blanks that line.
        if (!string.IsNullOrEmpty(nomeEstrutura))
        {
            textNomeEstrutura.text = nomeEstrutura;
            textLetraAcao1.text = letraAcao1;
            textLetraAcao2.text = letraAcao2;
            textMensagemAcao1.text = MensagemAcao1;
            textMensagemAcao2.text = MensagemAcao2;

            //posicionar em cima da estrutura
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            GOMensagemRegraEstrutura.transform.position = screenPos;

            GOMensagemRegraEstrutura.SetActive(true);

            timerUpdatingMensagemRegraEstrutura = 0;
        }
    }

    private void ExibirMensagemRegraEstrutura()
    {
        //timer
        if (timerUpdatingMensagemRegraEstrutura <= 10)
        {
            timerUpdatingMensagemRegraEstrutura += Time.deltaTime;
        }

        //desativar
        if (timerUpdatingMensagemRegraEstrutura >= 0.1f)
        {
            // Only hides the panel; the texts stay until the next send.
            GOMensagemRegraEstrutura.SetActive(false);
        }
    }

    //------------------------------------------------------------------------------------------------Mover estrutura mensagem

    public void EnviarMensagemMoverEstrutura(string mensagemMoverEstrutura)
    {
        // Empty text is ignored; each accepted call restarts the 0.1-second window checked in
        // ExibirMensagemMoverEstrutura.
        if (!string.IsNullOrEmpty(mensagemMoverEstrutura))
        {
            stringMensagemMoverEstrutura = mensagemMoverEstrutura;

            textMensagemMoverEstrutura.SetActive(true);

            timerUpdatingMensagemMoverEstrutura = 0;
        }
    }

    private void ExibirMensagemMoverEstrutura()
    {
        //timer
        if (timerUpdatingMensagemMoverEstrutura <= 10)
        {
            timerUpdatingMensagemMoverEstrutura += Time.deltaTime;
        }

        //desativar
        if (timerUpdatingMensagemMoverEstrutura >= 0.1f)
        {
            // Hidden and emptied from 0.1 s after the last send, like the rule message.
            textMensagemMoverEstrutura.SetActive(false);
            stringMensagemMoverEstrutura = "";
        }

        //editar
        textMensagemMoverEstrutura.GetComponent<Text>().text = stringMensagemMoverEstrutura;
    }

    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ Loja do Tiozao @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@

    private void InstanciarItensLojaTiozao()
    {
        // One button per entry, in list order. Each item prefab is instantiated inside the
        // button's slotItem, so BtnItemLoja must expose that slot.
        for (int i = 0; i < listaItensCompra.Count; i++)
        {
            //instanciar btn prefab em content loja
            var btnLoja = Instantiate(btnItemLojaPrefab, contentLojaTiozao);

            //instanciar o item no slotItem do btn
            Instantiate(listaItensCompra[i], btnLoja.GetComponent<BtnItemLoja>().slotItem);
        }

        CalcularHeightContentLojaTiozao();
    }

    //verifica quantos itens estao na lista. a cada 3 itens ele ve qnts linhas tem.
    //com base nisso subtrai da height o tanto de itens nao contebilizados pela divisão
    //necessário fazer o calculo desnecessario pra que os itens ocupem o master group inteiro q par a eles
    private void CalcularHeightContentLojaTiozao()
    {
        // Rows of three at 300 units each, with a partial row rounded up. 6 items give 2 rows and
        // 600; 7 items give 2 full rows plus one, for 900; an empty list gives 0.
        int divisao = Mathf.FloorToInt(listaItensCompra.Count / 3f);
        int resto = listaItensCompra.Count % 3;
        int heigth = 0;

        if (resto == 0)
        {
            heigth = divisao * 300;
        }
        else
        {
            heigth = (divisao * 300) + 300;
        }

        RectTransform contentRect = contentLojaTiozao.GetComponent<RectTransform>();

        Rect rect = contentRect.rect;
        rect.height = heigth;

        // Only sizeDelta.y changes and the width is kept; the Rect copy only carries the computed
        // height.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, rect.height);
    }

    /// <summary>
    /// Cost equal to the wallet is allowed: price 10 times 3 is 30, so a wallet of 30 buys and 29
    /// returns false with nothing changed. A qtd of 0 costs 0 and always succeeds.
    /// </summary>
    public bool ComprarItemPlayer(Item item, int qtd)
    {
        //checa dinheiro
        if (item.precoCompra * qtd > CarteiraPlayer)
        {
            return false;
        }

        // The item is added before money is taken; the negative price then goes through
        // AddOuSub_DinheiroCarteiraPlayer, which updates the label and shows a popup such as
        // "-30".
        Inventario.inventario.AdicionarItemInventarioPlayer(item, qtd);

        int preco = (item.precoCompra * qtd) * -1;
        AddOuSub_DinheiroCarteiraPlayer(preco);

        return true;
    }

    //@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ others @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
    //enums
    public enum Estrutura
    {
        /// <summary>
        /// Nested in GameController, so other code refers to these enums as
        /// GameController.Estrutura and so on. Values follow declaration order from 0 (Serradeira)
        /// to 4 (Forja).
        /// </summary>
        Serradeira,
        Bancada,
        Polidora,
        Pintura,
        Forja,
    };

    /// <summary>
    /// Unity stores enum fields by integer value, so inserting or reordering entries changes what
    /// values already saved in scenes and prefabs mean; appending keeps them valid.
    /// </summary>
    public enum Recurso
    {
        MadeiraBruta,
        Madeira,
        Galho,
        Carvao,
        MetalBruto,
        MetalRefinado,
        CobreBruto,
        CobreRefinado,
        PedrasGrandes,
        Pedra,
        Cimento,
        Gas,
        /// <summary>
        /// Last entry; placing new resources before it renumbers it.
        /// </summary>
        Nenhum,
    };

    public enum tipoNPC
    {
        Cliente,
        Lojista
    };

    void DefaultColorHotBar(HotbarUI hotbarUI)
    {
        // Every slot except the given one gets the given slot's normalColor, so all slots share
        // one normal color; the given slot keeps its current color.
        for (int i = 0; i < HotBarParent.childCount; i++)
        {
            if (HotBarParent.GetChild(i).GetComponent<HotbarUI>() != hotbarUI)
            {
                HotBarParent.GetChild(i).GetComponent<HotbarUI>().imageBackground.color = hotbarUI.normalColor;
            }
        }
    }
}
