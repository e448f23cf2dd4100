using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Rec = GameController.Recurso;

// O mundo fora das estacoes: arvore e rochas para farmar, itens no chao, a area de construcao,
// o carro e os objetos frageis da estrada, o objeto que esmaece e os utilitarios de menu.
public static partial class Oficina
{
    public const string EnderecoSite = "https://www.example.com/oficina";

    static partial void ConstruirMundo()
    {
        var mundo = Novo("Mundo", null, Vector3.zero).transform;

        // farmaveis: a arvore cai, as rochas quebram em entulho
        var arvore = Farmavel("Arvore", mundo, new Vector3(-10, 0, -10), recursos[Rec.MadeiraBruta], 3);
        var tronco = arvore.gameObject.AddComponent<CapsuleCollider>();
        tronco.center = new Vector3(0, 2, 0);
        tronco.height = 4;
        gc.GOItemMetalRock = Rocha("RochaMetal", mundo, new Vector3(-16, 0, -10), Rec.MetalBruto);
        gc.GOItemCobreRock = Rocha("RochaCobre", mundo, new Vector3(-22, 0, -10), Rec.CobreBruto);
        NovoRecurso(Rec.PedrasGrandes, "Pedras grandes", 3);
        gc.GOItemRock = Rocha("PedrasGrandes", mundo, new Vector3(-28, 0, -10), Rec.PedrasGrandes);

        // no chao: cimento e galhos
        Coletavel("Cimento", Rec.Cimento, 3, mundo, new Vector3(-4, 0, -4));
        Coletavel("Galhos", Rec.Galho, 2, mundo, new Vector3(-8, 0, -4));

        // a area de construcao do piso
        var area = Novo("AreaConstrucao", mundo, new Vector3(-6, 0, -18));
        area.tag = "posChao";
        var caixa = area.AddComponent<BoxCollider>();
        caixa.center = new Vector3(0, 0.05f, 0);
        caixa.size = new Vector3(3, 0.1f, 3);
        gc.GOChao = Modelo("Piso", prefabs, Material("Piso", new Color(0.7f, 0.7f, 0.65f)));
        gc.parentPointsChaoConstrucao = area.transform;

        ConstruirCarro(mundo);

        // o arbusto perto do caminho esmaece com o player por perto
        var arbusto = Modelo("Arbusto", mundo, Material("Arbusto", new Color(0.2f, 0.6f, 0.2f)));
        arbusto.transform.position = new Vector3(2, 0, -3);
        var esmaecer = arbusto.AddComponent<EsmaecerObjeto>();
        esmaecer.raioDeteccao = 2;
        esmaecer.valorMinimoEsmaecimento = 0.3f;

        ConstruirMenus();
    }

    static ItemFarmavel Farmavel(string nome, Transform pai, Vector3 pos, Item item, int quantidade)
    {
        var farmavel = Modelo(nome, pai, Material(nome, new Color(0.45f, 0.4f, 0.35f))).AddComponent<ItemFarmavel>();
        farmavel.transform.localPosition = pos;
        farmavel.item = item;
        farmavel.quantidade = quantidade;
        farmavel.raioAlcance = 2.5f;
        farmavel.waitForDestruction = 3;
        return farmavel;
    }

    // A rocha e o seu item, cujo modelo quebrado e o entulho (filhos com Rigidbody) que se desfaz.
    static GameObject Rocha(string nome, Transform pai, Vector3 pos, Rec tipo)
    {
        var rocha = Farmavel(nome, pai, pos, recursos[tipo], 2);
        rocha.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);

