using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Inventario : MonoBehaviour
{
    public static Inventario inventario;

    #region Inventario do player variaveis
    [Header("Inventario do player")]
    public GameObject UIInventario;
    public Transform transfInventario;
    public Transform contentTransform; // para inicializar ao add itens
    public bool abrirInventarioPlayer;
    public int? slotSelecionado;
    [SerializeField]
    public List<Item> listaItens;
    #endregion

    #region Inventario da estrutura variaveis
    [Header("Inventario da estrutura")]
    public TextMeshProUGUI TextNomeEstrutura;
    public GameObject UIInventarioEstrutura;
    public Transform contentEstrutura;
    public Estrutura estrutura;
    public Transform transfSpritePerfil;
    public int? slotSelecionadoEstrutura;
    #endregion
    [Space]
    public SlotInventarioUI slotInventarioUISelet;

    #region UI text recursos necessarios
    [Header("UI text recursos necessarios")]
    public GameObject CanvasRecursosNecessarios;
    public Transform contentRecursosNecessarios;
    public TextMeshProUGUI textRecursosNecessarios;
    public TextMeshProUGUI textNomeItemAReparar;
    public TextMeshProUGUI textRecompensaTotal;
    #endregion

    #region UI Barra progresso reparo
    [Header("UI Barra progresso reparo")]
    [SerializeField] RectTransform canvasBarraProgressoIF; // IF: canvas Barra Progresso In front
    [SerializeField] RectTransform canvasBarraProgressoIA; // IA: canvas progresso In Aimed
    Transform posBarraProgresso;
    float valueBarraProgressoReparo;
    float timerUpdatingBarraProgresso;
    #endregion

    //----------------------------------------------
    #region Unity Methods
    // Start is called before the first frame update
    void Start()
    {
        inventario = this;
        UIInventario.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        AbrirFecharUIInventarioPlayer();
        AbrirInventarioEstrutura();
        TransfereRecursosBotaoT();

        ConfigBarraProgressoReparo(); // configurar barra de progresso da estrutura
    }
    #endregion

    //-----------------------------------------------

    private void AbrirFecharUIInventarioPlayer()
    {
        // abrir e fechar UI Inventario do player
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (abrirInventarioPlayer == true)
            {
                abrirInventarioPlayer = false;
                DestroiTodosUIContentItensInventarioPlayer(); // destruir todos os itens de UI do Content
                if (GameController.gameController.canvasMenuBotaoDireito.gameObject.activeSelf)
                {
                    // se o menu da direita esta aberto, fecha
                    GameController.gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
                }

            }
            else // player abre o inventario
            {
                CarregarTodosUIItensPlayer(); // FAZER TODOS OS ITENS DO INVENTARIO APARECER NA UI

                abrirInventarioPlayer = true;
                if (GameController.gameController.UILojaTiozao.activeSelf)
                {
                    // se esta com a UI da loja do tiozao aberta, fecha
                    GameController.gameController.UILojaTiozao.SetActive(false);
                }

            }

        }
        UIInventario.SetActive(abrirInventarioPlayer);

    }

    public void AdicionarItemInventarioPlayer(Item item, int qtd) // adiciona item ao inventario e cria btnUI
    {
        item.quantidade = qtd;

        string acaoString; // o "acaoString" é preenchida pela funcao-> Contabiliza/ CriaNovo (adiciona recursos ao inventario do player), saberemos se foi Contabilização ou item Novo: usar no if abaixo
        int posicao = ContabilizaOuCriaNovoItemInventarioPlayer(item, out acaoString);

        Item itemAux = listaItens[posicao];

        if (abrirInventarioPlayer == true) // se o inventario do player estiver aberto, adiciona a UI item novo
        {
            if (acaoString == "Contabilizou")
            {
                itemAux.slotInventarioUI.textQtd.text = itemAux.quantidade.ToString();
            }

            else // CriouNovo
            {
                InstanciarbtnUIInventarioPlayer(itemAux);
            }

        }

    }
    private int ContabilizaOuCriaNovoItemInventarioPlayer(Item item, out string stringAcao)
    {
        // instancia novo item em cada posicao da lista
        GameObject itemInstanciado = null;

        stringAcao = "";

        if (item.GetComponent<Recurso>()) // se o item possui a classe Recurso
        {
            if (listaItens.Count > 0)
            {
                // percorre a lista e verifica se ja tem o recurso, se tiver faz contabilização
                for (int i = 0; i < listaItens.Count; i++)
                {
                    if (listaItens[i].GetComponent<Recurso>() && listaItens[i].GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                    {
                        // achou Recurso similar igual "item.GetComponent<Recurso>().tipoResource" na posicao "i"

                        listaItens[i].quantidade += item.quantidade;

                        stringAcao = "Contabilizou";
                        return i;
                    }
                }

                // se chegou aqui nao tem recurso igual, logo, instancia novo recurso na lista
                itemInstanciado = Instantiate(item.gameObject, transfInventario); // instanciar, setar pai do objeto
                listaItens.Add(itemInstanciado.GetComponent<Item>());
            }

            else // se a lista estiver vazia
            {
                itemInstanciado = Instantiate(item.gameObject, transfInventario); // instanciar, setar pai do objeto
                listaItens.Add(itemInstanciado.GetComponent<Item>());
            }
        }
        else // caso a classe de item nao seja recurso
        {
            itemInstanciado = Instantiate(item.gameObject, transfInventario); // instanciar, setar pai do objeto
            listaItens.Add(itemInstanciado.GetComponent<Item>());
        }

        stringAcao = "Criou";
        return VerificaPosicaoDoItemNaListaInventarioPlayer(itemInstanciado.GetComponent<Item>());

    }
    private void InstanciarbtnUIInventarioPlayer(Item item)
    {
        GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);

        item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();

        slot.GetComponent<SlotInventarioUI>().item = item;
        slot.GetComponent<SlotInventarioUI>().textQtd.text = item.quantidade.ToString();
        slot.GetComponent<SlotInventarioUI>().image.sprite = item.sprite;
        slot.GetComponent<SlotInventarioUI>().inventario = transform.GetComponent<Inventario>();
        slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = false; // usar isso para diferenciar de BtnUIs de estruturaUI
        slotSelecionadoEstrutura = null;
        slotSelecionado = null; // para resetar
    }

    public void RemoverRecursoInventarioPlayer(Item item, int qtd)
    {
        item.quantidade = qtd;
        if (item.GetComponent<Recurso>())
        {
            for (int i = 0; i < listaItens.Count; i++)
            {
                if (listaItens[i].GetComponent<Recurso>() && listaItens[i].GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                {
                    // encontrou o recurso na lista
                    listaItens[i].quantidade -= item.quantidade;
                    if (listaItens[i].slotInventarioUI != null)
                        listaItens[i].slotInventarioUI.textQtd.text = listaItens[i].quantidade.ToString(); // atualiza o numero na UI

                    if (listaItens[i].quantidade == 0) // caso tenho menos q a qtd necessaria, apaga o Item da lista e destroi o o Btn da UI inventario
                    {
                        // apagar btnUI
                        if (listaItens[i].slotInventarioUI != null) // se foi instanciado slot UI, [aguma vez teve aberto UI invent]
                        {
                            Destroy(listaItens[i].slotInventarioUI.gameObject);
                            listaItens[i].slotInventarioUI = null;
                        }

                        // apaga item da lista
                        Destroy(listaItens[i].gameObject);
                        listaItens.Remove(listaItens[i]);
                    }
                    return;
                }
            }
        }
    }
    public void RemoverItemInventarioPlayer(Item item)
    {
        for (int i = 0; i < listaItens.Count; i++)
        {
            if (listaItens[i] == item)
            {
                if (listaItens[i].slotInventarioUI != null)  // se foi instanciado slot UI, [aguma vez teve aberto UI invent]
                {
                    Destroy(listaItens[i].slotInventarioUI.gameObject);
                    listaItens[i].slotInventarioUI = null;
                }
                Destroy(listaItens[i].gameObject);
                listaItens.Remove(listaItens[i]);

                return;
            }
        }
    }

    // ESTRUTURAS ////
    public void TransferirRecurso_Player_p_Estrutura(Item Item)
    {
        if (inventario.estrutura == null)
            return;

        if (inventario.estrutura.transfInventario == null) // estrutura nao aceita recursos
        {
            GameController.gameController.EnviarMensagemEvento($"{inventario.estrutura.name} não aceita recursos", Color.gray);
            return;
        }

        if (!Item.GetComponent<Recurso>()) // so recursos vao para o inventario da estrutura
            return;

        bool contabilizou = false;
        foreach (Item i in estrutura.listaItens)
        {
            if (i.GetComponent<Recurso>() && i.GetComponent<Recurso>().tipoRecurso == Item.GetComponent<Recurso>().tipoRecurso)
            {
                // se for recurso e estrutura ja tem aquele recurso, faz contabilização
                i.quantidade += Item.quantidade;
                i.slotInventarioUI.textQtd.text = i.quantidade.ToString();
                if (i.quantidade == 0)
                {
                    Destroy(i.slotInventarioUI.gameObject);
                    estrutura.listaItens.Remove(i);
                }

                // apaga item player
                Destroy(Item.slotInventarioUI.gameObject);

                Destroy(Item.gameObject);
                listaItens.Remove(Item);
                contabilizou = true;
                break;
            }
        }

        if (contabilizou)
        {
            UIMostraTarefas(); // atualizar UIMostraTarefa
            return;
        }

        // instanciar item na estrutura
        Recurso recurso = Item.GetComponent<Recurso>();

        SlotInventarioUI slotUi = Item.slotInventarioUI; // salvar slot UI

        Item.slotInventarioUI.transform.SetParent(contentEstrutura); // setar parent do btn da UI do Content da estrutura

        Item.slotInventarioUI = slotUi; // recolocar slot UI
        Item.slotInventarioUI.btnUIEstrutura = true;

        recurso.transform.SetParent(estrutura.transfInventario); // setar parent do recurso para o novo inventario

        listaItens.Remove(Item); // retira o recurso do inventario player
        estrutura.listaItens.Add(Item); // adiciona o rescurso no inventario da estrutura

        UIMostraTarefas(); // atualizar UIMostraTarefa
    }
    public void TransferirRecurso_Estrutura_p_Player(Item item)
    {
        AdicionarItemInventarioPlayer(item, item.quantidade);

        Item itemRemover = estrutura.listaItens.Find((Item a) => { return a.itemName == item.itemName; });

        if (itemRemover.slotInventarioUI != null) // se ta aberto o inventario da estrutura, matar btnUI
        {
            Destroy(itemRemover.slotInventarioUI.gameObject);
        }

        // destroi da lista da estrutura
        Destroy(itemRemover.gameObject);
        estrutura.listaItens.Remove(itemRemover);

        UIMostraTarefas(); // atualizar UIMostraTarefa

    }

    private void AbrirInventarioEstrutura()
    {
        // abrir e fechar UI Inventario da estrutura
        if (estrutura != null)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                if (estrutura.abrirInventario == true)
                {
                    // fecha inventario da estrutura
                    estrutura.abrirInventario = false;
                    abrirInventarioPlayer = false;
                    UIInventario.SetActive(abrirInventarioPlayer);

                    ApagarTodosUIContentEstrutura(); // destruir todos os botoes da UI Estrutura

                    #region ui recursos necessarios
                    DestroiTodosTextRecursosNecessarios();
                    CanvasRecursosNecessarios.SetActive(false);
                    #endregion

                    // itens player
                    DestroiTodosUIContentItensInventarioPlayer(); // destruir todos os itens de UI do Content
                }
                else
                {
                    // padrao carrega os itens Ui e UIestrutura
                    CarregarTodosUIItensPlayer(); // FAZER TODOS OS ITENS DO INVENTARIO DO player APARECER NA UI

                    CarregarTodosUIRecursosEstrutura();

                    estrutura.abrirInventario = true;

                    // to usando a mesma var para abrir inventario do player e da estrutura, pq sao iguais
                    abrirInventarioPlayer = true;

                    TextNomeEstrutura.text = estrutura.nomeEstrutura;
                    transfSpritePerfil.GetComponent<Image>().sprite = estrutura.GetComponent<Item>().sprite;

                    UIInventario.SetActive(abrirInventarioPlayer);

                    #region UI em baixo da UI estrutura(lista de recursos necessarios)

                    // pegar o item que estrutura tem que conter os itens necessarios envolvidos, para listar
                    if (estrutura.GetComponent<DescarregarCarga>() && estrutura.GetComponent<DescarregarCarga>().item != null)
                    {
                        UIMostraTarefas();

                        textNomeItemAReparar.text = estrutura.GetComponent<DescarregarCarga>().item.itemName;
                        valueBarraProgressoReparo = estrutura.GetComponent<DescarregarCarga>().item.porcentagemReparo;

                        CanvasRecursosNecessarios.SetActive(true); // mostrar UI 
                    }


                    #endregion

                }
            }

            UIInventarioEstrutura.SetActive(estrutura.abrirInventario);
        }
    }
    private void ApagarTodosUIContentEstrutura()
    {
        for (int i = 0; i < contentEstrutura.childCount; i++)
        {
            Destroy(contentEstrutura.GetChild(i).gameObject);
        }
    }

    private void CarregarTodosUIRecursosEstrutura()
    {
        ApagarTodosUIContentEstrutura(); // slots que ficaram de quando fechou com Esc ou o botao

        for (int i = 0; i < estrutura.listaItens.Count; i++)
        {
            GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentEstrutura);


            slot.GetComponent<SlotInventarioUI>().item = estrutura.listaItens[i];
            slot.GetComponent<SlotInventarioUI>().item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();

            slot.GetComponent<SlotInventarioUI>().textQtd.text = estrutura.listaItens[i].quantidade.ToString();
            slot.GetComponent<SlotInventarioUI>().image.sprite = estrutura.listaItens[i].sprite;
            slot.GetComponent<SlotInventarioUI>().inventario = transform.GetComponent<Inventario>();
            slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;

        }
    }
    ////
    private void CarregarTodosUIItensPlayer()
    {
        DestroiTodosUIContentItensInventarioPlayer();

        for (int i = 0; i < listaItens.Count; i++)
        {
            GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);

            //todos items são filhos do mesmo content
            slot.GetComponent<SlotInventarioUI>().item = listaItens[i];
            slot.GetComponent<SlotInventarioUI>().item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();

            slot.GetComponent<SlotInventarioUI>().textQtd.text = listaItens[i].quantidade.ToString();
            slot.GetComponent<SlotInventarioUI>().image.sprite = listaItens[i].sprite;
            slot.GetComponent<SlotInventarioUI>().inventario = transform.GetComponent<Inventario>();
            slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = false;
        }
    }


    private void TransfereRecursosBotaoT()
    {
        // toda tecla 'T' Player add recursos.
        // se tiver com o inventario da estrutura aberto e o die para Player.

        if (estrutura != null && estrutura.abrirInventario)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (slotSelecionado != null) // se T nos recursos y Player -> no botao de algum recurso do inventario-Player
                {
                    Item recurso = contentTransform.GetChild((int)slotSelecionado).GetComponent<SlotInventarioUI>().item;

                    TransferirRecurso_Player_p_Estrutura(recurso);

                    slotSelecionado = null;
                }
                else if (slotSelecionadoEstrutura != null) // se T nos recursos y Estrutura -> no botao de algum recurso do inventario-Estrutura
                {
                    Item recurso = contentEstrutura.GetChild((int)slotSelecionadoEstrutura).GetComponent<SlotInventarioUI>().item;

                    TransferirRecurso_Estrutura_p_Player(recurso);

                    slotSelecionadoEstrutura = null;
                }
            }

        }
    }
    public void UIMostraTarefas()
    {
        // sempre atualiza a UI ao add ou remover recurso da estrutura e player
        if (estrutura == null)
        {
            DestroiTodosTextRecursosNecessarios();
            CanvasRecursosNecessarios.SetActive(false);
            return;
        }
        else if (!estrutura.GetComponent<DescarregarCarga>())
            return;

        DestroiTodosTextRecursosNecessarios();

        if (estrutura.GetComponent<DescarregarCarga>().item != null)
        {
            Item itemUI = estrutura.GetComponent<DescarregarCarga>().item;
            if (itemUI.tarefas != null)
            {
                #region REPARO
                if (itemUI.tarefas.tarefaReparo != null && itemUI.tarefas.tarefaReparo.GetComponent<Reparo>().listaRecursosNecessarios != null)
                {
                    List<RecursosNecessariosUI> recursosUi = itemUI.tarefas.tarefaReparo.GetComponent<Reparo>().listaRecursosNecessarios;

                    if (recursosUi.Count > 0)
                    {
                        if (itemUI.tarefas.tarefaReparo.reparado) // instanciar o valor apenas de reparo dado, pq ja foi reparado
                        {
                            InstanciaTextUITarefa($"Reparo R$ {itemUI.tarefas.tarefaReparo.recompensa}", itemUI.tarefas.tarefaReparo.reparado, false, false, false);

                        }
                        else
                        {
                            InstanciaTextUITarefa($"Reparo R$ {itemUI.tarefas.tarefaReparo.recompensa}", itemUI.tarefas.tarefaReparo.reparado, false, true, false);

                        }

                        int contSucesso = 0;

                        // percorrendo recursos necessarios listados na Tarefa
                        for (int i = 0; i < recursosUi.Count; i++)
                        {
                            int qtdContidaRecurso = 0;
                            bool qtdOk = false;

                            // percorrendo Lista de recursos disponiveis na estrutura
                            for (int j = 0; j < estrutura.listaItens.Count; j++)
                            {
                                if (estrutura.listaItens[j].GetComponent<Recurso>() && estrutura.listaItens[j].GetComponent<Recurso>().tipoRecurso == recursosUi[i].tipoRecurso)
                                {
                                    qtdContidaRecurso = estrutura.listaItens[j].quantidade;
                                    qtdOk = qtdContidaRecurso >= recursosUi[i].quantidade; // so fica pronto com a quantidade necessaria
                                    if (qtdOk) contSucesso++;
                                    break;
                                }
                            }

                            bool botarPronto = false;
                            if (contSucesso == recursosUi.Count) botarPronto = true;
                            itemUI.tarefas.tarefaReparo.GetComponent<Reparo>().pronto_p_reparar = botarPronto; // serve para apenas ligar a variavel "pronto_p_reparar", que vai ser usado na func Funcionamento() do script Reparo

                            InstanciaTextUITarefa($"  {recursosUi[i].tipoRecurso}: {qtdContidaRecurso}/{recursosUi[i].quantidade}", qtdOk, true, false, itemUI.tarefas.tarefaReparo.reparado);
                        }
                    }
                    else
                    {
                        InstanciaTextUITarefa($"Reparo R${itemUI.tarefas.tarefaReparo.recompensa}", itemUI.tarefas.tarefaReparo.reparado, false, true, false);
                        itemUI.tarefas.tarefaReparo.GetComponent<Reparo>().pronto_p_reparar = true;
                    }
                }
                #endregion

                #region POLIMENTO

                if (itemUI.tarefas.tarefaPolimento != null)
                {
                    InstanciaTextUITarefa($"Polimento R$ {itemUI.tarefas.tarefaPolimento.recompensa}", itemUI.tarefas.tarefaPolimento.concluido, false, true, false);
                }
                #endregion

                #region PINTURA
                if (itemUI.tarefas.tarefaPintura != null)
                {
                    InstanciaTextUITarefa($"Pintura R$ {itemUI.tarefas.tarefaPintura.recompensa}", itemUI.tarefas.tarefaPintura.concluido, false, true, false);
                }
                #endregion

                itemUI.tarefas.CalculaRecompensaTotal();

                CanvasRecursosNecessarios.SetActive(true); // mostrar UI 
            }
        }
    }

    private void InstanciaTextUITarefa(string tarefa, bool qtdOK, bool isSubItem, bool semCor, bool concluido)
    {
        TextMeshProUGUI textInstanciado = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        textInstanciado.text = $"{" " + tarefa}";
        if (isSubItem == true)
        {
            textInstanciado.fontSize = 20;

            if (concluido == true)
            {
                textInstanciado.color = Color.gray;
                textInstanciado.fontStyle = FontStyles.Strikethrough;

                textInstanciado.fontSize = 20;
                return;
            }
        }
        if (qtdOK == true)
        {
            textInstanciado.color = new Color(0, 1, 0, 1); // verde
        }
        else
        {
            if (semCor)
            {
                textInstanciado.color = new Color(1, 1, 1, 1); // branco
            }
            else
            {
                textInstanciado.color = new Color(1, 0, 0, 1); // vermelho
            }
        }
    }
    private void InstanciaTextUIRecursosNecessarios(string tipoRecurso, int recursoNecessario, int recursoExistente)
    {
        DestroiTodosTextRecursosNecessarios(); // destrói os recursos anteriores para atualizar <- talvez nao seja uma boa maneira

        TextMeshProUGUI textInstanciado = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        textInstanciado.text = $"{tipoRecurso} {recursoExistente}/{recursoNecessario}";

        if (recursoExistente >= recursoNecessario)
        {
            textInstanciado.color = new Color(0, 1, 0, 1); // verde
        }
        else
        {
            textInstanciado.color = new Color(1, 0, 0, 1); // vermelho
        }


    }
    public void DestroiTodosUIContentItensInventarioPlayer()
    {
        if (contentTransform.childCount > 0)
        {
            for (int i = 0; i < contentTransform.childCount; i++)
            {
                Destroy(contentTransform.GetChild(i).gameObject);
            }
        }
    }
    public void DestroiTodosTextRecursosNecessarios()
    {
        if (contentRecursosNecessarios.childCount > 0)
        {
            for (int i = 0; i < contentRecursosNecessarios.childCount; i++)
            {
                Destroy(contentRecursosNecessarios.GetChild(i).gameObject);
            }
        }
    }

    // UI Barra de Progresso do Reparo

    public void DesativaBarraProgresso()
    {
        canvasBarraProgressoIF.gameObject.SetActive(false);
    }
    public void BarraProgressoReparo(Transform target, float value)
    {
        posBarraProgresso = target;
        valueBarraProgressoReparo = value;

        timerUpdatingBarraProgresso = 0; // resetar o timer

        if (estrutura == null)
        {
            canvasBarraProgressoIF.gameObject.SetActive(true);
            return;
        }
        else if (estrutura.abrirInventario == false)
        {
            canvasBarraProgressoIF.gameObject.SetActive(true);
        }

    }

    private void ConfigBarraProgressoReparo()
    {
        if (posBarraProgresso == null)
        {
            canvasBarraProgressoIF.gameObject.SetActive(false);
            return;
        }

        Vector3 posicao = Camera.main.WorldToScreenPoint(posBarraProgresso.position);
        canvasBarraProgressoIF.position = posicao;

        canvasBarraProgressoIF.GetChild(1).GetComponent<Image>().fillAmount = valueBarraProgressoReparo;
        canvasBarraProgressoIA.GetChild(1).GetComponent<Image>().fillAmount = valueBarraProgressoReparo;

        if (timerUpdatingBarraProgresso <= 10) timerUpdatingBarraProgresso += Time.deltaTime; // para n tacar o timer no infinito
        if (timerUpdatingBarraProgresso >= 1f)
        {
            canvasBarraProgressoIF.gameObject.SetActive(false); // apos 1 segundo de nao enviar nada, vai desativar a barra de progresso
        }

    }
    public bool VerificaSeContemRecursoInventarioPlayer(Item item, out int? nDaLista)
    {
        if (listaItens != null)
        {
            if (listaItens.Count > 0) // checar se a lista é 0
            {
                for (int n = 0; n < listaItens.Count; n++)
                {
                    if (listaItens[n].GetComponent<Recurso>())
                    {
                        if (item.GetComponent<Recurso>().tipoRecurso == listaItens[n].GetComponent<Recurso>().tipoRecurso)
                        {
                            nDaLista = n;
                            return true;
                        }
                    }
                }
            }
            nDaLista = null;
            return false;
        }
        nDaLista = null;
        return false;
    }

    public int VerificaPosicaoDoItemNaListaInventarioPlayer(Item item)
    {
        for (int n = 0; n < listaItens.Count; n++)
        {
            if (listaItens[n] == item)
            {
                return n;
            }
        }

        return 0; // nunca vai acontecer
    }

    public bool VerificaSeItemContemEstrutura(Item item)
    {
        if (item.GetComponent<Estrutura>())
            return true;

        return false;
    }

}
