/*
 * Builds the workshop stations as part of the Oficina scene. Each station is an object carrying
 * Estrutura and Item, placed in a row at z = -8, with a posEstrutura slot at the same spot. It
 * also gets a child holding a copy of its model and, depending on two flags, an inventory holder
 * and an unload table. Models are built once under the inactive prefabs root and then instantiated
 * into the station, so settings made on a model carry into its copy. One extra Bancada is built
 * under prefabs and added, not installed, to the shop list. The forge also gets its panel and
 * event wiring, and two empty slots are left free.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TipoEstrutura = GameController.Estrutura;

// As estacoes da oficina: bancada, polidora, maquina de pintar, serradeira e forja, cada uma num
// slot posEstrutura, e os slots livres para posicionar uma estrutura nova.
public static partial class Oficina
{
    /// <summary>
    /// Translucent material shared by every preview model. It is assigned at the start of
    /// ConstruirEstacoes and read by NovaEstrutura, so it must be set before any structure is
    /// built.
    /// </summary>
    static Material materialPrevia;

    static partial void ConstruirEstacoes()
    {
        // An alpha of 0.5 makes the previews half transparent.
        materialPrevia = Material("Previa", new Color(0.357f, 0.702f, 0.867f, 0.5f));
        var oficina = Novo("Estacoes", null, Vector3.zero).transform;

        // a bancada tambem e vendida na loja, ainda nao instalada
        var bancada = NovaEstrutura("Bancada", TipoEstrutura.Bancada, prefabs, Vector3.zero, ModeloBancada(), true, true);
        // The shop copy is marked not installed and priced at 150. Because its parent is prefabs,
        // NovaEstrutura gives it no floor slot. It is appended to the purchase list that
        // ConstruirLoja created earlier.
        bancada.instalarEstrutura = false;
        bancada.GetComponent<Item>().precoCompra = 150;
        gc.listaItensCompra.Add(bancada.gameObject);

        // Stations stand 4 units apart along x (4, 8, 12, 16, 20). The two flags choose an unload
        // table and an inventory: the polisher and the painter get a table but no inventory, and
        // the saw and the forge get the reverse.
        NovaEstrutura("Bancada", TipoEstrutura.Bancada, oficina, new Vector3(4, 0, -8), ModeloBancada(), true, true);
        NovaEstrutura("Polidora", TipoEstrutura.Polidora, oficina, new Vector3(8, 0, -8), ModeloPolidora(), true, false);
        NovaEstrutura("Pintura", TipoEstrutura.Pintura, oficina, new Vector3(12, 0, -8), ModeloPintura(), true, false);
        var serradeira = NovaEstrutura("Serradeira", TipoEstrutura.Serradeira, oficina, new Vector3(16, 0, -8), ModeloSerradeira(), false, true);
        // After instantiation the saw model's root Serradeira is child 0 of slotPrefabEstrutura.
        // It is linked to its structure here, which works only once NovaEstrutura has made the
        // copy.
        serradeira.slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().estrutura = serradeira;
        // The forge component and its UI go onto the structure object that NovaEstrutura returned.
        ConstruirForja(NovaEstrutura("Forja", TipoEstrutura.Forja, oficina, new Vector3(20, 0, -8), ModeloSimples("ForjaModelo"), false, true));

        // Slots with no structure on them, at z = -14.
        SlotEstrutura("LivreA", oficina, new Vector3(6, 0, -14));
        SlotEstrutura("LivreB", oficina, new Vector3(10, 0, -14));
    }

    // Estrutura: o Item (sprite no painel), o BoxCollider, o modelo no slotPrefabEstrutura, o
    // inventario (se aceita recursos) e a mesa de descarga (se recebe itens).
    static Estrutura NovaEstrutura(string nome, TipoEstrutura tipo, Transform pai, Vector3 pos, GameObject modelo, bool mesa, bool aceitaRecursos)
    {
        var go = Novo(nome, pai, pos);
        // Every station outside prefabs gets a slot at the same position, named Slot plus the
        // station name.
        if (pai != prefabs) SlotEstrutura("Slot" + nome, pai, pos);
        var estrutura = go.AddComponent<Estrutura>();
        var item = go.AddComponent<Item>();
        item.itemName = nome;
        item.sprite = Figura(nome);
        var caixa = go.AddComponent<BoxCollider>();
        // Center 0.75 and height 1.5 make the box run from the ground up to y = 1.5.
        caixa.center = new Vector3(0, 0.75f, 0);
        caixa.size = new Vector3(1, 1.5f, 1);

        estrutura.nomeEstrutura = nome;
        estrutura.tipoEstrutura = tipo;
        estrutura.listaItens = new List<Item>();
        // Installed by default; the shop copy overrides this after the call returns.
        estrutura.instalarEstrutura = true;
        estrutura.prefab3D = modelo;
        // The preview is built under prefabs, named Previa plus the station name, and uses
        // materialPrevia both on its renderer and in its Construcao.
        var previa = Modelo("Previa" + nome, prefabs, materialPrevia);
        previa.AddComponent<Construcao>().materialFicticio = materialPrevia;
        estrutura.prefabFicticio = previa;
        estrutura.slotPrefabEstrutura = Novo("SlotPrefab", go.transform, Vector3.zero).transform;
        // Renaming drops the "(Clone)" suffix that Instantiate adds, so paths such as
        // SlotPrefab/BancadaModelo stay fixed.
        Object.Instantiate(modelo, estrutura.slotPrefabEstrutura).name = modelo.name;
        if (aceitaRecursos)
        {
            var inventarioEstrutura = Novo("Inventario", go.transform, Vector3.zero);
            // The inventory holder starts inactive, so items parented under it are not shown.
            inventarioEstrutura.SetActive(false);
            estrutura.transfInventario = inventarioEstrutura.transform;
        }
        if (mesa)
        {
            // The tag marks the station as a place to unload. The table and the item anchor sit
            // 1.5 up and the canvas target 2.5 up.
            go.tag = "Descarregar_Carga";
            var descarga = go.AddComponent<DescarregarCarga>();
            descarga.transfItemMesa = Novo("Mesa", go.transform, new Vector3(0, 1.5f, 0)).transform;
            descarga.itemPrefab3D = Novo("ItemPrefab3D", go.transform, new Vector3(0, 1.5f, 0)).transform;
            descarga.Canvastarget = Novo("CanvasTarget", go.transform, new Vector3(0, 2.5f, 0)).transform;
        }
        return estrutura;
    }

    // Slot posEstrutura: baixo, abaixo do raio do player, na altura da previa.
    static void SlotEstrutura(string nome, Transform pai, Vector3 pos)
    {
        var slot = Novo(nome, pai, pos);
        slot.tag = "posEstrutura";
        var caixa = slot.AddComponent<BoxCollider>();
        // The box runs from y = 0 to 0.5, lower than a station's box, which reaches 1.5.
        caixa.center = new Vector3(0, 0.25f, 0);
        caixa.size = new Vector3(1, 0.5f, 1);
    }

    /// <summary>
    /// Gray placeholder model under prefabs, with its own material named after the model.
    /// </summary>
    static GameObject ModeloSimples(string nome) => Modelo(nome, prefabs, Material(nome, Color.gray));

    static GameObject ModeloBancada()
    {
        var modelo = ModeloSimples("BancadaModelo");
        modelo.AddComponent<Bancada>();
        return modelo;
    }

    static GameObject ModeloPolidora()
    {
        var modelo = ModeloSimples("PolidoraModelo");
        modelo.AddComponent<Animator>();
        // The pad that spins sits 1.2 units up; speedRotate is 10 and timeToEnd is 3.
        var polir = modelo.AddComponent<MaquinaPolir>();
        polir.boinaGiratoria = Novo("Boina", modelo.transform, new Vector3(0, 1.2f, 0)).transform;
        polir.speedRotate = 10;
        polir.timeToEnd = 3;
        return modelo;
    }

    // A maquina de pintar: o prato fica no filho 4/0/0.
    static GameObject ModeloPintura()
    {
        var modelo = ModeloSimples("PinturaModelo");
        modelo.AddComponent<Animator>();
        modelo.AddComponent<MaquinaPintar>().tempoPintura = 3;
        // Four empty parts are created first so that Suporte becomes child 4, with Eixo under it
        // and Prato under Eixo: that gives the path 4/0/0.
        foreach (var parte in new[] { "Base", "Coluna", "Bico", "Tanque" }) Novo(parte, modelo.transform, Vector3.zero);
        var suporte = Novo("Suporte", modelo.transform, new Vector3(0, 1, 0)).transform;
        Novo("Prato", Novo("Eixo", suporte, Vector3.zero).transform, new Vector3(0, 0.5f, 0));
        return modelo;
    }

    // A serradeira: a raiz e a serra (filho 0) com o Animator principal, cujo clipe liga e desliga
    // as laminas (filhos 4 e 5) e termina o corte.
    static GameObject ModeloSerradeira()
    {
        var modelo = ModeloSimples("SerradeiraModelo");
        // The model root carries a Serradeira flagged as root; the Serra child gets a second
        // Serradeira along with the Animator.
        modelo.AddComponent<Serradeira>().boolSerradeiraRoot = true;
        var serra = Novo("Serra", modelo.transform, Vector3.zero);
        serra.AddComponent<Serradeira>();
        var animator = serra.AddComponent<Animator>();
        // A 2-second clip. The right blade turns on at 0.2 and the left at 0.4; right turns off at
        // 1.4, left at 1.6, and the cut finishes at 1.9, after both blades are off.
        animator.AddClip(null, Clipe(2f, (0.2f, "AtivarLaminaDir", 0), (0.4f, "AtivarLaminaEsq", 0),
            (1.4f, "DesativarLaminaDir", 0), (1.6f, "DesativarLaminaEsq", 0), (1.9f, "TerminouDeCortar", 0)));
        animator.enabled = false;
        // The six parts are added in this order so that LaminaDir and LaminaEsq are children 4 and
        // 5, which the next line relies on.
        foreach (var parte in new[] { "Mesa", "Motor", "Guia", "Carrinho", "LaminaDir", "LaminaEsq" })
            Novo(parte, serra.transform, Vector3.zero);
        foreach (int i in new[] { 4, 5 }) serra.transform.GetChild(i).gameObject.AddComponent<Animator>().enabled = false;
        return modelo;
    }

    // A forja: o seu painel (combustivel, minerio, temperatura, fole e a faisca), os sons e os locais do fogo.
    static void ConstruirForja(Estrutura estrutura)
    {
        // The Forja component goes on the station object itself, so the anchors below are its
        // children.
        var forja = estrutura.gameObject.AddComponent<Forja>();
        // Temperature limit 700; bellows clicks are spaced by an interval of 0.25.
        forja.limiteTemperaturaForja = 700;
        forja.intervaloClickAssoprador = 0.25f;
        forja.GOLocalcombustivel = Novo("LocalCombustivel", forja.transform, new Vector3(0, 0.5f, 0));
        forja.GOLocalMinerio = Novo("LocalMinerio", forja.transform, new Vector3(0, 1, 0));
        var queimar = Novo("CombustivelAQueimar", forja.transform, Vector3.zero);
        // The holder for fuel waiting to burn starts inactive.
        queimar.SetActive(false);
        forja.ParentCombustivelAQueimar = queimar.transform;
        // All five AudioSources sit on a single Sons child, and each field gets its own source.
        var sons = Novo("Sons", forja.transform, Vector3.zero);
        forja.audioRaspandoPedras = sons.AddComponent<AudioSource>();
        forja.audioAcendendoForja = sons.AddComponent<AudioSource>();
        forja.audioFogoAcessoLoop = sons.AddComponent<AudioSource>();
        forja.audioApagandoFogo = sons.AddComponent<AudioSource>();
        forja.audioSoprandoFole = sons.AddComponent<AudioSource>();

        // The panel sits at screen position (960, 300). Fuel is at x 800, refining at 960 and
        // temperature at 1120, 160 apart, and the spark slider is at y 250.
        var painel = NovoUI("InterfaceForja", canvas, 960, 300);
        forja.GOInterfaceForja = painel;
        var combustivel = NovoUI("Combustivel", painel.transform, 800, 300).transform;
        forja.imagemCombustivel = Imagem("Imagem", combustivel);
        forja.textQtdCombustivel = TextoTMP("Qtd", combustivel);
        // Each fill image is a child of its bar image, and Imagem puts the child at its parent's
        // position.
        forja.imageFillCombustivel = Imagem("Preenchimento", Imagem("Barra", combustivel).transform);
        var refinar = NovoUI("Refinar", painel.transform, 960, 300).transform;
        forja.imagemItemARefinar = Imagem("Imagem", refinar);
        forja.imageRefinamentoFillItem = Imagem("Preenchimento", Imagem("Barra", refinar).transform);
        var temperatura = NovoUI("Temperatura", painel.transform, 1120, 300).transform;
        forja.imagemFundoTemperatura = Imagem("Fundo", temperatura);
        forja.imagemFillTemperatura = Imagem("Preenchimento", temperatura);
        forja.textQtdTemperatura = TextoTMP("Texto", temperatura);
        // Clicking the bellows button calls MouseClickAssoprador on the forge.
        forja.btnAssoprador = Botao("Fole", painel.transform, forja, nameof(Forja.MouseClickAssoprador), "Fole");

        var faisca = NovoUI("Faisca", painel.transform, 960, 250);
        forja.slider = faisca.AddComponent<Slider>();
        // Value changes call SliderValuechanged. Pointer down and up on the same object reach
        // OnPointerDown and OnPointerUp through an EventTrigger.
        forja.slider.onValueChanged.AddPersistentListener(forja, nameof(Forja.SliderValuechanged));
        var gatilho = faisca.AddComponent<EventTrigger>();
        foreach (var (evento, metodo) in new[] { (EventTriggerType.PointerDown, nameof(Forja.OnPointerDown)), (EventTriggerType.PointerUp, nameof(Forja.OnPointerUp)) })
        {
            var entrada = new EventTrigger.Entry { eventID = evento };
            entrada.callback.AddPersistentListener(forja, metodo);
            gatilho.triggers.Add(entrada);
        }
        // The panel is hidden only after all its children are built and wired.
        painel.SetActive(false);
    }
}
