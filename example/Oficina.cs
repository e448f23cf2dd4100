/*
 * Builds the whole Oficina scene in code; Construir is the function registered for that scene. It
 * creates an inactive Prefabs root for every template, then the floor, the GameController, audio,
 * the player and the camera, then resources, UI, clients, shop, stations and world. The static
 * fields pass state between these steps, so their order matters: recursos has to be filled before
 * anything looks a resource up, and the canvas and inventory have to exist before the UI and shop
 * wiring reach them. The helpers at the end create plain objects and UI placed in screen space,
 * text, buttons with persistent listeners, blank sprites, materials and animation clips, and set
 * private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rec = GameController.Recurso;

// A cena "Oficina" montada em codigo: o que a cena do Unity e os seus prefabs guardariam.
// Os prefabs ficam debaixo de um objeto inativo; a UI fica num canvas em coordenadas de tela.
public static partial class Oficina
{
    /// <summary>
    /// Layer given to the player object.
    /// </summary>
    public const int CamadaPlayer = 8;

    /// <summary>
    /// Root for templates. Since it is inactive, every object built under it stays inactive, while
    /// copies placed under an active parent are active.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Root of the screen-space UI. It is set in ConstruirUI and stays null until then.
    /// </summary>
    static Transform canvas;
    static GameController gc;
    static Player player;
    static Inventario inventario;
    /// <summary>
    /// Resource type mapped to its template Item. NovoRecurso fills it, and ConstruirRecursos adds
    /// cement. Coletavel, AdicionarAoInventario, the shop and the world read it.
    /// </summary>
    static Dictionary<Rec, Item> recursos;

    public static void Construir()
    {
        prefabs = Novo("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);
        // A new dictionary on every build, so a rebuilt scene keeps no templates from the previous
        // one.
        recursos = new Dictionary<Rec, Item>();

        var chao = Novo("Chao", null, Vector3.zero).AddComponent<BoxCollider>();
        // Center -0.5 and height 1 put the top face of this 200 by 200 box at y = 0.
        chao.center = new Vector3(0, -0.5f, 0);
        chao.size = new Vector3(200, 1, 200);

        gc = Novo("GameController", null, Vector3.zero).AddComponent<GameController>();
        Novo("AudioController", null, Vector3.zero).AddComponent<AudioController>();
        // The player has to exist before the camera, which targets it, and before resources are
        // copied into its inventory.
        ConstruirPlayer();

        var camera = Novo("MainCamera", null, new Vector3(0, 10, -20));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<TopDownCamera>().target = player.transform;

        // Resources come before UI, clients and shop because those read recursos. Stations come
        // after the shop because ConstruirLoja creates listaItensCompra and ConstruirEstacoes
        // appends the bench to it.
        ConstruirRecursos();
        ConstruirUI();
        ConstruirClientes();
        ConstruirLoja();

        ConstruirEstacoes();
        ConstruirMundo();
    }

    /// <summary>
    /// The bodies are in Oficina.Estacoes and Oficina.Mundo.
    /// </summary>
    static partial void ConstruirEstacoes();
    static partial void ConstruirMundo();

    //--------------------------------------------------------------------------------- player
    static void ConstruirPlayer()
    {
        var go = Novo("Player", null, Vector3.zero);
        go.tag = "Player";
        go.layer = CamadaPlayer;
        player = go.AddComponent<Player>();
        inventario = go.AddComponent<Inventario>();
        go.AddComponent<Rigidbody>();
        var capsula = go.AddComponent<CapsuleCollider>();
        // The capsule is centered 1 unit up with radius 0.3; walking speed is 4.
        capsula.center = new Vector3(0, 1, 0);
        capsula.radius = 0.3f;
        player.speed = 4;

        var modelo = Novo("Modelo", go.transform, Vector3.zero);
        player.animator = modelo.AddComponent<Animator>();
        // EventosAnimacao is on the same object as the Animator, which is where the clip events
        // below are delivered.
        modelo.AddComponent<EventosAnimacao>();
        // o golpe de machado/marreta: o dano no farmavel e a ferramenta sai da mao
        player.animator.AddClip("hit machado/marreta", Clipe(0.6f, (0.3f, "AddHitFarm", 0.25f), (0.55f, "RemoverArmaMaoPlayer", 0)));
        // entrar no veiculo: senta no assento e liga o motor
        player.animator.AddClip("entrarVeiculo", Clipe(1f, (0.5f, "EntrarVeiculo", 0), (0.8f, "SomMotor", 0)));

        // The hand sits under the model. The item anchors are on the player root, 1 up and 0.4
        // forward. The raycast origin is 0.35 forward, and the point for carrying a structure is 1
        // forward.
        player.transfMaoDireita = Novo("MaoDireita", modelo.transform, new Vector3(0.3f, 1, 0.2f)).transform;
        Novo("Mao", player.transfMaoDireita, Vector3.zero);
        player.transfItemNaMao = Novo("ItemNaMao", go.transform, new Vector3(0, 1, 0.4f)).transform;
        player.itemPrefab3D = Novo("ItemPrefab3D", go.transform, new Vector3(0, 1, 0.4f)).transform;
        player.moverEstrutura = Novo("MoverEstrutura", go.transform, new Vector3(0, 1, 1)).transform;
        player.ponto1RayCast = Novo("Ponto1RayCast", go.transform, new Vector3(0, 1, 0.35f)).transform;

        // Inventory items are parented under an inactive holder, so they exist without being
        // shown.
        var itens = Novo("ItensInventario", go.transform, Vector3.zero);
        itens.SetActive(false);
        inventario.transfInventario = itens.transform;
        inventario.listaItens = new List<Item>();
    }

    //--------------------------------------------------------------------------------- recursos e itens
    static void ConstruirRecursos()
    {
        // Besides building the template, NovoRecurso registers it in recursos; the last argument
        // is the purchase price, for example 5 for Madeira.
        gc.GOItemMadeira = NovoRecurso(Rec.Madeira, "Madeira", 5).gameObject;
        NovoRecurso(Rec.Galho, "Galho", 2);
        NovoRecurso(Rec.MadeiraBruta, "Madeira bruta", 4);
        NovoRecurso(Rec.MetalBruto, "Metal bruto", 8);
        NovoRecurso(Rec.CobreBruto, "Cobre bruto", 6);
        gc.GOItemMetalRefinado = NovoRecurso(Rec.MetalRefinado, "Metal refinado", 20).gameObject;
        gc.GOItemCobreRefinado = NovoRecurso(Rec.CobreRefinado, "Cobre refinado", 15).gameObject;

        // cimento e galho no chao: o ItemColetavel na raiz e o Item como filho 0
        gc.PrefabCimento = Coletavel("Cimento", Rec.Cimento, 10, prefabs, Vector3.zero).gameObject;
        // Coletavel builds its Item as the first child, so child 0 of this prefab is the cement
        // Item, and it becomes the registered cement template.
        recursos[Rec.Cimento] = gc.PrefabCimento.transform.GetChild(0).GetComponent<Item>();
        gc.PrefabGalho = Coletavel("Galhos", Rec.Galho, 2, prefabs, Vector3.zero).gameObject;
        // The wood prefab is the same object as the wood resource template.
        gc.PrefabMadeira = gc.GOItemMadeira;

        gc.GOItemMarreta = Ferramenta("Marreta").gameObject;
        gc.GOItemMachado = Ferramenta("Machado").gameObject;
        gc.GOItemPicareta = Ferramenta("Picareta").gameObject;

        gc.spriteTeste = Figura("Teste");
        gc.mouseButtonEsquerdo = Figura("MouseEsquerdo");
        gc.mouseButtondireito = Figura("MouseDireito");
        gc.mouseButtonMeio = Figura("MouseMeio");

        // o player comeca com um pouco de madeira e galhos
        AdicionarAoInventario(Rec.Madeira, 3);
        AdicionarAoInventario(Rec.Galho, 2);
    }

    static Item NovoRecurso(Rec tipo, string nome, int preco)
    {
        var item = NovoItem(nome, prefabs, preco);
        // Each template holds a quantity of 1 and a Recurso naming its type. Registering a type
        // again replaces the earlier template in recursos.
        item.quantidade = 1;
        item.gameObject.AddComponent<Recurso>().tipoRecurso = tipo;
        recursos[tipo] = item;
        return item;
    }

    static ItemColetavel Coletavel(string nome, Rec tipo, int quantidade, Transform pai, Vector3 pos)
    {
        var coletavel = Novo(nome, pai, pos).AddComponent<ItemColetavel>();
        // If the type is registered, the item takes the template's name, so Galhos shows as Galho;
        // otherwise it uses the collectible's own name. The price is 10 whatever the resource.
        var item = NovoItem(recursos.TryGetValue(tipo, out var r) ? r.itemName : nome, coletavel.transform, 10);
        item.quantidade = quantidade;
        item.gameObject.AddComponent<Recurso>().tipoRecurso = tipo;
        // The model is created after the Item, which keeps the Item as child 0.
        Modelo("Modelo", coletavel.transform, Material(nome, new Color(0.6f, 0.6f, 0.6f)));
        coletavel.item = item;
        return coletavel;
    }

    static Item Ferramenta(string nome)
    {
        var item = NovoItem(nome, prefabs, 0);
        item.prefab3dNormal = Modelo(nome + "Modelo", prefabs, Material(nome, Color.gray));
        return item;
    }

    static void AdicionarAoInventario(Rec tipo, int quantidade)
    {
        // The template is cloned under the hidden inventory holder, and the rename drops the
        // "(Clone)" suffix so the copy carries the template's name.
        var item = UnityEngine.Object.Instantiate(recursos[tipo], inventario.transfInventario);
        item.name = recursos[tipo].name;
        item.quantidade = quantidade;
        inventario.listaItens.Add(item);
    }

    //--------------------------------------------------------------------------------- UI
    static void ConstruirUI()
    {
        // Centered at (960, 540) and sized 1920 by 1080, so the UI positions below run from 0 to
        // 1920 across and 0 to 1080 up.
        canvas = NovoUI("Canvas", null, 960, 540).transform;
        ((RectTransform)canvas).sizeDelta = new Vector2(1920, 1080);
        gc.CanvasUI = canvas;

        gc.textCarteiraPlayer = Texto("Carteira", canvas, 100, 1040);
        // The wallet starts at 200.
        gc.CarteiraPlayer = 200;
        Definir(gc, "textMensagemRegra", Texto("MensagemRegra", canvas, 960, 200).gameObject);
        Definir(gc, "textMensagemMoverEstrutura", Texto("MensagemMover", canvas, 960, 160).gameObject);

        // The event message is a template under prefabs, not a child of the canvas.
        var evento = Texto("MensagemEvento", prefabs, 960, 540);
        evento.gameObject.AddComponent<MensagemEvento>();
        Definir(gc, "textMensagemEvento", evento.gameObject);

        // mensagem com imagem: nome, acao e a tecla ou o botao do mouse
        var imagem = NovoUI("MensagemImagem", canvas, 960, 600);
        imagem.AddComponent<Image>();
        Definir(gc, "imagemMensagemRegra", imagem);
        Definir(gc, "imagemMensagemRegraNomeGameObject", TextoTMP("Nome", imagem.transform));
        Definir(gc, "imagemStringMensagemRegra", TextoTMP("Acao", imagem.transform));
        var letra = Imagem("Letra", imagem.transform);
        TextoTMP("Texto", letra.transform);
        // The key hint is the Letra image together with its text child.
        Definir(gc, "imagemStringMensagemRegraLetra_A_Pressionar", letra.gameObject);
        Definir(gc, "imagemStringMensagemRegraMouse_A_pressionar", Imagem("Mouse", imagem.transform));

        var estrutura = NovoUI("MensagemEstrutura", canvas, 960, 640);
        Definir(gc, "GOMensagemRegraEstrutura", estrutura);
        // Each child is named after its field minus the leading "text": textLetraAcao1 becomes
        // LetraAcao1.
        foreach (var campo in new[] { "textNomeEstrutura", "textLetraAcao1", "textLetraAcao2", "textMensagemAcao1", "textMensagemAcao2" })
            Definir(gc, campo, TextoTMP(campo.Substring(4), estrutura.transform));

        var fala = TextoTMP("FalaNPC", canvas);
        // Speech text and angry face both start hidden.
        fala.gameObject.SetActive(false);
        Definir(gc, "canvasFalaNPC", fala.transform);
        var bravo = Imagem("CaraBravo", canvas);
        TextoTMP("Rosto", bravo.transform, ">:(");
        bravo.gameObject.SetActive(false);
        Definir(gc, "canvasCaraBravo", bravo.transform);

        // barras de progresso: o preenchimento e o filho 1
        var barra = BarraProgresso("BarraProgresso");
        // Both bars use the same helper; the second is also passed to the GameController.
        Definir(inventario, "canvasBarraProgressoIF", barra);
        var barraEstrutura = BarraProgresso("BarraProgressoEstrutura");
        Definir(inventario, "canvasBarraProgressoIA", barraEstrutura);
        gc.canvasBarraProgressoEstruturaIA = barraEstrutura;

        ConstruirInventarioUI();
        ConstruirHotbar();
    }

    static RectTransform BarraProgresso(string nome)
    {
        // Background first, then fill, so the fill is child 1 and starts empty; the bar starts
        // hidden.
        var barra = NovoUI(nome, canvas, 960, 700);
        Imagem("Fundo", barra.transform);
        Imagem("Preenchimento", barra.transform).fillAmount = 0;
        barra.SetActive(false);
        return (RectTransform)barra.transform;
    }

    static void ConstruirInventarioUI()
    {
        // o slot do inventario: clicar ou passar o mouse seleciona
        var slot = NovoUI("SlotInventario", prefabs, 0, 0);
        // The slot is a template under prefabs, and clicking it calls slotSelec.
        var slotUI = slot.AddComponent<SlotInventarioUI>();
        slotUI.image = Imagem("Imagem", slot.transform);
        slotUI.textQtd = TextoTMP("Qtd", slot.transform);
        slot.AddComponent<Button>().onClick.AddPersistentListener(slotUI, nameof(SlotInventarioUI.slotSelec));
        gc.slotInventarioUIPrefab = slot;

        // The player inventory panel is on the right at x 1500; the structure panel, created
        // below, is on the left at x 500.
        var painel = NovoUI("Inventario", canvas, 1500, 540);
        inventario.UIInventario = painel;
        TextoTMP("Titulo", painel.transform, "Inventario");
        inventario.contentTransform = NovoUI("Content", painel.transform, 1500, 500).transform;
        BotaoInventario("Fechar", painel.transform, nameof(btnInventario.FecharInventarioPlayer));
        BotaoInventario("ParaEstrutura", painel.transform, nameof(btnInventario.TransfereRecurso_p_Estrutura));

        var painelEstrutura = NovoUI("InventarioEstrutura", canvas, 500, 540);
        inventario.UIInventarioEstrutura = painelEstrutura;
        inventario.TextNomeEstrutura = TextoTMP("Nome", painelEstrutura.transform);
        inventario.transfSpritePerfil = Imagem("Perfil", painelEstrutura.transform).transform;
        inventario.contentEstrutura = NovoUI("Content", painelEstrutura.transform, 500, 500).transform;
        BotaoInventario("ParaPlayer", painelEstrutura.transform, nameof(btnInventario.TransfereRecurso_p_Player));
        BotaoInventario("Fechar", painelEstrutura.transform, nameof(btnInventario.FecharInventarioEstrutura));
        painelEstrutura.SetActive(false);

        // a lista de tarefas do item na mesa da estrutura
        var tarefas = NovoUI("RecursosNecessarios", canvas, 500, 200);
        inventario.CanvasRecursosNecessarios = tarefas;
        inventario.textNomeItemAReparar = TextoTMP("NomeItem", tarefas.transform);
        inventario.contentRecursosNecessarios = NovoUI("Content", tarefas.transform, 500, 150).transform;
        inventario.textRecompensaTotal = TextoTMP("Recompensa", tarefas.transform);
        // The text for a task line is a template under prefabs.
        inventario.textRecursosNecessarios = TextoTMP("TextoTarefa", prefabs);
        tarefas.SetActive(false);

        // menu do botao direito: Posicionar e Descartar
        var menu = NovoUI("MenuBotaoDireito", canvas, 1500, 400);
        var menuBotao = menu.AddComponent<MenuBotaoDireito>();
        // The Posicionar button is stored on the menu; Descartar is only wired.
        menuBotao.btnPosicionar = Botao("Posicionar", menu.transform, menuBotao, nameof(MenuBotaoDireito.BtnPosicionar), "Posicionar");
        Botao("Descartar", menu.transform, menuBotao, nameof(MenuBotaoDireito.BtnDescartar), "Descartar");
        gc.canvasMenuBotaoDireito = (RectTransform)menu.transform;
    }

    static Button BotaoInventario(string nome, Transform pai, string metodo)
    {
        // The button gets no direct target. A btnInventario added to the button itself becomes the
        // click listener, and the button name doubles as its label.
        var b = Botao(nome, pai, null, null, nome);
        var acao = b.gameObject.AddComponent<btnInventario>();
        acao.inventario = inventario;
        b.onClick.AddPersistentListener(acao, metodo);
        return b;
    }

    static void ConstruirHotbar()
    {
        var hotbar = NovoUI("Hotbar", canvas, 960, 60).transform;
        gc.HotBarParent = hotbar;
        for (int i = 0; i < 3; i++)
        {
            // Slots at x 860, 960 and 1060, so the middle one is centered on the screen.
            var slot = NovoUI("Slot" + (i + 1), hotbar, 860 + 100 * i, 60);
            var h = slot.AddComponent<HotbarUI>();
            h.imageBackground = Imagem("Fundo", slot.transform);
            h.button = Botao("Botao", slot.transform, null, null);
            h.textNumeracao = TextoTMP("Numero", slot.transform);
            h.transfSlotItem = NovoUI("Item", slot.transform, 0, 0).transform;
            h.selectedColor = new Color(1, 0.8f, 0.2f, 1);
            h.normalColor = new Color(0.2f, 0.2f, 0.2f, 1);
        }
        // as tres ferramentas, uma por slot: marreta, machado e picareta
        var ferramentas = new[] { gc.GOItemMarreta, gc.GOItemMachado, gc.GOItemPicareta };
        // Tool i goes into the item holder of slot i. This relies on the slots being Hotbar's
        // first three children and on ConstruirRecursos having set the tool templates.
        for (int i = 0; i < ferramentas.Length; i++)
            UnityEngine.Object.Instantiate(ferramentas[i], hotbar.GetChild(i).GetComponent<HotbarUI>().transfSlotItem).name = ferramentas[i].name;
    }

    //--------------------------------------------------------------------------------- clientes
    static void ConstruirClientes()
    {
        var rotas = Novo("Rotas", null, Vector3.zero).transform;
        // One route with three points along z = 6, from x -14 to -5.
        var rota = Novo("Rota0", rotas, Vector3.zero).transform;
        Novo("P0", rota, new Vector3(-14, 0, 6));
        Novo("P1", rota, new Vector3(-9, 0, 6));
        Novo("P2", rota, new Vector3(-5, 0, 6));
        gc.RotasCliente = new List<Transform> { rota };

        // A single client template under prefabs fills both client fields; its private waiting
        // time is 30.
        var cliente = NPC("Cliente", prefabs, Vector3.zero, GameController.tipoNPC.Cliente);
        Definir(cliente, "timeAguardar", 30f);
        gc.cliente1 = cliente.gameObject;
        gc.cliente2 = cliente.gameObject;
        gc.instanciarClientes = true;
        // Spawning is on, with an interval of 25.
        gc.intervaloInstancCliente = 25;

        // Each tuple is (resource, quantity, cost).
        gc.listaItemCliente = new List<Item>
        {
            ItemCliente("Cadeira", new Color(0.55f, 0.35f, 0.2f), (Rec.Madeira, 2, 10), (Rec.MetalRefinado, 1, 20)),
            ItemCliente("Bicicleta", new Color(0.8f, 0.1f, 0.1f), (Rec.Madeira, 1, 5), (Rec.CobreRefinado, 2, 30)),
        };
    }

    // NPC: modelo (filho 0) com Animator e as maos, texto (filho 1), colisor tag NPC (filho 2) e o balao de fala
    static NPCController NPC(string nome, Transform pai, Vector3 pos, GameController.tipoNPC tipo)
    {
        // Children are created in the order Modelo, Texto, Colisor, Fala, which fixes their
        // indices.
        var npc = Novo(nome, pai, pos).AddComponent<NPCController>();
        npc.tipoNPC = tipo;
        var modelo = Novo("Modelo", npc.transform, Vector3.zero);
        modelo.AddComponent<Animator>();
        npc.slotItemMao = Novo("Mao", modelo.transform, new Vector3(0, 1, 0.4f)).transform;
        npc.slotItemPrefab3D = Novo("ItemPrefab3D", modelo.transform, new Vector3(0, 1, 0.4f)).transform;
        var texto = Novo("Texto", npc.transform, new Vector3(0, 2.6f, 0));
        // The label turns to face the camera through OlhePCamera and starts hidden.
        texto.AddComponent<TextMeshPro>();
        texto.AddComponent<OlhePCamera>();
        texto.SetActive(false);
        var colisor = Novo("Colisor", npc.transform, Vector3.zero);
        colisor.tag = "NPC";
        var caixa = colisor.AddComponent<BoxCollider>();
        // The collider box is 0.6 wide and runs from the ground up to y = 2.
        caixa.center = new Vector3(0, 1, 0);
        caixa.size = new Vector3(0.6f, 2, 0.6f);
        npc.transfEmoteFala = Novo("Fala", npc.transform, new Vector3(0, 2.5f, 0)).transform;
        npc.falasDeAtendimento = new List<string>();
        return npc;
    }

    // Item quebrado de cliente: material, modelos normal e quebrado, e as tarefas (reparo com os recursos, polimento, pintura)
    static Item ItemCliente(string nome, Color cor, params (Rec tipo, int quantidade, int custo)[] necessarios)
    {
        var item = NovoItem(nome, prefabs, 0);
        var material = Material(nome, cor);
        // The item object has its own renderer, and the normal and broken models share the same
        // material.
        item.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
        item.prefab3dNormal = Modelo(nome + "Normal", prefabs, material);
        item.prefab3dBroken = Modelo(nome + "Quebrada", prefabs, material);
        item.isBroken = true;
        item.descricao = nome + " quebrada";

        item.tarefas = item.gameObject.AddComponent<Tarefas>();
        var reparo = item.gameObject.AddComponent<Reparo>();
        // Minimum cost 20 and a gain ratio of 0.5.
        reparo.custoMinimo = 20;
        reparo.porcentagemGanho = 0.5f;
        reparo.listaRecursosNecessarios = new List<RecursosNecessariosUI>();
        // One RecursosNecessariosUI per tuple, added to the item and listed in the given order;
        // Cadeira needs 2 Madeira at cost 10 and 1 MetalRefinado at cost 20.
        foreach (var n in necessarios)
        {
            var r = item.gameObject.AddComponent<RecursosNecessariosUI>();
            r.tipoRecurso = n.tipo;
            r.quantidade = n.quantidade;
            r.custoCompra = n.custo;
            reparo.listaRecursosNecessarios.Add(r);
        }
        item.tarefas.tarefaReparo = reparo;
        item.tarefas.tarefaPolimento = item.gameObject.AddComponent<Polimento>();
        // Polishing rewards 15 and painting 25.
        item.tarefas.tarefaPolimento.recompensa = 15;
        item.tarefas.tarefaPintura = item.gameObject.AddComponent<Pintura>();
        item.tarefas.tarefaPintura.recompensa = 25;
        return item;
    }

    //--------------------------------------------------------------------------------- loja
    static void ConstruirLoja()
    {
        // The shopkeeper is placed at the scene root, so unlike the client template it is active.
        var lojista = NPC("Lojista", null, new Vector3(12, 0, 12), GameController.tipoNPC.Lojista);
        lojista.falasDeAtendimento = new List<string> { "Bom dia! Da uma olhada na loja.", "Tenho de tudo um pouco!" };

        var loja = NovoUI("Loja", canvas, 960, 540);
        gc.UILojaTiozao = loja;
        TextoTMP("Titulo", loja.transform, "Loja do Tiozao");
        gc.contentLojaTiozao = NovoUI("Content", loja.transform, 960, 540).transform;
        BotaoInventario("Fechar", loja.transform, nameof(btnInventario.FecharUILojatiozao));
        loja.SetActive(false);

        // entrada da loja: nome, preco e imagem no filho 0; quantidade, comprar, + e -
        var entrada = NovoUI("ItemLoja", prefabs, 0, 0);
        var btn = entrada.AddComponent<BtnItemLoja>();
        var info = NovoUI("Info", entrada.transform, 0, 0).transform;
        TextoTMP("Nome", info);
        TextoTMP("Preco", info);
        Imagem("Imagem", info);
        btn.slotItem = NovoUI("SlotItem", entrada.transform, 0, 0).transform;
        btn.slotItem.gameObject.SetActive(false);
        btn.quantidade = 1;
        // Quantity starts at 1 with a limit of 99. The field shows the same 1 and sends finished
        // edits to valorDigitado.
        btn.quantidadeLimite = 99;
        btn.inputField = NovoUI("Quantidade", entrada.transform, 0, 0).AddComponent<TMP_InputField>();
        btn.inputField.text = "1";
        btn.inputField.onEndEdit.AddPersistentListener(btn, nameof(BtnItemLoja.valorDigitado));
        Botao("Comprar", entrada.transform, btn, nameof(BtnItemLoja.Comprar), "Comprar");
        Botao("Mais", entrada.transform, btn, nameof(BtnItemLoja.AumentarQtd), "+");
        Botao("Menos", entrada.transform, btn, nameof(BtnItemLoja.DiminuirQtd), "-");
        gc.btnItemLojaPrefab = entrada;

        gc.listaItensCompra = new List<GameObject>();
        // The list holds the seven template objects themselves, in this order.
        foreach (var r in new[] { Rec.Madeira, Rec.Galho, Rec.Cimento, Rec.MetalBruto, Rec.CobreBruto, Rec.MetalRefinado, Rec.CobreRefinado })
            gc.listaItensCompra.Add(recursos[r].gameObject);
    }

    //--------------------------------------------------------------------------------- ajudantes
    static GameObject Novo(string nome, Transform pai, Vector3 posicaoLocal, params Type[] tipos)
    {
        var go = new GameObject(nome, tipos);
        // Passing false to SetParent keeps local values, so posicaoLocal is relative to the
        // parent, or to the world when there is none. The given component types are added at
        // creation.
        if (pai != null) go.transform.SetParent(pai, false);
        go.transform.localPosition = posicaoLocal;
        return go;
    }

    static GameObject NovoUI(string nome, Transform pai, float x, float y)
    {
        var go = Novo(nome, pai, Vector3.zero, typeof(RectTransform));
        // The world position is set after parenting, so x and y are absolute screen coordinates
        // rather than offsets from the parent.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static TextMeshProUGUI TextoTMP(string nome, Transform pai, string texto = "")
    {
        // Text, images and buttons are placed at the parent's world position, so each one sits on
        // its parent.
        var t = NovoUI(nome, pai, pai.position.x, pai.position.y).AddComponent<TextMeshProUGUI>();
        t.text = texto;
        return t;
    }

    static Text Texto(string nome, Transform pai, float x, float y) => NovoUI(nome, pai, x, y).AddComponent<Text>();

    static Image Imagem(string nome, Transform pai) => NovoUI(nome, pai, pai.position.x, pai.position.y).AddComponent<Image>();

    static Button Botao(string nome, Transform pai, UnityEngine.Object alvo, string metodo, string rotulo = null)
    {
        var go = NovoUI(nome, pai, pai.position.x, pai.position.y);
        var b = go.AddComponent<Button>();
        b.image = go.AddComponent<Image>();
        // A listener is added only when a target is given; callers that pass none wire their own.
        if (alvo != null) b.onClick.AddPersistentListener(alvo, metodo);
        if (rotulo != null) TextoTMP("Texto", go.transform, rotulo);
        return b;
    }

    // Campos [SerializeField] privados, que o inspetor do editor preencheria.
    static void Definir(object alvo, string campo, object valor) =>
        alvo.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(alvo, valor);

    // Arte que falta: figuras e materiais em branco.
    static Sprite Figura(string nome)
    {
        // Each call makes a 1 by 1 texture and a sprite covering it, named so the dumps can
        // identify it.
        var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        s.name = nome;
        return s;
    }

    static Material Material(string nome, Color cor)
    {
        // The shader is found by name, and the colour is set on the new material.
        var m = new Material(Shader.Find("Universal Render Pipeline/Lit")) { name = nome };
        m.color = cor;
        return m;
    }

    static GameObject Modelo(string nome, Transform pai, Material material)
    {
        var go = Novo(nome, pai, Vector3.zero);
        // Only a renderer and its shared material are added, with no mesh.
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return go;
    }

    static Item NovoItem(string nome, Transform pai, int preco)
    {
        var item = Novo(nome, pai, Vector3.zero).AddComponent<Item>();
        item.itemName = nome;
        item.sprite = Figura(nome);
        // Each call sets the item's name and price and gives it a new blank sprite.
        item.precoCompra = preco;
        return item;
    }

    static AnimationClip Clipe(float duracao, params (float tempo, string metodo, float argumento)[] eventos)
    {
        // The clip length is set directly. Each tuple becomes an event that calls the named method
        // at its time with the float argument.
        var clipe = new AnimationClip { length = duracao };
        foreach (var e in eventos)
            clipe.AddEvent(new AnimationEvent { time = e.tempo, functionName = e.metodo, floatParameter = e.argumento });
        return clipe;
    }
}