        var item = NovoItem(nome, prefabs, 0);
        var entulho = Novo("Entulho" + nome, prefabs, Vector3.zero);
        entulho.AddComponent<AutoDestruirQuando>().tempoAutodestruir = 3;
        for (int i = 0; i < 3; i++) Modelo("Pedaco", entulho.transform, Material(nome, Color.gray)).AddComponent<Rigidbody>();
        item.prefab3dBroken = entulho;
        return item.gameObject;
    }

    // O carro: portas com Animator, assento, sons, as quatro rodas (frente 0 e 1) e os seus modelos.
    static void ConstruirCarro(Transform pai)
    {
        var carro = Novo("Carro", pai, new Vector3(0, 0, -26));
        carro.tag = "Carro";
        var corpo = carro.AddComponent<BoxCollider>();
        corpo.center = new Vector3(0, 0.75f, 0);
        corpo.size = new Vector3(2, 1.5f, 4);
        carro.AddComponent<Rigidbody>().mass = 100;
        var veiculo = carro.AddComponent<Veiculo>();
        veiculo.raioDeteccao = 1;
        // o assento rente ao chao: aqui nao ha gravidade, e o player sai do carro na altura do assento
        veiculo.assentoPlayer = Novo("Assento", carro.transform, Vector3.zero).transform;
        veiculo.cameraLookAt = veiculo.assentoPlayer;
        // cada porta abre com o trigger abrirPorta
        veiculo.GOPortaAnimadaEsq = Novo("PortaEsq", carro.transform, new Vector3(-1, 0.75f, 0));
        veiculo.GOPortaAnimadaEsq.AddComponent<Animator>().AddClip("abrirPorta", Clipe(1f));
        veiculo.GOPortaAnimadaDir = Novo("PortaDir", carro.transform, new Vector3(1, 0.75f, 0));
        veiculo.GOPortaAnimadaDir.AddComponent<Animator>().AddClip("abrirPorta", Clipe(1f));
        var sons = Novo("Sons", carro.transform, Vector3.zero);
        veiculo.somLigandocarro = sons.AddComponent<AudioSource>();
        veiculo.somMotorParado = sons.AddComponent<AudioSource>();

        var roda = carro.AddComponent<MovimentoRoda>();
        roda.forcaTorque = 300;
        roda.brakeTorque = 200;
        roda.velocidadeMaxima = 8;
        roda.friccao = 1;
        roda.maxSteeringAngle = 30;
        roda.parentTransformRodas = Novo("Rodas", carro.transform, Vector3.zero).transform;
        roda.wheelColliders = new List<WheelCollider>();
        roda.listaRodas = new List<Transform>();
        var colisores = Novo("ColisoresRodas", carro.transform, Vector3.zero).transform;
        foreach (var (nome, x, z) in new[] { ("FrenteEsq", -0.9f, 1.4f), ("FrenteDir", 0.9f, 1.4f), ("TrasEsq", -0.9f, -1.4f), ("TrasDir", 0.9f, -1.4f) })
        {
            var w = Novo(nome, colisores, new Vector3(x, 0.4f, z)).AddComponent<WheelCollider>();
            w.radius = 0.4f;
            roda.wheelColliders.Add(w);
            Modelo(nome, roda.parentTransformRodas, Material("Roda", Color.black));
        }

        // objetos frageis na beira da estrada, a frente do carro
        foreach (var z in new[] { -20f, -16f })
        {
            var cone = Modelo("Cone", pai, Material("Cone", new Color(1, 0.5f, 0)));
            cone.transform.position = new Vector3(0.5f, 0, z);
            cone.AddComponent<ColisaoFragil>();
            var gatilho = cone.AddComponent<BoxCollider>();
            gatilho.isTrigger = true;
            gatilho.center = new Vector3(0, 0.5f, 0);
            cone.AddComponent<Rigidbody>().isKinematic = true;
        }
    }

    // O menu (prefab com SceneAndURLLoader e o PauseMenu), o LevelReset, a troca de camera e o alvo do mouse.
    static void ConstruirMenus()
    {
        var menuUI = NovoUI("MenuUI", prefabs, 0, 0);
        var carregador = menuUI.AddComponent<SceneAndURLLoader>();
        var pausa = NovoUI("PauseMenu", menuUI.transform, 960, 900);
        pausa.AddComponent<PauseMenu>();
        TextoTMP("Titulo", pausa.transform, "Menu");
        Botao("Recarregar", pausa.transform, null, null, "Recarregar").onClick.AddPersistentListener(carregador, nameof(SceneAndURLLoader.SceneLoad), "Oficina");
        Botao("Site", pausa.transform, null, null, "Site").onClick.AddPersistentListener(carregador, nameof(SceneAndURLLoader.LoadURL), EnderecoSite);
        Novo("MenuSceneLoader", null, Vector3.zero).AddComponent<MenuSceneLoader>().menuUI = menuUI;

        var reiniciar = Texto("Reiniciar", canvas, 1800, 1040);
        reiniciar.text = "Reiniciar";
        reiniciar.gameObject.AddComponent<LevelReset>();

        var vistas = new[] { Novo("CameraOficina", null, new Vector3(0, 15, -15)), Novo("CameraPatio", null, new Vector3(-15, 15, -25)) };
        foreach (var v in vistas) v.AddComponent<Camera>();
        vistas[1].SetActive(false);
        var troca = NovoUI("TrocaCamera", canvas, 1800, 1000).AddComponent<CameraSwitch>();
        troca.objects = vistas;
        troca.text = Texto("NomeCamera", troca.transform, 1800, 1000);
        Botao("Proxima", troca.transform, troca, nameof(CameraSwitch.NextCamera), "Proxima");

        var alvo = Modelo("Alvo", null, Material("Alvo", Color.yellow));
        alvo.transform.position = new Vector3(0, 1.5f, 0);
        alvo.AddComponent<PlaceTargetWithMouse>();
    }
}
