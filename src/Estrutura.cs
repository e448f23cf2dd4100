/*
 * Runs every frame on a placed structure and drives its model, its key prompts and its own item
 * list. MovendoEstrutura swaps the child under slotPrefabEstrutura between prefabFicticio and
 * prefab3D according to movendoEstrutura and instalarEstrutura, and it turns the BoxCollider off
 * or on. The Bancada, Serradeira, Polidora and Pintura handlers each return at once unless
 * tipoEstrutura matches. A matching handler reads the item in DescarregarCarga and the key
 * pressed, then sets a flag on the machine component of child 0. State is shared through the
 * singletons Inventario.inventario, whose estrutura field selects the active structure, and
 * GameController.gameController, which shows the messages and the shared progress canvas.
 * listaItens keeps one merged entry per resource type: additions are counted into it, subtractions
 * reduce it, and an entry that reaches zero is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameController;

public class Estrutura : MonoBehaviour
{
    public string nomeEstrutura;
    public GameController.Estrutura tipoEstrutura;
    public GameObject prefab3D;
    public GameObject prefabFicticio;
    /// <summary>
    /// Resource items added through AdicionarItemInventarioEstrutura merge by tipoRecurso, so each
    /// resource type has at most one entry from that path. Items without a Recurso component get
    /// one entry per addition.
    /// </summary>
    public List<Item> listaItens;
    public Transform transfInventario;
    public Transform slotPrefabEstrutura;
    public bool instalarEstrutura; // para de desenhar a estrutura ficticia e cria o prefab real no mundo 3d
    /// <summary>
    /// While true, MovendoEstrutura shows the placeholder model and keeps the collider off. This
    /// flag is checked before instalarEstrutura, so it takes priority.
    /// </summary>
    public bool movendoEstrutura;
    public bool abrirInventario; // determina quando é para destruir o inventario da estrutura

    /// <summary>
    /// Cached in Start. It is disabled while the structure is being moved or its slot is empty, and
    /// enabled once the real prefab is spawned.
    /// </summary>
    private BoxCollider boxCollider;

    [Header("UI estrutura processos info")]
    private Transform posBarraProgressoEstrutura;
    private float valueBarraProgressoEstrutura;
    private float timerUpdatingBarraProgressoestrutura;

    private void Start()
    {
        boxCollider = GetComponent<BoxCollider>(); // acha o component na area

        // A structure that is neither being installed nor moved starts with its first child model
        // hidden.
        if (!instalarEstrutura && !movendoEstrutura && slotPrefabEstrutura.childCount > 0)
        {
            this.slotPrefabEstrutura.GetChild(0).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        VisualizarInterfaces();
        MovendoEstrutura();
        Bancada();
        Serradeira();
        Polidora();
        Pintura();
    }

    void MovendoEstrutura()
    {
        // True -> mostra os recursos q a estrutura precisa
        // False -> nao mostra os recursos necessarios
        if (movendoEstrutura)
        {
            // verifica se o transform que é pai do prefab esta vaxio
            if (slotPrefabEstrutura.childCount == 0)
            {
                // An empty slot while moving spawns nothing. The placeholder only replaces a child
                // that already exists.
                this.boxCollider.enabled = false;
                return;
            }

            // A child carrying Construcao is left as it is. Any other child is destroyed and
            // replaced by prefabFicticio.
            if (!slotPrefabEstrutura.GetChild(0).gameObject.GetComponent<Construcao>())
            {
               Destroy(this.slotPrefabEstrutura.GetChild(0).gameObject);
               // Destroy takes effect at the end of the frame, so the old child still sits at
               // index 0 for the rest of this frame.
               Instantiate(prefabFicticio, slotPrefabEstrutura);
               this.boxCollider.enabled = false;
               return;
            }
        }
        else
        {
            // When the structure is neither moving nor installing, the current child is kept
            // untouched.
            if (instalarEstrutura == false)
                return;

            if (slotPrefabEstrutura.childCount == 0)
            {
                // An empty slot during install gets the real prefab directly, with no placeholder
                // step.
                Instantiate(prefab3D, slotPrefabEstrutura);
                this.boxCollider.enabled = true;
                return;
            }

            // A child with Construcao is treated as the placeholder and is swapped for prefab3D. A
            // child without Construcao is left in place, so the swap happens once.
            if (slotPrefabEstrutura.GetChild(0).gameObject.GetComponent<Construcao>())
            {
               Destroy(slotPrefabEstrutura.GetChild(0).gameObject);
               GameObject _estrutura = Instantiate(prefab3D, slotPrefabEstrutura);
                // Only a Serradeira machine receives a back reference to this structure here.
                if (_estrutura.GetComponent<Serradeira>())
                    _estrutura.GetComponent<Serradeira>().estrutura = this;

                GetComponent<BoxCollider>().enabled = true;
                return;
            }
        }        
    }

    /// <summary>
    /// While abrirInventario is true, a Serradeira shows the shared progress canvas and a Forja
    /// shows its own interface. When it is false, the shared canvas is hidden only by the structure
    /// that Inventario points to. The Forja interface is hidden by any object carrying a Forja
    /// component, whatever its tipoEstrutura.
    /// </summary>
    void VisualizarInterfaces()
    {
        if (abrirInventario == true)
        {
            if(tipoEstrutura == GameController.Estrutura.Serradeira)
            {
                GameController.gameController.canvasBarraProgressoEstruturaIA.gameObject.SetActive(true);
            }

            if (tipoEstrutura == GameController.Estrutura.Forja)
            {
                transform.GetComponent<Forja>().GOInterfaceForja.SetActive(true);
                return;
            }
        }
        else
        {
            if (Inventario.inventario.estrutura == this) // so a estrutura em frente desliga a barra compartilhada
                GameController.gameController.canvasBarraProgressoEstruturaIA.gameObject.SetActive(false);

            if (transform.GetComponent<Forja>())
            {
                transform.GetComponent<Forja>().GOInterfaceForja.gameObject.SetActive(false);                
            }
        }
    }

    void Bancada()
    {
        // The gate checks the type of Inventario.inventario.estrutura rather than its identity.
        // Any workbench therefore runs this code whenever a workbench is active.
        if (tipoEstrutura == GameController.Estrutura.Bancada)
        {
            if (Inventario.inventario.estrutura == null)
                return;

            if (Inventario.inventario.estrutura.tipoEstrutura == GameController.Estrutura.Bancada)
            {
                DescarregarCarga descarregarCarga = GetComponent<DescarregarCarga>();
                if (descarregarCarga.item == null)
                    return;

                // consertar is true only while the item is broken, pronto_p_reparar is set and R
                // is held. Every other path resets it to false each frame, so the flag works as
                // hold-to-repair.
                if (descarregarCarga.item.GetComponent<Item>().isBroken == true)//verifica se a carga esta quebrada
                {
                    if (descarregarCarga.item.tarefas.tarefaReparo.pronto_p_reparar == true) // verifica se esta pronto para reparar
                    {
                        GameController.gameController.EnviarMensagemRegra("Consertar pressione R");
                        // GetKey is true on every frame the key stays down. The other handlers use
                        // GetKeyDown, which is true for a single frame.
                        if (Input.GetKey(KeyCode.R))
                           slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = true;
                        else
                        slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;
                    }
                    else
                        slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;
                }
                else
                    slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;

            }
        }
    }

    void Serradeira () // processa o status da barra de progresso e se o item tem recursos para poder serrar
    {
       
        if (tipoEstrutura == GameController.Estrutura.Serradeira)
        {
            if (Inventario.inventario.estrutura == null)
                return;            
            // Needs at least one Galho entry in this structure's own list; its quantity is not
            // checked. The sawing flag is set only after the machine reports boolAnimacaoTerminou.
            if (VerificaSeContemRecursoEstrutura(GameController.Recurso.Galho, out int? nLista)) // verifica se contem os recurso
                if (Inventario.inventario.estrutura.tipoEstrutura == GameController.Estrutura.Serradeira) // se esta na serradeira
                if (slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().boolAnimacaoTerminou == true) // verifica a animacao do serrando esta pronta
                {
                    GameController.gameController.EnviarMensagemRegra("Aperte E para cortar material");
                        // GetKeyDown sets ativarSerras once per press. The flag is never cleared
                        // in this method.
                        if (Input.GetKeyDown(KeyCode.E))
                        {
                            slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().ativarSerras = true;
                        }
            }
        }
    }

    void Polidora() // processa o status da barra de progresso e se o item tem recursos para poder serrar
    {   
        if (tipoEstrutura == GameController.Estrutura.Polidora)
        {
            // Unlike Bancada, this checks that the active structure is this object and that an
            // item is loaded. That is why the references through Inventario below point to this
            // same structure.
            if (Inventario.inventario.estrutura != this || GetComponent<DescarregarCarga>().item == null)
                return;

            if(GetComponent<DescarregarCarga>().item.isBroken)
            {
              GameController.gameController.EnviarMensagemRegra("O objeto nao pode estar quebrado para polir");
              return;
            }

            // An unpolished item shows the R prompt. R switches MaquinaPolir.ligar on only if it
            // is off, and never switches it back off. A polished item only gets the E prompt; no
            // key is read here.
            if (GetComponent<DescarregarCarga>().item.isPolished == false)
            {
                GameController.gameController.EnviarMensagemRegra("Aperte R para polir");

                if (Input.GetKeyDown(KeyCode.R))
                {
                    if (Inventario.inventario.estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPolir>().ligar == false)
                        Inventario.inventario.estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPolir>().ligar = true;                    
                }            
            }
            else
            {
                GameController.gameController.EnviarMensagemRegra("Aperte E para pegar");
            }
        }           
    }

    void Pintura()
    {
        if (tipoEstrutura == GameController.Estrutura.Pintura)
        {
            if (Inventario.inventario.estrutura != this || GetComponent<DescarregarCarga>().item == null)
                return;

            if (GetComponent<DescarregarCarga>().item.isBroken)
            {
                GameController.gameController.EnviarMensagemRegra("O objeto nao pode estar quebrado para pintar");
                return;
            }

            // An item that is already painted only gets the pickup prompt, so the machine flag
            // below is never touched for it.
            if (GetComponent<DescarregarCarga>().item.isPainted)
            {
                GameController.gameController.EnviarMensagemRegra("Aperte E para pegar");
                return;
            }

            

            // The prompt follows the machine's isPainted flag, not the item's. Pressing R sets the
            // machine flag, and the prompt then stops.
            if (slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPintar>().isPainted == false)
            {
                GameController.gameController.EnviarMensagemRegra("Aperte R para pintar");
                if (Input.GetKeyDown(KeyCode.R))
                    Inventario.inventario.estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPintar>().isPainted = true;
            }
        }
    }
    public void AdicionarItemInventarioEstrutura(Item item, int qtd)
    {
        // The caller's item has its quantity overwritten before merging. Example: the list holds
        // Galho with 3, and adding a Galho with qtd 2 makes the entry 5 and returns
        // "Contabilizou".
        item.quantidade = qtd;
        int n = ContabilizaOuCriaNovoItemInventarioestrutura(item, out string stringAcao);

        Item itemAux = listaItens[n];

        // When the structure's inventory is closed, the list still changes but no UI is touched. A
        // newly created entry then gets no slot.
        if (this.abrirInventario == true)
        {
            if (stringAcao == "Contabilizou")
            {
                itemAux.slotInventarioUI.textQtd.text = itemAux.quantidade.ToString(); // atualizar o numero na UI
            }
            else
            {
                this.InstanciarbtnUIInventarioEstrutura(itemAux); // criando novo slot UI
            }
        }
    }

    /// <summary>
    /// Returns the index of the entry that was updated or created. The out string reports which of
    /// the two happened. A resource merges into the first entry of the same tipoRecurso. Any other
    /// item, or an unmatched resource, is cloned under transfInventario and appended.
    /// </summary>
    int ContabilizaOuCriaNovoItemInventarioestrutura(Item item, out string stringAcao)
    {
        GameObject novoItem = null;
        stringAcao = "";

        if (item.GetComponent<Recurso>())
        {
            for (int i = 0; i < listaItens.Count; i++)
            {
                if (listaItens[i].GetComponent<Recurso>() && listaItens[i].GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                {
                    listaItens[i].quantidade += item.quantidade;
                    stringAcao = "Contabilizou";
                    return i;
                }
            }

            // criando um novo item no inventario
            novoItem = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(novoItem.GetComponent<Item>());
        }
        else
        {
            // criando um novo item no inventario
            novoItem = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(novoItem.GetComponent<Item>());
        }

        stringAcao = "Criou";
        // The clone was just appended, so this search finds it at Count - 1.
        return VerificaPosicaoDoItemNaListaInventarioEstrutura(novoItem.GetComponent<Item>());
    }

    public int VerificaPosicaoDoItemNaListaInventarioEstrutura(Item item)
    {
        for (int i = 0; i < listaItens.Count; i++)
        {
            if (listaItens[i] == item)
            {
                return i;
            }
        }
        // Returns 0 when the item is not in the list, which looks the same as a match at the first
        // index.
        return 0;
    }

    /// <summary>
    /// Creates a slot under Inventario.contentEstrutura and links it and the item to each other.
    /// btnUIEstrutura marks the slot as belonging to a structure.
    /// </summary>
    void InstanciarbtnUIInventarioEstrutura(Item item)
    {
        // botão inventario

        GameObject btn = Instantiate(GameController.gameController.slotInventarioUIPrefab, Inventario.inventario.contentEstrutura);

        item.slotInventarioUI = btn.GetComponent<SlotInventarioUI>(); // passa o componente slot para dentro do item
        btn.GetComponent<SlotInventarioUI>().item = item; // pega o item para dentro do slot

        btn.GetComponent<SlotInventarioUI>().textQtd.text = item.quantidade.ToString();
        btn.GetComponent<SlotInventarioUI>().image.sprite = item.sprite; // atualiza a imagem do slot com a img do item
        btn.GetComponent<SlotInventarioUI>().inventario = Inventario.inventario;
        btn.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;

        // Both selections are cleared, so no earlier slot stays selected after the list grows.
        Inventario.inventario.slotSelecionadoEstrutura = null;
        Inventario.inventario.slotSelecionado = null;
    }

    /// <summary>
    /// Finds the first entry whose Recurso matches the given type, ignoring its quantity. nDaLista
    /// is null when the list is null, empty or has no match.
    /// </summary>
    public bool VerificaSeContemRecursoEstrutura(GameController.Recurso Recurso, out int? nDaLista) // verificar se o RecursosObjetos existe na lista CSInventario
    {
        if (listaItens != null)
        {
            if (listaItens.Count > 0)
            {
                for (int i = 0; i < listaItens.Count; i++)
                {
                    if (listaItens[i].GetComponent<Recurso>())
                        if (Recurso == listaItens[i].GetComponent<Recurso>().tipoRecurso)
                        {
                            nDaLista = i;
                            return true;
                        }
                }
            }
            nDaLista = null;
            return false;
        }
        else
        {
            nDaLista = null;
            return false;
        }
    }

    // subterai das lista recursosObjetos da listaInventario
    public void SubtraiRecursosEstrutura(List<RecursosNecessariosUI> RecursosObjeto)
    {
        // For each required resource, only the first matching entry is reduced; the break stops
        // the search there. That break is also why removing the entry inside the loop does not
        // skip an index.
        for (int i = 0; i < RecursosObjeto.Count; i++) // percorre a lista CSUI recursos
        {
            for (int j = 0; j < listaItens.Count; j++) // percorre a lista CSInventario
            {
                if (listaItens[j].GetComponent<Recurso>() && RecursosObjeto[i].tipoRecurso == listaItens[j].GetComponent<Recurso>().tipoRecurso) // verifica so os tipos são iguais
                {
                    listaItens[j].quantidade -= RecursosObjeto[i].quantidade; // reduz a quantidade do item no inventario
                    if (listaItens[j].slotInventarioUI != null)
                        listaItens[j].slotInventarioUI.textQtd.text = listaItens[j].quantidade.ToString(); // atualiza o numero na UI  quantity Text
                    // Only an exact zero destroys the slot and the object and removes the entry.
                    // Example: Galho 5 minus a cost of 5 is deleted, while 5 minus 7 stays in the
                    // list as -2.
                    if (listaItens[j].quantidade == 0) // deleta ou destroi o slot
                    {
                        if (listaItens[j].slotInventarioUI != null)
                            Destroy(listaItens[j].slotInventarioUI.gameObject); // destroi o slot do inventario UI

                        Destroy(listaItens[j].gameObject);
                        listaItens.Remove(listaItens[j]); // remove o item do inventario                      
                    }
                    break;
                }
            }
        }
    }

    public void SubtraiRecursosEstrutura(Item item, int qtd)
    {
        for (int j = 0; j < listaItens.Count; j++) // percorre a lista CSInventario
        {
            // The item passed in must carry a Recurso component, because its tipoRecurso is read
            // without a check.
            if (listaItens[j].GetComponent<Recurso>() && item.GetComponent<Recurso>().tipoRecurso == listaItens[j].GetComponent<Recurso>().tipoRecurso) // verifica so os tipos são iguais
            {
                listaItens[j].quantidade -= qtd; // reduz a quantidade do item no inventario
                if (listaItens[j].slotInventarioUI != null)
                    listaItens[j].slotInventarioUI.textQtd.text = listaItens[j].quantidade.ToString(); // atualiza o numero na UI  quantity Text
                if (listaItens[j].quantidade == 0) // deleta ou destroi o slot
                {
                    if (listaItens[j].slotInventarioUI != null)
                        Destroy(listaItens[j].slotInventarioUI.gameObject); // destroi o slot do inventario UI

                    Destroy(listaItens[j].gameObject);
                    listaItens.Remove(listaItens[j]); // remove o item do inventario     
                }
                break;
            }
        }
    }    

    /// <summary>
    /// Returns the index of the first resource entry that is Madeira, Carvao or Gas. nLista is 0 on
    /// failure as well, so only the return value tells success apart from a match at the first
    /// index.
    /// </summary>
    public bool VerificaContemCombustivelInventarioEstrutura(out int nLista)
    {
        if (transform.GetComponent<Estrutura>().listaItens == null)
        {
            nLista = 0;
            return false;
        }

        for (int i = 0; i < transform.GetComponent<Estrutura>().listaItens.Count; i++)
        {
            if (transform.GetComponent<Estrutura>().listaItens[i].GetComponent<Recurso>())
            {
                GameController.Recurso recurso = transform.GetComponent<Estrutura>().listaItens[i].GetComponent<Recurso>().tipoRecurso;

                switch (recurso)
                {
                    case GameController.Recurso.Madeira:
                        nLista = i;
                        return true;
                    case GameController.Recurso.Carvao:
                        nLista = i;
                        return true;
                    case GameController.Recurso.Gas:
                        nLista = i;
                        return true;
                }
            }
        }

        nLista = 0;
        return false;
    }
}
